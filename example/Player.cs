/*
 * Drives the engine from outside. The constructor loads one scene; after that each command sets
 * the engine's mouse, touch, key, scroll or GUI-event state in a per-frame callback and then runs
 * frames. Durations become frame counts through Engine.FrameStep, and Run sleeps whenever game
 * time gets ahead of the wall clock. Objects are addressed by a slash path from a root or by a
 * bare name anywhere, and Show prints the active tree one line per object. The static constructor
 * routes the default web proxies of WebRequest and HttpClient to the local StoryServer.Server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The host's part of Unity's player: plays one scene and takes the example's
    /// commands, as text lines or as calls.</summary>
    public class Player
    {
        /// <summary>
        /// Wall time since this Player was made. paced is the wall time that the frames played so
        /// far should have taken, in the same seconds.
        /// </summary>
        readonly Stopwatch clock = Stopwatch.StartNew();
        double paced;

        /// <summary>The servers' stand-in; the proxy setting sends every address the scripts name to it.</summary>
        public static readonly StoryServer.Server Server;

        /// <summary>
        /// A static constructor runs once, before the first use of Player. The proxies it sets are
        /// process-wide defaults, so they affect every later WebRequest, and every HttpClient left
        /// on the default proxy.
        /// </summary>
        static Player()
        {
            Server = new StoryServer.Server();
            var proxy = new WebProxy(Server.Url);
            WebRequest.DefaultWebProxy = proxy;
            HttpClient.DefaultProxy = proxy;
        }

        /// <summary>
        /// Any negative seed leaves Random unseeded. A relative data folder is resolved against the
        /// current directory.
        /// </summary>
        public Player(string scene, int seed = -1, string data = null)
        {
            if (seed >= 0)
                UnityEngine.Random.InitState(seed);
            if (data != null)
                Application.persistentDataPath = Path.GetFullPath(data);
            // The device's data folder is always there.
            Directory.CreateDirectory(Application.persistentDataPath);
            // QuitRequested is static engine state, so it is cleared before a new scene starts.
            Engine.QuitRequested = false;
            // A portrait screen, 1080 wide by 1920 high.
            Engine.SetScreen(1080, 1920);
            Engine.SetMouse(new Vector2(0, 0), false, false);
            // The builders must be registered before LoadScene can build anything. Scenes.Index
            // accepts a name or a number; any other text makes its int.Parse throw, uncaught here.
            Scenes.Register();
            Engine.LoadScene(Scenes.Index(scene));
            Console.WriteLine("scene " + Engine.CurrentScene);
        }

        public bool Quit { get { return Engine.QuitRequested; } }

        /// <summary>One command line; errors are printed and the run goes on.</summary>
        public void Command(string line)
        {
            // Words are split on spaces with empty entries dropped, so extra spaces between words
            // do not matter. A blank line or a line starting with # does nothing.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
                return;
            try
            {
                switch (w[0])
                {
                    case "wait": Wait(F(w[1])); break;
                    case "frames": Frames(int.Parse(w[1])); break;
                    // The timeout is the optional third word, 10 seconds when absent. Either
                    // outcome is printed, not thrown.
                    case "until": Console.WriteLine(Until(w[1], w.Length > 2 ? F(w[2]) : 10) ? "until " + w[1] + " active" : "until " + w[1] + " timed out"); break;
                    case "click": Click(w[1]); break;
                    case "down": Down(w[1]); break;
                    case "up": Up(w[1]); break;
                    case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), F(w[5])); break;
                    case "tap": Tap(F(w[1]), F(w[2])); break;
                    case "swipe": Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4]), F(w[5])); break;
                    case "pinch": Pinch(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), F(w[2])); break;
                    case "scroll": Scroll(F(w[1])); break;
                    // The line is split into at most four parts, so the fourth keeps its spaces.
                    // If that part starts with { it becomes one argument; otherwise it is split
                    // again on spaces. "send a/b M 1 2" gives ["1", "2"]; "send a/b M {x: 1}"
                    // gives ["{x: 1}"]; nothing after the method gives no arguments.
                    case "send": Send(w[1], w[2], line.Trim().Split(' ', 4).Skip(3).SelectMany(a => a.StartsWith("{") ? new[] { a } : a.Split(' ')).ToArray()); break;
                    case "show": Console.Write(Show(w.Length > 1 ? w[1] : null)); break;
                    default: Console.WriteLine("error: unknown command " + w[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same on every system locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>One frame; a scene switch is printed.</summary>
        public void Frame()
        {
            // Once quit is requested, frames stop running, and Frames, Run and Until all stop
            // early.
            if (Quit)
                return;
            int scene = Engine.CurrentScene;
            Engine.Frame();
            if (Engine.CurrentScene != scene)
                Console.WriteLine("scene " + Engine.CurrentScene);
            if (Quit)
                Console.WriteLine("quit");
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                Frame();
        }

        /// <summary>Frames for the seconds of game time, keeping pace with the wall clock; each
        /// frame runs after its input is set.</summary>
        void Run(int frames, Action<int> input)
        {
            // If the run has fallen behind (for example while waiting for the next input line),
            // pacing restarts from now rather than rushing frames to catch up. With paced at 5.0
            // and the clock at 12.0, paced becomes 12.0.
            if (paced < clock.Elapsed.TotalSeconds)
                paced = clock.Elapsed.TotalSeconds;
            for (int i = 0; i < frames && !Quit; i++)
            {
                // Input is set first, so the frame that follows sees it.
                input?.Invoke(i);
                Frame();
                paced += Engine.FrameStep;
                // Each frame adds FrameStep of game time. If the frames ran faster than that, the
                // loop sleeps the difference, so the game never runs ahead of the wall clock.
                double ahead = paced - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        /// <summary>
        /// The count is rounded to even and is never below one. With a step of 0.02 s, 0.05 s gives
        /// 2.5, which rounds to 2; 0 s still gives one frame.
        /// </summary>
        static int FramesIn(double seconds) { return Math.Max(1, (int)Math.Round(seconds / Engine.FrameStep)); }

        public void Wait(double seconds) { Run(FramesIn(seconds), null); }

        /// <summary>Waits until the object at the path is active, at most the seconds given.</summary>
        public bool Until(string path, double seconds = 10)
        {
            // The object is checked before each frame, so one that is already active returns true
            // without running a frame. Find is called without the active check, so an inactive
            // object is waited for. A path with no object at all makes Find throw, which ends the
            // command with an error instead of a timeout.
            for (int i = FramesIn(seconds); i > 0 && !Quit; i--)
            {
                GameObject g = Find(path, false);
                if (g != null && g.activeInHierarchy)
                    return true;
                Run(1, null);
            }
            return false;
        }

        /// <summary>An object by path from a root, or by name anywhere; active ones first.</summary>
        public GameObject Find(string path, bool active = true)
        {
                        // With a slash, the first segment must equal a root's name and the rest
                        // goes to transform.Find under that root: "Canvas/UI/skip" looks for
                        // UI/skip under each root named Canvas. Without a slash, every object in
                        // every tree is matched by its name.
                        IEnumerable<GameObject> found = path.Contains('/')
                ? Engine.Roots().Where(r => r.name == path.Split('/')[0]).Select(r => r.transform.Find(path.Substring(path.IndexOf('/') + 1))).Where(t => t != null).Select(t => t.gameObject)
                : Engine.Roots().SelectMany(Tree).Where(x => x.name == path);
            // OrderBy is stable, so the first object in root and tree order wins, with active
            // objects taking precedence over inactive ones.
            GameObject g = found.OrderBy(x => x.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (g == null || (active && !g.activeInHierarchy))
                throw new ArgumentException((g == null ? "no object at " : "not active: ") + path);
            return g;
        }

        /// <summary>
        /// A pre-order, depth-first walk: the parent comes first, then each child's whole subtree
        /// in child order.
        /// </summary>
        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            for (int i = 0; i < g.transform.childCount; i++)
                foreach (GameObject c in Tree(g.transform.GetChild(i).gameObject))
                    yield return c;
        }

        public void Down(string path)
        {
            // Find with its default check requires the object to exist and be active; otherwise
            // the ArgumentException reaches Command as an error line.
            Engine.Press(Find(path));
            Run(1, null);
        }

        public void Up(string path)
        {
            Engine.Release(Find(path));
            Run(1, null);
        }

        public void Click(string path)
        {
            // Two frames: one with the press, then one with the release.
            Down(path);
            Up(path);
        }

        static Vector2 Lerp(float x1, float y1, float x2, float y2, double t)
        {
            return new Vector2((float)(x1 + (x2 - x1) * t), (float)(y1 + (y2 - y1) * t));
        }

        /// <summary>A mouse drag in screen pixels: GUI events and Input.</summary>
        public void Drag(float x1, float y1, float x2, float y2, double seconds)
        {
            int n = FramesIn(seconds);
            Run(n + 2, i =>
            {
                // i runs from 0 to n + 1. t reaches 1 at i = n and stays there for the release
                // frame. For n = 3, t is 0, 1/3, 2/3, 1, 1: frame 0 is the press, frames 1 to 3
                // are drag events, and frame 4 is the release.
                Vector2 p = Lerp(x1, y1, x2, y2, Math.Min(1.0, (double)i / n));
                Engine.SetMouse(p, i == 0, i == n + 1);
                Engine.SetGuiEvent(i == 0 ? EventType.MouseDown : i == n + 1 ? EventType.MouseUp : EventType.MouseDrag, p);
            });
        }

        /// <summary>A mouse click at a screen point.</summary>
        public void Tap(float x, float y)
        {
            // Two frames at the same point: a press on frame 0 and a release on frame 1.
            Run(2, i =>
            {
                Engine.SetMouse(new Vector2(x, y), i == 0, i == 1);
                Engine.SetGuiEvent(i == 0 ? EventType.MouseDown : EventType.MouseUp, new Vector2(x, y));
            });
        }

        /// <summary>Fingers from their start points by the given moves over the seconds: Began,
        /// Moved frames, then Ended.</summary>
        void Fingers(Vector2[] from, Vector2[] move, double seconds)
        {
            int n = FramesIn(seconds);
            // The whole touch array is rebuilt every frame from the start points, with f indexing
            // each finger's move.
            Run(n + 2, i => Engine.SetTouches(from.Select((p, f) =>
            {
                double t = Math.Min(1.0, (double)i / n);
                Vector2 now = p + move[f] * (float)t;
                // Frames 1 to n are Moved, and each carries move / n. Their deltas therefore add
                // up to the full move, and the position reaches p + move at frame n. The Began
                // frame and the Ended frame (n + 1) carry zero.
                Vector2 delta = i == 0 || i > n ? new Vector2(0, 0) : move[f] * (1f / n);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > n ? TouchPhase.Ended : TouchPhase.Moved;
                return new Touch { position = now, deltaPosition = delta, phase = phase };
            }).ToArray()));
        }

        public void Swipe(float x1, float y1, float x2, float y2, double seconds)
        {
            Fingers(new[] { new Vector2(x1, y1) }, new[] { new Vector2(x2 - x1, y2 - y1) }, seconds);
        }

        /// <summary>Two fingers about a point moving apart by the distance (negative: together).</summary>
        public void Pinch(float x, float y, float distance, double seconds)
        {
            // The fingers start 200 apart, plus the pinch-in distance, so a pinch never makes them
            // cross. A distance of -300 starts them 500 apart and ends them 200 apart; 300 starts
            // them at 200 and ends them at 500.
            float gap = 200 + Math.Max(0, -distance);
            Fingers(new[] { new Vector2(x - gap / 2, y), new Vector2(x + gap / 2, y) },
                new[] { new Vector2(-distance / 2, 0), new Vector2(distance / 2, 0) }, seconds);
        }

        /// <summary>
        /// The key is set again on every frame of the duration, so it reads as held.
        /// </summary>
        public void Key(KeyCode key, double seconds) { Run(FramesIn(seconds), i => Engine.SetKey(key)); }

        public void Scroll(float delta) { Run(1, i => Engine.SetScroll(delta)); }

        /// <summary>The phone app's UnitySendMessage, or a button's wiring: the method by name
        /// with text arguments on the object's scripts.</summary>
        public void Send(string path, string method, params string[] args)
        {
            // Find skips the active check, so a message also reaches inactive objects; a missing
            // object still throws. A false result means no script on the object has a method with
            // that name that takes that many arguments.
            if (!Engine.Send(Find(path, false), method, args))
                Console.WriteLine("error: no " + method + " with " + args.Length + " arguments on " + path);
        }

        /// <summary>The screen as text: each active object under the path, a line each.</summary>
        public string Show(string path = null)
        {
            var sb = new StringBuilder();
            // A given path must lead to an active object; with no path, every root is listed.
            IEnumerable<GameObject> roots = path == null ? Engine.Roots() : new[] { Find(path) };
            foreach (GameObject root in roots)
                foreach (GameObject g in Tree(root).Where(x => x.activeInHierarchy))
                    sb.AppendLine(Describe(g));
            return sb.ToString();
        }

        static string PathOf(GameObject g)
        {
            // The printed path has the root-first slash form that Find accepts, though Find takes
            // the first match where siblings share a name.
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        }

        static string Describe(GameObject g)
        {
            var sb = new StringBuilder(PathOf(g) + " pos=" + g.transform.localPosition);
            Text text = g.GetComponent<Text>();
            if (text != null)
                sb.Append(" text=\"" + text.text + "\"");
            Image image = g.GetComponent<Image>();
            if (image != null)
                sb.Append(" sprite=" + (image.sprite == null ? "none" : image.sprite.name));
            SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
            if (sr != null)
                sb.Append(" sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + " alpha=" + sr.color.a.ToString("0.00", CultureInfo.InvariantCulture));
            // Scale is printed only when it differs from one.
            if (g.transform.localScale != Vector3.one)
                sb.Append(" scale=" + g.transform.localScale);
            UISlider slider = g.GetComponent<UISlider>();
            if (slider != null)
                sb.Append(" value=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            return sb.ToString();
        }
    }
}
