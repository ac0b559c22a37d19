// Stand-in of the Unity engine (4.x API), which no registry serves: the engine's running parts (frames,
// scene loads, messages, invokes, coroutines, physics steps, input) and its services (Time,
// Application, Screen, Input, Random, PlayerPrefs, Resources), only as far as the game's scripts
// call them. StandIn is the host's handle on it: scenes, frames, input and what the player sees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityScript.Lang
{
    // The scripts say `using UnityScript.Lang;` and call nothing in it.
    internal static class Marker { }
}

namespace UnityEngine
{
    public static class StandIn
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<string> Drawn = new List<string>();
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due, int frame)> routines = new List<(MonoBehaviour, IEnumerator, double, int)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double now, levelStart;
        static double fixedNow;
        static int frameCount;
        internal static string pendingLoad;

        // Input: what the host gives for the next frame, and what this frame reads.
        static int pointerEvent;
        static Vector2 pendingPointer;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseHeld, mouseUp, pressOnButton, pressOnSlider;
        internal static Vector2 pointer, pressPoint;
        internal static Vector3 acceleration;

        public static void Reset()
        {
            objects.Clear(); scripts.Clear(); invokes.Clear(); routines.Clear(); touching.Clear();
            Drawn.Clear(); Log.Clear(); PlayerPrefs.DeleteAll();
            pendingLoad = null; Application.loadedLevelName = null;
            now = levelStart = fixedNow = 0; frameCount = 0;
            Time.timeScale = 1; Time.deltaTime = 0;
            pointerEvent = 0; pendingKeys.Clear(); keysDown.Clear(); keysUp.Clear();
            mouseDown = mouseHeld = mouseUp = pressOnButton = pressOnSlider = false;
            acceleration = new Vector3();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            // The screen is fixed at 1080 x 640 whatever the display, where Unity reports the real
            // size.
            Screen.width = 1080; Screen.height = 640;
            Random.seed = 0;
        }

        // PlayerPrefs last between runs, as in Unity: the host reads them from the player's file at
        // the game's start and writes them back at its end, each value under its type's name.
        public static void ReadPrefs(string file)
        {
            if (!File.Exists(file)) return;
            foreach (var (type, stored) in JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file)))
                foreach (var (key, v) in stored)
                    PlayerPrefs.values[key] = type == "Int32" ? v.GetInt32() : type == "Single" ? v.GetSingle() : (object)v.GetString();
        }

        public static void WritePrefs(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(PlayerPrefs.values.GroupBy(p => p.Value.GetType().Name)
                .ToDictionary(g => g.Key, g => g.ToDictionary(p => p.Key, p => p.Value))));
        }

        public static void Press(float x, float y) => Pointer(1, x, y);
        public static void Drag(float x, float y) => Pointer(2, x, y);
        public static void Release(float x, float y) => Pointer(3, x, y);
        static void Pointer(int e, float x, float y) { pointerEvent = e; pendingPointer = new Vector2(x, y); }
        public static void Key(KeyCode key) => pendingKeys.Add(key);
        public static void Tilt(float x, float y) => acceleration = new Vector3(x, y, 0);

        public static void ApplicationPause(bool paused)
        {
            foreach (var m in Live()) Send(m, "OnApplicationPause", paused);
        }

        public static void Frame()
        {
            // 1. input
            if (pointerEvent != 0) pointer = pendingPointer;
            mouseDown = pointerEvent == 1;
            mouseUp = pointerEvent == 3;
            mouseHeld = mouseDown || pointerEvent == 2 || mouseHeld && !mouseUp;
            if (mouseDown) { pressPoint = pointer; pressOnButton = pressOnSlider = false; }
            pointerEvent = 0;
            keysUp.Clear(); keysUp.UnionWith(keysDown);
            keysDown.Clear(); keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            frameCount++;

            // 2. Start
            foreach (var m in Live().Where(m => !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }

            // 3. time
            double dt = 1.0 / 60 * Time.timeScale;
            // Each frame moves the clock on by exactly 1/60 s times timeScale, unlike Unity, whose
            // frame time is measured and varies from frame to frame.
            now += dt;

            // 4. fixed steps
            while (fixedNow + 0.02 <= now + 1e-9)
            {
                fixedNow += 0.02;
                Time.deltaTime = 0.02f;
                foreach (var m in Live()) Send(m, "FixedUpdate");
                Step();
            }
            Time.deltaTime = (float)dt;

            // 5. Update
            foreach (var m in Live()) Send(m, "Update");

            // 6. invokes and coroutines that are due
            foreach (var call in invokes.Where(i => i.due <= now + 1e-9).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            foreach (var r in routines.Where(r => r.frame < frameCount && r.due <= now + 1e-9).ToList())
            {
                routines.Remove(r);
                if (r.owner) Resume(r.owner, r.routine);
            }

            // 7. OnGUI
            Drawn.Clear();
            foreach (var m in Live())
            {
                GUI.matrix = Matrix4x4.identity;
                GUI.color = Color.white;
                // OnGUI runs once a frame here, while Unity calls it several times a frame, once
                // for each GUI event such as layout, repaint and input.
                Send(m, "OnGUI");
            }

            // 8. end of frame
            foreach (var g in objects.Where(g => g.dying).ToList()) Remove(g);
            if (pendingLoad != null) Load();
        }

        static void Load()
        {
            string level = pendingLoad;
            pendingLoad = null;
            foreach (var g in objects.Where(g => !Root(g).keep).ToList()) Remove(g);
            Log.Add("load " + level);
            Application.loadedLevelName = level;
            levelStart = now;
            int first = scripts.Count;
            Scenes[level]();
            var fresh = scripts.Skip(first).ToList();
            foreach (var m in fresh) Send(m, "Awake");
            foreach (var m in fresh) Send(m, "Main");
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in objects.Where(c => c.transform.parent == g.transform).ToList()) Remove(child);
            objects.Remove(g);
            g.destroyed = true;
            foreach (var c in g.components) Drop(c);
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                scripts.Remove(m);
                invokes.RemoveAll(i => i.target == m);
                routines.RemoveAll(r => r.owner == m);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o is GameObject g) g.dying = true;
            else if (o is Component c)
            {
                // A component is taken off its object at once, unlike Unity, which delays every
                // Destroy until after the current Update loop.
                c.gameObject.components.Remove(c);
                Drop(c);
            }
        }

        static List<MonoBehaviour> Live() => scripts.Where(m => m.enabled && m.gameObject.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> ScriptsOf(GameObject g) => g.components.OfType<MonoBehaviour>().Where(m => m.enabled && m && g.activeInHierarchy).ToList();

        internal static IEnumerable<Collider> Colliders() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

        // Messages are found by name, public or not; one that returns IEnumerator runs as a coroutine.
        static void Send(MonoBehaviour m, string message, params object[] args)
        {
            var key = (m.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = m.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            object result;
            try { result = method.Invoke(m, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) Resume(m, routine);
        }

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // Any yielded value other than WaitForSeconds resumes on the next frame here, whereas
            // Unity waits for what a WaitForFixedUpdate or a started coroutine stands for.
            double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add((owner, routine, now + wait, frameCount));
        }

        // One physics step of 0.02 s: bodies move, are pushed out of solid colliders and touch
        // triggers; contacts that are new this step send their Enter messages.
        static void Step()
        {
            // Each pair is tested as two axis-aligned boxes from Center and HalfSize, and no
            // OnTriggerExit, OnCollisionStay or OnCollisionExit is ever sent, unlike Unity, which
            // sends all of these.
            var colliders = Colliders();
            var contacts = new HashSet<(Collider, Collider)>();
            foreach (var body in objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(b => b).ToList())
            {
                if (!body) continue;
                if (body.useGravity) body.velocity += Physics.gravity * 0.02f;
                body.velocity += body.force / body.mass * 0.02f;
                body.force = Vector3.zero;
                var start = body.position;
                body.position += body.velocity * 0.02f;
                var own = body.collider;
                if (!own) continue;
                foreach (var other in colliders)
                {
                    // A solid collider on an object with a rigidbody never stops another body
                    // here, whereas in Unity moving bodies collide with each other.
                    if (!other || !own || other == own || !other.isTrigger && other.rigidbody) continue;
                    Vector3 d = own.Center - other.Center, reach = own.HalfSize + other.HalfSize, overlap = reach;
                    int axis = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        overlap[i] -= Math.Abs(d[i]);
                        if (overlap[i] < overlap[axis]) axis = i;
                    }
                    if (overlap[axis] <= 0) continue;
                    bool first = !touching.Contains((own, other));
                    contacts.Add((own, other));
                    if (other.isTrigger)
                    {
                        string message = first ? "OnTriggerEnter" : "OnTriggerStay";
                        foreach (var m in ScriptsOf(body.gameObject)) Send(m, message, other);
                        foreach (var m in ScriptsOf(other.gameObject)) Send(m, message, own);
                        continue;
                    }
                    // Pushed back out the way it came in: along the axis of least overlap among
                    // those on which it did not overlap the box before this step, if any.
                    Vector3 before = d + start - body.position;
                    int came = -1;
                    for (int i = 0; i < 3; i++)
                        if (Math.Abs(before[i]) >= reach[i] && (came < 0 || overlap[i] < overlap[came])) came = i;
                    if (came >= 0) axis = came;
                    var normal = new Vector3();
                    normal[axis] = d[axis] < 0 ? -1 : 1;
                    body.position += normal * overlap[axis];
                    var v = body.velocity;
                    if (v[axis] * normal[axis] < 0) v[axis] = Math.Abs(v[axis]) > 2 ? -v[axis] / 2 : 0;
                    body.velocity = v;
                    if (!first) continue;
                    foreach (var m in ScriptsOf(body.gameObject)) Send(m, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { normal = normal } } });
                    foreach (var m in ScriptsOf(other.gameObject)) Send(m, "OnCollisionEnter", new Collision { collider = own, contacts = new[] { new ContactPoint { normal = -normal } } });
                }
            }
            touching = contacts;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time => (float)StandIn.now;
        public static float timeSinceLevelLoad => (float)(StandIn.now - StandIn.levelStart);
    }

    public enum RuntimePlatform { OSXEditor = 0, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always reports Android, unlike Unity, which reports the platform the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name)
        {
            // A scene name that is not registered throws here; Unity instead logs an error that
            // the level is not in the build.
            if (!StandIn.Scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
            StandIn.pendingLoad = name;
        }

        /// <summary>
        /// OpenURL and Quit only add a line to the log, where Unity opens the address in a browser
        /// and closes the player.
        /// </summary>
        public static void OpenURL(string url) => StandIn.Log.Add("open URL " + url);
        public static void Quit() => StandIn.Log.Add("quit");
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode { Space = 32, Escape = 27 }

    public static class Input
    {
        /// <summary>
        /// Only button 0 is modelled, so the other buttons always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && StandIn.mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && StandIn.mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && StandIn.mouseUp;
        public static Vector3 mousePosition => new Vector3(StandIn.pointer.x, Screen.height - StandIn.pointer.y, 0);
        public static bool GetKeyDown(KeyCode key) => StandIn.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => StandIn.keysUp.Contains(key);
        public static Vector3 acceleration => StandIn.acceleration;
        // A phone has no keyboard axes.
        public static float GetAxis(string axisName) => 0;
    }

    public static class Random
    {
        static System.Random generator = new System.Random(0);
        static int seedValue;

        public static int seed
        {
            get => seedValue;
            set { seedValue = value; generator = new System.Random(value); }
        }

        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T stored ? stored : defaultValue;
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    // Assets from the Resources folder beside the binaries, by path without extension.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            switch (file == null ? null : Path.GetExtension(file))
            {
                case ".png":
                    var png = File.ReadAllBytes(file);
                    asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
                    break;
                case ".wav": asset = new AudioClip(); break;
                case ".ttf": asset = new Font(); break;
                case ".mat": asset = new Material(); break;
            }
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
            return loaded[path] = asset;
        }

        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }
}
