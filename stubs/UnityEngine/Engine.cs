// Stand-in for the Unity engine's player loop (not the engine itself): Frame() runs one frame of
// 0.02 s, sends the lifecycle messages by name, runs coroutines on scaled time, carries out
// Destroy and Application.LoadLevel. SceneBuilder is the host's call that builds a level.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static System.Action<int> SceneBuilder;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static int levelToLoad = -1;
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        public static void Frame()
        {
            MonoBehaviour[] waiting;
            while ((waiting = Live().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (var behaviour in waiting) { behaviour.started = true; Send(behaviour, "Start"); }
            }
            // FixedUpdate runs once per frame whenever timeScale is above 0. Unity runs it for
            // each 0.02 s of scaled time, so at a scale below 1 this stub runs it more often.
            if (Time.timeScale > 0) SendAll("FixedUpdate");
            Physics.Triggers();
            SendAll("Update");
            foreach (var agent in components.OfType<NavMeshAgent>().Where(IsLive).ToArray()) agent.Move();
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine) || coroutine.frame == Time.frameCount || Time.scaledTime + 1e-6 < coroutine.resumeAt) continue;
                coroutines.Remove(coroutine);
                if (IsLive(coroutine.owner) && Step(coroutine)) coroutines.Add(coroutine);
            }
            foreach (var obj in destroyQueue.ToArray()) Remove(obj);
            destroyQueue.Clear();
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                foreach (var obj in objects.ToArray()) Remove(obj);
                coroutines.Clear();
                SceneBuilder(level);
            }
            Time.NextFrame();
        }

        static bool IsLive(Component component) { return component && component.gameObject.activeInHierarchy; }

        static MonoBehaviour[] Live() { return components.OfType<MonoBehaviour>().Where(IsLive).ToArray(); }

        static void SendAll(string message)
        {
            foreach (var behaviour in Live()) if (behaviour.started) Send(behaviour, message);
        }

        internal static MethodInfo Message(System.Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, name)] = method;
            }
            return method;
        }

        /// Sends the message to a component that is active in the hierarchy.
        internal static void Send(Component component, string message, params object[] args)
        {
            if (IsLive(component)) Invoke(component, message, args);
        }

        static void Invoke(Component component, string message, params object[] args)
        {
            Message(component.GetType(), message)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void SendToObject(GameObject obj, string message, object arg)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, arg);
        }

        /// Awake once, the first time the component is active in the hierarchy, then OnEnable.
        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour)) return;
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            Send(component, "OnEnable");
        }

        internal static void ActiveChanged(GameObject obj, bool active)
        {
            foreach (var component in obj.components.ToArray())
            {
                if (active) Wake(component);
                else
                {
                    coroutines.RemoveAll(c => c.owner == component);
                    if (component is MonoBehaviour) Invoke(component, "OnDisable");
                }
            }
            foreach (var child in obj.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (Step(coroutine)) coroutines.Add(coroutine);
            return coroutine;
        }

        /// Runs the body to its next yield; false once it has ended. Waits that began earlier go on
        /// first, so a coroutine joins the end of the list each time it yields.
        static bool Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return false;
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = Time.frameCount;
            coroutine.resumeAt = Time.scaledTime + (wait != null ? wait.seconds : 0);
            return true;
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = false };
            copy.transform.position = original.transform.position;
            copy.transform.parent = parent;
            foreach (var component in original.components)
            {
                if (!(component is Transform)) component.CopyTo(copy);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        /// <summary>
        /// Destroyed objects and their components get no OnDisable or OnDestroy here, unlike Unity,
        /// which sends these to the scripts being destroyed.
        /// </summary>
        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (var component in obj.components)
            {
                component.destroyed = true;
                components.Remove(component);
                coroutines.RemoveAll(c => c.owner == component);
            }
            foreach (var child in obj.transform.children.ToArray()) Remove(child.gameObject);
        }
    }
}
