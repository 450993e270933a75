// Stand-in for UnityEngine.WaitForSeconds (Unity engine): a coroutine wait over scaled time.
namespace UnityEngine {
    public sealed class WaitForSeconds : YieldInstruction {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) {
            m_Seconds = seconds;
        }
    }
}
