// Stand-in for the Unity engine (UnityEngine): the frame loop (lifecycle, coroutines, deferred Destroy, scene loads)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static string s_pendingScene;

        // network: dispatch queued socket events on the main thread
        public static event Action BeforeUpdate;
        // EZ GUI animations; Animation clips advance right after it
        public static event Action AfterLateUpdate;
        // set by the player: builds the named scene's objects
        public static Action<string> SceneLoader;

        // set by Application.Quit (after OnApplicationQuit reached the scripts)
        public static bool QuitRequested { get; internal set; }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Raise(BeforeUpdate);

            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (script.m_running && !script.m_started && !script.m_destroyed)
                {
                    script.m_started = true;
                    IEnumerator routine = Messages.CallLifecycle(script, "Start") as IEnumerator;
                    if (routine != null && script.m_running)
                    {
                        StartCoroutine(script, routine);
                    }
                }
            }
            // No FixedUpdate or OnGUI step runs in this frame, unlike Unity, which calls
            // FixedUpdate before Update and OnGUI after LateUpdate.
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");
            Raise(AfterLateUpdate);
            // Unity advances legacy Animation between Update and LateUpdate, so LateUpdate sees
            // this frame's pose; here clips advance after LateUpdate, so LateUpdate still sees the
            // previous frame's pose.
            Animation.AdvanceAll(SceneObjects(), Time.deltaTime);

            while (s_destroyQueue.Count > 0)
            {
                Object[] queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object obj in queue)
                {
                    DestroyNow(obj);
                }
            }
            if (s_pendingScene != null)
            {
                LoadSceneNow(s_pendingScene);
            }
            Compact();
        }

        public static void LoadSceneNow(string name)
        {
            s_pendingScene = null;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null))
                {
                    DestroyNow(go);
                }
            }
            Compact();
            Application.s_loadedLevelName = name;
            if (SceneLoader != null)
            {
                SceneLoader(name);
            }
        }

        // calls methodName (any visibility, no argument or one taking value) on every script of every active scene object,
        // e.g. OnApplicationPause(true)
        public static void SendMessageToAll(string methodName, object value)
        {
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (!script.m_destroyed && script.m_gameObject.m_active)
                {
                    MethodInfo method = Messages.FindMethod(script.GetType(), methodName, value);
                    if (method != null)
                    {
                        Messages.Call(script, method, value);
                    }
                }
            }
        }

        // destroys every scene object, drops pending work, resets Time, Input and the Resources cache
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null))
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_scripts.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_pendingScene = null;
            QuitRequested = false;
            Application.s_loadedLevelName = "";
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
        }

        internal static void RequestLoad(string name)
        {
            s_pendingScene = name;
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (script.m_running && script.m_started && !script.m_destroyed)
                {
                    Messages.CallLifecycle(script, message);
                }
            }
        }

        private static void Compact()
        {
            s_objects.RemoveAll(go => go.m_destroyed);
            s_scripts.RemoveAll(script => script.m_destroyed);
        }

        internal static GameObject[] SceneObjects()
        {
            return s_objects.FindAll(go => !go.m_destroyed).ToArray();
        }

        internal static void RegisterObject(GameObject go)
        {
            go.m_inScene = true;
            s_objects.Add(go);
        }

        internal static void RegisterComponent(Component component)
        {
            MonoBehaviour script = component as MonoBehaviour;
            if ((object)script != null)
            {
                s_scripts.Add(script);
            }
        }

        // Awake at first activation, then OnEnable when enabled
        internal static void Activate(MonoBehaviour script)
        {
            GameObject go = script.m_gameObject;
            if (script.m_destroyed || (object)go == null || !go.m_inScene || !go.m_active || go.m_destroyed)
            {
                return;
            }
            if (!script.m_awoken)
            {
                script.m_awoken = true;
                Messages.CallLifecycle(script, "Awake");
            }
            if (script.m_enabled && !script.m_running && !script.m_destroyed && go.m_active)
            {
                script.m_running = true;
                Messages.CallLifecycle(script, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour script)
        {
            if (script.m_running)
            {
                script.m_running = false;
                Messages.CallLifecycle(script, "OnDisable");
            }
        }

        internal static void ActivateObject(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Activate((MonoBehaviour)c);
                }
            }
        }

        internal static void DeactivateObject(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Disable((MonoBehaviour)c);
                }
            }
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner.m_gameObject, go))
                {
                    co.m_done = true;
                }
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            s_destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject owner = obj is Component ? ((Component)obj).m_gameObject : obj as GameObject;
            if ((object)owner != null && owner.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyTree(go);
                Transform t = go.m_transform;
                if (!ReferenceEquals(t.m_parent, null))
                {
                    t.m_parent.m_children.Remove(t);
                    t.m_parent = null;
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                MonoBehaviour script = component as MonoBehaviour;
                if ((object)script != null)
                {
                    Disable(script);
                    if (script.m_awoken)
                    {
                        Messages.CallLifecycle(script, "OnDestroy");
                    }
                }
                component.m_gameObject.m_components.Remove(component);
            }
            obj.m_destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            Component[] components = go.m_components.ToArray();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour)
                {
                    Disable((MonoBehaviour)c);
                }
            }
            foreach (Component c in components)
            {
                MonoBehaviour script = c as MonoBehaviour;
                if ((object)script != null && script.m_awoken && !script.m_destroyed)
                {
                    Messages.CallLifecycle(script, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (!child.gameObject.m_destroyed)
                {
                    DestroyTree(child.gameObject);
                }
            }
            foreach (Component c in components)
            {
                c.m_destroyed = true;
            }
            go.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.m_done)
            {
                co.m_done = true;
                return;
            }
            co.m_wait = co.m_routine.Current;
            co.m_yieldFrame = Time.frameCount;
        }

        private static bool Ready(Coroutine co)
        {
            object wait = co.m_wait;
            if (Time.frameCount <= co.m_yieldFrame)
            {
                return false;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            // Any yielded value other than WWW, such as WaitForSeconds, WaitForEndOfFrame or
            // another Coroutine, resumes on the next frame here, whereas Unity waits for the time
            // to pass, the end of the frame or the nested coroutine to finish.
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (!co.m_owner || !co.m_owner.m_gameObject.m_active)
                {
                    co.m_done = true;
                    continue;
                }
                if (Ready(co))
                {
                    Step(co);
                }
            }
            s_coroutines.RemoveAll(co => co.m_done);
        }
    }
}
