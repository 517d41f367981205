/*
 * A CameraState subclass whose only data is the public battleDeciding flag.
 */
using Code.Infrastructure.Camera;

namespace Code.Game.OfficeGame.BattleMode
{
    public class CameraBattleModeState : CameraState
    {
        public bool battleDeciding;
    }
}
