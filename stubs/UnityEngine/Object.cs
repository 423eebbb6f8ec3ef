// Stand-in for the Unity engine (not the engine itself): Object, GameObject, Component,
// MonoBehaviour and Transform, with only the members that src/ and the example call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in the engine, a destroyed object equals null and is false in a condition.
        static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }
        public static implicit operator bool(Object obj) { return !IsNull(obj); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object obj ? this == obj : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, unlike Unity, which also instantiates a
            // component along with its object.
            GameObject copy = Engine.Copy(original as GameObject, null);
            copy.name = original.name + "(Clone)";
            if (copy.activeSelf) Engine.ActiveChanged(copy, true);
            return copy as T;
        }

        /// <summary>
        /// Destroy casts to GameObject, so passing a component fails here. Unity can also destroy a
        /// single component.
        /// </summary>
        public static void Destroy(Object obj) { Engine.destroyQueue.Add((GameObject)obj); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform();
            Attach(transform);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// Itself and all its descendants.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, unlike Unity, which throws.
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal Component CopyTo(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            target.Attach(copy);
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Message(GetType(), methodName).Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine) { Engine.coroutines.Remove(routine); }

        public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        /// <summary>
        /// Matches a direct child's name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public Transform Find(string childName) { return children.Find(c => c.name == childName); }

        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

        /// <summary>
        /// The Space argument is ignored and the move always uses world axes, unlike Unity's
        /// Space.Self, which moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(x, y, z); }
    }
}
