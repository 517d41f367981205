/*
 * Hitbox regions: head, body, and each hand and foot.
 */
namespace Code.OfficeGame.BattleMode.HitBoxes
{
    public enum HitBoxPartType
    {
        Head,
        Body,
        LeftHand,
        RightHand,
        LeftFoot,
        RightFoot
    }
}
