// Stand-in for the Unity engine (UnityEngine): Coroutine and AsyncOperation
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal object m_wait;
        internal int m_yieldFrame;

        internal Coroutine()
        {
        }
    }

    public class AsyncOperation
    {
    }
}
