// Stand-in for the Unity engine's player loop and event system (not Unity itself): the start calls
// Frame/Run to play frames and Tap to send a tap to an object, as the engine would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

        /// <summary>What GUILayout.Label drew in the last frame's OnGUI.</summary>
        public static readonly List<string> GuiLabels = new List<string>();

        public static IEnumerable<GameObject> Roots { get { return roots; } }

        /// <summary>Empties the scene: objects, coroutines and the log callback.</summary>
        public static void NewScene()
        {
            roots.Clear();
            coroutines.Clear();
            destroyed.Clear();
            GuiLabels.Clear();
            Application.RegisterLogCallback(null);
        }

        /// <summary>One frame: Start where due, Update, the coroutines whose wait is over, OnGUI, then the destroys.</summary>
        public static void Frame()
        {
            List<MonoBehaviour> live = roots.Where(r => r.activeSelf).SelectMany(Live).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Guard(() => behaviour.StartCoroutine("Start"));
            }
            foreach (MonoBehaviour behaviour in live) Guard(() => behaviour.Call("Update"));
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && coroutine.Ready) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            GuiLabels.Clear();
            foreach (MonoBehaviour behaviour in live) Guard(() => behaviour.Call("OnGUI"));
            foreach (GameObject gameObject in destroyed)
            {
                if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
                roots.Remove(gameObject);
            }
            destroyed.Clear();
        }

        /// <summary>Plays frames until no coroutine waits any more.</summary>
        public static void Run()
        {
            do
            {
                Frame();
                if (coroutines.Count > 0) Thread.Sleep(5);
            } while (coroutines.Count > 0);
        }

        /// <summary>A tap on the object: down, up and click reach the first handler up its parents, then the frames run.</summary>
        public static void Tap(GameObject target)
        {
            PointerEventData data = new PointerEventData { pointerEnter = target };
            IPointerDownHandler down = Handler<IPointerDownHandler>(target);
            IPointerUpHandler up = Handler<IPointerUpHandler>(target);
            IPointerClickHandler click = Handler<IPointerClickHandler>(target);
            if (down != null) Guard(() => down.OnPointerDown(data));
            if (up != null) Guard(() => up.OnPointerUp(data));
            if (click != null) Guard(() => click.OnPointerClick(data));
            Run();
        }

        static T Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T handler = t.gameObject.components.OfType<Behaviour>().Where(b => b.enabled).OfType<T>().FirstOrDefault();
                if (handler != null) return handler;
            }
            return null;
        }

        static IEnumerable<MonoBehaviour> Live(GameObject gameObject)
        {
            return gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled)
                .Concat(gameObject.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Live(c.gameObject)));
        }

        internal static void ActivationChanged(GameObject gameObject, bool active)
        {
            foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().Where(b => b.enabled))
                behaviour.Call(active ? "OnEnable" : "OnDisable");
            foreach (Transform child in gameObject.transform.children.Where(c => c.gameObject.activeSelf))
                ActivationChanged(child.gameObject, active);
        }

        /// <summary>An exception in a script is logged, as the engine does, and the frame goes on.</summary>
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
        }
    }
}
