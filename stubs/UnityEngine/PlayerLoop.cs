// Stand-in for Unity's player loop and input system: the host and the tests drive frames, clicks,
// drags and keys through it. Written from what the game's scripts expect of the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Every frame advances Time.deltaTime and Time.time by this fixed 1/30 s, unlike Unity, whose
    /// frame time follows the real clock; Wait(1) is therefore 30 frames.
    /// </summary>
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static string guiClick;
        internal static bool guiClickHit;
        internal static List<string> guiLines = new List<string>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Empties the scene and the clock, as a fresh start of the program.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            touching.Clear();
            Time.time = 0;
            Input.mousePosition = Vector3.zero;
            Input.keyDown = null;
            guiClick = null;
            guiLines.Clear();
            Random.rng = new System.Random(0);
            PlayerPrefs.Load();
            DG.Tweening.DOTween.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (!messages.TryGetValue((mb.GetType(), message), out var m))
            {
                var parameters = args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider2D) };
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                messages[(mb.GetType(), message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static void AwakePending(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>()) Awake(mb);
        }

        /// <summary>
        /// What a prefab's inspector does: null public fields of engine component or GameObject type
        /// are bound to the child of the field's name, and the values in the prefab's JSON view, if
        /// the project ships one, are applied.
        /// </summary>
        internal static void BindFields(MonoBehaviour mb)
        {
            foreach (var f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(mb) != null) continue;
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(mb, mb.transform.Find(f.Name).gameObject);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Component).Assembly)
                    f.SetValue(mb, mb.transform.Find(f.Name).gameObject.GetComponent(f.FieldType));
            }
            var json = mb.gameObject.prefabPath == null ? null : Resources.ReadText(mb.gameObject.prefabPath);
            if (json == null) return;
            foreach (var p in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var f = mb.GetType().GetField(p.Name);
                if (f == null) continue;
                if (f.FieldType == typeof(Sprite[]))
                    f.SetValue(mb, p.Value.EnumerateArray().Select(e => Resources.Load<Sprite>(e.GetString())).ToArray());
                else if (f.FieldType == typeof(Sprite))
                    f.SetValue(mb, Resources.Load<Sprite>(p.Value.GetString()));
                else if (f.FieldType == typeof(Button[]))
                    f.SetValue(mb, p.Value.EnumerateArray().Select(e => mb.transform.Find(e.GetString()).GetComponent<Button>()).ToArray());
            }
        }

        /// <summary>
        /// What a prefab holds beyond blank placeholders, from its JSON view: the "children" made
        /// in order at their local x and y, the "colliders" ("" is the root) with a "Collision"
        /// trigger each, and the "inactive" children switched off.
        /// </summary>
        internal static void ApplyView(GameObject go)
        {
            var json = go.prefabPath == null ? null : Resources.ReadText(go.prefabPath);
            if (json == null) return;
            var view = JsonDocument.Parse(json).RootElement;
            if (view.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateObject())
                    go.transform.Find(child.Name).localPosition = new Vector3(child.Value[0].GetSingle(), child.Value[1].GetSingle(), 0);
            if (view.TryGetProperty("colliders", out var paths))
                foreach (var path in paths.EnumerateArray())
                {
                    var child = path.GetString() == "" ? go : go.transform.Find(path.GetString()).gameObject;
                    child.tag = "Collision";
                    child.AddComponent<BoxCollider2D>().isTrigger = true;
                }
            if (view.TryGetProperty("inactive", out var inactive))
                foreach (var path in inactive.EnumerateArray()) go.transform.Find(path.GetString()).gameObject.SetActive(false);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                if (go.destroyed) return;
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c && !c.destroyed)
            {
                c.destroyed = true;
                // DestroyNow sends only OnDestroy, while Unity sends OnDisable first to an enabled
                // behaviour it destroys.
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// One frame: Start, Update, OnGUI, coroutines, tweens and triggers, then the destroys of
        /// the frame.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (var mb in Behaviours())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                Awake(mb);
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            }
            // This loop sends no FixedUpdate or LateUpdate, both of which Unity sends each frame.
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            guiLines.Clear();
            // OnGUI runs once a frame here, while Unity calls it at least twice a frame, once for
            // layout and once for repaint, plus once per input event.
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "OnGUI");
            guiClick = null;
            foreach (var co in coroutines.ToArray()) co.Step();
            coroutines.RemoveAll(co => co.done);
            // Tweens and triggers run in four steps a frame, so that fast objects meet, as in
            // Unity's physics steps, rather than pass through each other.
            for (int step = 0; step < 4; step++)
            {
                try { DG.Tweening.DOTween.Step(FrameTime / 4); }
                catch (Exception e) { Debug.LogException(e); }
                Triggers();
            }
            Input.keyDown = null;
            while (destroyQueue.Count > 0)
            {
                var queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in queue) DestroyNow(o);
            }
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += FrameTime) Frame();
        }

        static Rect Box(Collider2D c)
        {
            var s = c.transform.lossyScale;
            // A collider that is not a BoxCollider2D counts as a 1 by 1 box, and rotation is
            // ignored, so the boxes stay axis-aligned; Unity tests the real shapes, circles
            // included, at their rotation.
            var size = c is BoxCollider2D b ? b.size : Vector2.one;
            var center = c.transform.position + new Vector3(c.offset.x * s.x, c.offset.y * s.y, 0);
            float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
            return new Rect(center.x - w / 2, center.y - h / 2, w, h);
        }

        static void Triggers()
        {
            var colliders = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity reports trigger contacts only when one of the two objects has a
                    // Rigidbody2D; this stub needs none, just one trigger in the pair.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Box(a).Overlaps(Box(b))) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray()) Tell(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a.destroyed || pair.b.destroyed) return;
            foreach (var mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, pair.b);
            foreach (var mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, pair.a);
        }

        public static Vector3 ScreenPoint(GameObject go)
        {
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        static T Handler<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var h = t.gameObject.components.OfType<T>().FirstOrDefault(c => (c as Behaviour)?.enabled != false);
                if (h != null) return h;
            }
            return null;
        }

        /// <summary>
        /// As the event system does: the first object up from the clicked one that has click handlers
        /// (a Button is one) gets the click in all of them. An exception is logged, not thrown.
        /// </summary>
        public static bool Click(GameObject go)
        {
            // Unity's event system picks the target by raycast, so a covering object or
            // raycastTarget turned off changes who gets the click; here the given object is
            // clicked whatever lies over it.
            Input.mousePosition = ScreenPoint(go);
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<IPointerClickHandler>().Where(h => (h as Behaviour)?.enabled != false).ToArray();
                if (handlers.Length == 0) continue;
                var data = new PointerEventData { position = Input.mousePosition, pointerPress = t.gameObject, pointerEnter = go };
                foreach (var h in handlers) Guard(() => h.OnPointerClick(data));
                return true;
            }
            return false;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Marks an OnGUI button label as clicked for the next frame's OnGUI.</summary>
        public static void ClickGui(string label)
        {
            guiClick = label;
            guiClickHit = false;
        }

        public static bool GuiClickHit { get { return guiClickHit; } }

        /// <summary>
        /// Begin-drag on A, the pointer moved onto B (with a frame for the trigger pass), then
        /// end-drag.
        /// </summary>
        public static bool Drag(GameObject from, GameObject onto)
        {
            var begin = Handler<IBeginDragHandler>(from);
            if (begin == null) return false;
            Input.mousePosition = ScreenPoint(from);
            Guard(() => begin.OnBeginDrag(new PointerEventData { position = Input.mousePosition, pointerPress = from, pointerEnter = from }));
            Input.mousePosition = ScreenPoint(onto);
            var data = new PointerEventData { position = Input.mousePosition, pointerPress = from, pointerEnter = onto };
            Guard(() => Handler<IDragHandler>(from)?.OnDrag(data));
            Frame();
            Guard(() => Handler<IEndDragHandler>(from)?.OnEndDrag(data));
            return true;
        }

        public static void Key(KeyCode key) { Input.keyDown = key; }

        /// <summary>The active hierarchy, one object a line, with each Text's text.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var go in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToArray()) Show(go.transform, 0, sb);
            foreach (var line in guiLines) sb.Append(line).Append('\n');
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            var text = t.gameObject.components.OfType<Text>().FirstOrDefault();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
            sb.Append('\n');
            foreach (var c in t.children.ToArray()) Show(c, depth + 1, sb);
        }
    }
}
