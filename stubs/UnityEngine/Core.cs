// Stand-in for the Unity engine (not Unity itself): objects, components, transforms and coroutines,
// only the members that src/ and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Here destroying a component removes its whole GameObject at the frame's end, where
            // Unity would remove only that component.
            if (go != null) Player.destroyed.Add(go);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        /// <summary>Copies the object, its components and children; the copy starts at the scene's root.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            if (original is GameObject) return (T)(Object)copy;
            // Components are copied memberwise: references into the copied hierarchy still point
            // at the originals and no Awake or OnEnable runs, whereas Unity remaps such references
            // and calls both on an active copy.
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity a new GameObject gets a plain
            // Transform.
            AddComponent<RectTransform>();
            Player.roots.Add(this);
        }

        GameObject() { }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Player.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Only OnEnable runs here; Unity calls Awake first.
            if (component is Behaviour behaviour && activeInHierarchy) behaviour.Call("OnEnable");
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the named method on every component; one that returns IEnumerator runs as a coroutine.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.StartCoroutine(methodName);
        }

        /// <summary>Only active objects are found.</summary>
        public static GameObject Find(string name)
        {
            // A path such as Parent/Child is not supported here, as it is in Unity; only a plain
            // name matches.
            return Player.roots.Where(r => r.activeSelf).Select(r => r.FindActive(name)).FirstOrDefault(g => g != null);
        }

        GameObject FindActive(string name)
        {
            if (this.name == name) return this;
            return transform.children.Where(c => c.gameObject.activeSelf)
                .Select(c => c.gameObject.FindActive(name)).FirstOrDefault(g => g != null);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject { name = name, activeSelf = activeSelf };
            foreach (Component component in components)
            {
                Component c = component.Clone();
                c.gameObject = copy;
                if (c is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(c);
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = parent;
            if (parent == null) Player.roots.Add(copy);
            foreach (Transform child in transform.children)
                copy.transform.children.Add(child.gameObject.Copy(copy.transform).transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Player.roots.Remove(gameObject);
                // Reparenting keeps localPosition, so the world position changes; Unity's parent
                // setter keeps the world position.
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else Player.roots.Add(gameObject);
            }
        }

        public Vector3 position
        {
            // World position here adds local positions only, ignoring rotation and scale, unlike
            // Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child by name, whether active or not.</summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal object Call(string methodName, object argument = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }

    public class Canvas : Behaviour { }
    public class Camera : Behaviour { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: no required component is added, as Unity would add it.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            Player.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Calls the named method; one that returns IEnumerator runs as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return Call(methodName, value) is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        /// <summary>Stops the coroutine that runs this enumerator; one never started is left alone.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in Player.coroutines.Where(c => c.routine == routine)) coroutine.done = true;
        }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// Waits here run on the system clock, not on Unity's scaled game time.
        /// </summary>
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        DateTime until;
        Coroutine waiter;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal bool Ready
        {
            get
            {
                if (waitingOn is WaitForSeconds) return DateTime.Now >= until;
                if (waitingOn is WWW www) return www.isDone;
                if (waitingOn is Coroutine coroutine) return coroutine.done;
                return true;
            }
        }

        /// <summary>Runs to the next yield; a coroutine that waits on this one goes on as soon as it ends.</summary>
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                done = true;
                if (waiter != null && !waiter.done) waiter.Step();
                return;
            }
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds wait) until = DateTime.Now.AddSeconds(wait.seconds);
            if (waitingOn is Coroutine inner && !inner.done) inner.waiter = this;
        }
    }
}
