// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines)
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_running;
        internal bool m_started;

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { null };
            IEnumerator routine = (IEnumerator)Messages.Invoke(this, method, args);
            return routine == null ? null : StartCoroutine(routine);
        }

        /// <summary>
        /// Private here, while Unity makes StartCoroutine(IEnumerator) public.
        /// </summary>
        private Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.m_active || !m_gameObject.m_inScene || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        internal override void OnCloned()
        {
            m_awoken = false;
            m_running = false;
            m_started = false;
        }
    }
}
