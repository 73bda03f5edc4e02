// Stand-in for the Unity engine's player loop: the host side that the example drives. It builds
// scenes and prefabs, runs frames in Unity's order, sets the frame's input and presses objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene in static lists of objects, behaviours, pending destroys and Invoke timers.
    /// GameObject and MonoBehaviour fill these lists through Register, Added and Spawn, while
    /// LoadScene empties them and runs the builder registered for a build index. Each Frame
    /// advances time by a fixed step, replays queued presses and runs each lifecycle phase on a
    /// snapshot of the behaviours. It then applies destroys, and only after that switches scene.
    /// Script methods are found by name and argument count through reflection, with the lookup
    /// cached per type and method name.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static int frameCount;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<GameObject, bool>> pointer = new List<KeyValuePair<GameObject, bool>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building, makingPrefab;
        static int pendingScene = -1;

        /// <summary>The fixed frame step, 1/60 s.</summary>
        public const float FrameStep = 1 / 60f;
        public static int CurrentScene { get; private set; } = -1;
        public static bool QuitRequested { get; set; }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Makes a prefab, kept out of the scene, for Resources.Load(path).</summary>
        public static void RegisterPrefab(string path, Func<GameObject> make)
        {
            makingPrefab = true;
            try { prefabs[path] = make(); }
            finally { makingPrefab = false; }
        }

        /// <summary>Empties the scene and builds the scene of that build index; Awakes run after the builder.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject g in objects.ToList())
                Teardown(g);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics.touching.Clear();
            CurrentScene = buildIndex;
            building = true;
            try
            {
                if (scenes.TryGetValue(buildIndex, out Action build))
                    build();
            }
            finally { building = false; }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.gameObject.activeInHierarchy)
                    Awake(mb);
        }

        internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

        public static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transform.parent == null).ToList(); }

        internal static void Register(GameObject g)
        {
            if (makingPrefab)
                return;
            g.inScene = true;
            objects.Add(g);
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (!mb.gameObject.inScene)
                return;
            behaviours.Add(mb);
            if (!building && mb.gameObject.activeInHierarchy)
                Awake(mb);
        }

        internal static void Spawn(GameObject root)
        {
            List<GameObject> tree = root.Tree().ToList();
            foreach (GameObject g in tree)
            {
                g.inScene = true;
                objects.Add(g);
                behaviours.AddRange(g.components.OfType<MonoBehaviour>());
            }
            foreach (GameObject g in tree)
                if (g.activeInHierarchy)
                    g.components.OfType<MonoBehaviour>().ToList().ForEach(Awake);
        }

        internal static void ActivationChanged(GameObject g)
        {
            if (!g.inScene)
                return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.activeInHierarchy && !building && !mb.awoken)
                    Awake(mb);
                else if (g.activeInHierarchy && !building && mb.enabled)
                    Call(mb, "OnEnable");
                else if (!g.activeInHierarchy && mb.awoken)
                {
                    mb.coroutines.Clear();
                    if (mb.enabled)
                        Call(mb, "OnDisable");
                }
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken)
                return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled)
                Call(mb, "OnEnable");
        }

        /// <summary>Calls a method by name, public or private, with the arguments given; an
        /// exception is printed, as Unity logs it, and the caller goes on.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null)
                return false;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException);
            }
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                methods[key] = found;
            }
            return found;
        }

        internal static void Print(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + where);
        }

        /// <summary>The phone app's UnitySendMessage and a scene's button wiring: calls the method
        /// by name with text arguments on every script of the object that has it.</summary>
        public static bool Send(GameObject g, string method, params string[] args)
        {
            bool any = false;
            foreach (Component c in g.components.ToList())
                any |= Call(c, method, args);
            return any;
        }

        internal static void SendToObject(GameObject g, string method, object arg)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled)
                    Call(mb, method, arg);
        }

        /// <summary>A press on the object in the next frame: IPointerDownHandler and the mouse button down.</summary>
        public static void Press(GameObject g) { pointer.Add(new KeyValuePair<GameObject, bool>(g, true)); }

        /// <summary>A release in the next frame: IPointerUpHandler, the mouse button up and Button.onClick.</summary>
        public static void Release(GameObject g) { pointer.Add(new KeyValuePair<GameObject, bool>(g, false)); }

        public static void SetMouse(Vector2 screenPosition, bool down, bool up)
        {
            Input.mousePositionNow = screenPosition;
            Input.mouseDown |= down;
            Input.mouseUp |= up;
        }

        /// <summary>A GUI event for this frame's OnGUI, at a screen point (GUI y runs downward).</summary>
        public static void SetGuiEvent(EventType type, Vector2 screenPosition)
        {
            Input.guiEvent = new Event { type = type, mousePosition = new Vector2(screenPosition.x, Screen.height - screenPosition.y) };
        }

        public static void SetTouches(params Touch[] touches) { Input.touchesNow = touches; }
        public static void SetKey(KeyCode key) { Input.keys.Add(key); }
        public static void SetScroll(float delta) { Input.scroll = delta; }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>One frame: input and pointer events, physics, Start and Update, coroutines,
        /// Invoke timers, LateUpdate, OnGUI, destroys, then the scene switch.</summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame lasts exactly FrameStep times timeScale here, whereas Unity measures the
            // real time between frames.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (KeyValuePair<GameObject, bool> p in pointer.ToList())
                Point(p.Key, p.Value);
            pointer.Clear();
            Physics.Step();
            List<MonoBehaviour> list = behaviours.ToList();
            foreach (MonoBehaviour mb in list)
                if (mb.isActiveAndEnabled && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            Each(list, "Update");
            foreach (MonoBehaviour mb in list)
                if (mb.gameObject.activeInHierarchy && !mb.destroyed)
                    foreach (Coroutine co in mb.coroutines.ToList())
                        if (co.startFrame < frameCount && !(co.waitingOn is WWW w && !w.isDone) && !Step(mb, co))
                            mb.coroutines.Remove(co);
            List<Invocation> due = invokes.Where(i => i.due <= Time.time).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (Invocation i in due)
                if (!i.target.destroyed)
                    Call(i.target, i.method);
            Each(list, "LateUpdate");
            // OnGUI runs once, and only in frames where a GUI event was set, whereas Unity calls
            // it every frame, at least for its layout and repaint events.
            if (Input.guiEvent != null)
            {
                Event.current = Input.guiEvent;
                Each(list, "OnGUI");
                Event.current = null;
            }
            foreach (Object o in destroyQueue.ToList())
                DestroyNow(o);
            destroyQueue.Clear();
            Input.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static void Each(List<MonoBehaviour> list, string method)
        {
            foreach (MonoBehaviour mb in list)
                if (mb.isActiveAndEnabled && mb.started)
                    Call(mb, method);
        }

        internal static bool Step(MonoBehaviour mb, Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                    return false;
                co.waitingOn = co.routine.Current;
                return true;
            }
            catch (Exception e)
            {
                Print(e);
                return false;
            }
        }

        static void Point(GameObject g, bool down)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Component handler = t.gameObject.components.FirstOrDefault(c => down ? c is IPointerDownHandler : c is IPointerUpHandler);
                if (handler != null)
                {
                    Call(handler, down ? "OnPointerDown" : "OnPointerUp", new PointerEventData());
                    break;
                }
            }
            Input.mouseDown |= down;
            Input.mouseUp |= !down;
            Button button = g.GetComponent<Button>();
            // The click fires for any interactable Button on the released object, without the
            // checks Unity's Button makes that it is active and that the press began on it.
            if (!down && button != null && button.interactable)
            {
                try { button.onClick.Invoke(); }
                catch (Exception e) { Print(e); }
            }
        }

        static void DestroyNow(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var root = (GameObject)o;
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject g in root.Tree().ToList())
            {
                Teardown(g);
                objects.Remove(g);
                behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, g));
            }
        }

        /// <summary>A destroyed object's active scripts get OnDisable, and its woken ones OnDestroy, as in Unity.</summary>
        static void Teardown(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                if (mb.isActiveAndEnabled)
                    Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
    }
}
