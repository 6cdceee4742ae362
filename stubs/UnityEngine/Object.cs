// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour), written from the game's calls. Nothing is drawn; see DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsDead(a) || IsDead(b)) return IsDead(a) && IsDead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator bool(Object o) { return !IsDead(o); }

        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (!IsDead(o)) PlayerLoop.destroyQueue.Add(o);
        }

        public static void DestroyImmediate(Object o) { PlayerLoop.DestroyNow(o); }

        /// <summary>
        /// Empty, unlike Unity, which moves the object into a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        /// <summary>
        /// Only blank placeholder prefabs are ever instantiated; the copy is a new placeholder named
        /// as Unity names copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // The copy gets only a fresh transform and none of the original's components, children
            // or placement, unlike Unity, which clones the whole hierarchy.
            var copy = new GameObject(original.name + "(Clone)");
            copy.placeholder = true;
            copy.prefabPath = original.prefabPath;
            PlayerLoop.ApplyView(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original, parent, false);
        }

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var copy = Instantiate(original);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;
        internal string prefabPath;
        bool m_active = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform as its first component, where Unity gives a plain
            // Transform to objects not built for UI.
            AddComponentInternal(typeof(RectTransform), false, false);
            if (inScene) PlayerLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_active = value;
            if (activeInHierarchy) PlayerLoop.AwakePending(this);
        }

        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var go in PlayerLoop.objects.ToArray())
            {
                if (go.transform.parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
                var t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            if (parts.Length == 1)
                return PlayerLoop.objects.FirstOrDefault(go => go.name == path && go.activeInHierarchy);
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponentInternal(type, true, false); }

        /// <param name="bind">The component is the prefab's own (a placeholder's GetComponent adds
        /// it), so its fields are bound as the prefab's inspector set them.</param>
        Component AddComponentInternal(Type type, bool awake, bool bind)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (bind) PlayerLoop.BindFields(mb);
                if (awake && activeInHierarchy) PlayerLoop.Awake(mb);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
            // A placeholder stands for content we lack, so a missing concrete component is added.
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                found = AddComponentInternal(type, true, true);
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in t.children.ToArray()) Collect(child, list, includeInactive);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        bool Waiting(object current)
        {
            switch (current)
            {
                case WaitForSeconds w: return Time.time < w.until;
                case WaitUntil w: return !w.predicate();
                case Coroutine c: return !c.done;
                default: return false;
            }
        }

        /// <summary>Runs the routine up to its next yield, unless what it yielded still holds it.</summary>
        internal void Step()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            try
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (top.Current != null && Waiting(top.Current)) return;
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                    if (top.Current is WaitForSeconds w) w.until = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
