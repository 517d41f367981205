/*
 * Writes each frame number passed to OnFrameTick into frameText, which must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Code.OfficeGame.BattleMode.UI
{
    public class BattleTimelinePanel : MonoBehaviour
    {
        public Text frameText;

        public void OnFrameTick(int frame) => frameText.text = frame.ToString();
    }
}
