/*
 * Extension-method forms of EntitySnapshot's static GetSnapshot and RestoreSnapshot, so callers
 * can write entity.GetSnapshot() and entity.RestoreSnapshot(snapshot).
 */
namespace Code.OfficeGame.BattleMode.Actions
{
    public static class EntityPropertiesExtensions
    {
        public static EntitySnapshot GetSnapshot(this EntityProperties entityProperties) =>
            EntitySnapshot.GetSnapshot(entityProperties);

        public static void RestoreSnapshot(this EntityProperties entityProperties, EntitySnapshot snapshot) =>
            EntitySnapshot.RestoreSnapshot(entityProperties, snapshot);
    }
}
