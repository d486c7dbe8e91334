// Stand-ins for Unity's yield instructions: Coroutine, WaitForSeconds (game time), WaitForEndOfFrame and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Progress of Application.LoadLevelAsync: rises over the next frames, then isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string level;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
