using UnityEngine;

namespace tg42
{
    /// <summary>
    /// Base of the drill settings: puts the drill back to its waiting state.
    /// </summary>
    public class EnterGameStateAction : MonoBehaviour
    {
        /// <summary>
        /// Waiting state: no phase playing, the phase clocks at zero, Esc off, and the next game
        /// records a new training session.
        /// </summary>
        public void EnterGameState()
        {
            DrillSettingData drill = (DrillSettingData)this;
            drill.IsPlay2D = false;
            drill.IsPlay3D = false;
            drill.IsPlayingGame = false;
            drill.IsStartTrain = false;
            drill.IsUnidiEnd = false;
            drill.IsMultiEnd = false;
            drill.RealTime = 0;
            drill.UnidiTime = 0;
            drill.MultiTime = 0;
            drill.IsCanEsc = false;
        }
    }
}
