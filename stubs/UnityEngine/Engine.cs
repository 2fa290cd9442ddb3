// Stand-in for the game engine's player loop. The host (the example or a test) drives it:
// Engine.Step(seconds) runs one frame, Engine.SetSceneBuilder(i, build) says how scene i is made,
// Engine.SetKey/PressKey/SetMousePosition/SetAcceleration set the input, Engine.Reset clears all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        internal static int? pendingScene;
        internal static AsyncOperation pendingLoad;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target; internal readonly string method; internal readonly float due;
            internal Invocation(MonoBehaviour target, string method, float due) { this.target = target; this.method = method; this.due = due; }
        }

        /// <summary>Says how the objects of scene <paramref name="index"/> are made when it loads.</summary>
        public static void SetSceneBuilder(int index, Action build) { sceneBuilders[index] = build; }

        /// <summary>Loads scene <paramref name="index"/> at once, as the engine does with the first scene.</summary>
        public static void LoadFirstScene(int index) { SceneManagement.SceneManager.LoadScene(index); FinishSceneLoad(); }

        public static void SetKey(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        public static void PressKey(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void SetAcceleration(Vector3 tilt) { Input.acceleration = tilt; }

        /// <summary>Runs frames of <paramref name="frameSeconds"/> each until <paramref name="seconds"/> of real time have passed.</summary>
        public static void Run(float seconds, float frameSeconds = 0.1f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += frameSeconds) Step(frameSeconds);
        }

        /// <summary>One frame of the player loop, <paramref name="seconds"/> of real time long.</summary>
        public static void Step(float seconds)
        {
            Time.realtime += seconds;
            Time.deltaTimeValue = seconds * Time.timeScale;
            Time.timeValue += Time.deltaTimeValue;
            Time.frameCountValue++;

            foreach (var b in Behaviours()) if (!b.started && Live(b)) { b.started = true; var r = Call(b, "Start") as IEnumerator; if (r != null && Live(b)) ((MonoBehaviour)b).StartCoroutine(r); }
            // FixedUpdate runs once per Step with the frame's deltaTime, unlike Unity, which calls
            // it at a fixed timestep, zero or more times per frame, with Time.deltaTime giving
            // that fixed step.
            if (Time.timeScale > 0f)
                foreach (var b in Behaviours()) if (b.started && Live(b)) Call(b, "FixedUpdate");
            foreach (var b in Behaviours()) if (b.started && Live(b)) Call(b, "Update");
            foreach (var b in Behaviours().OfType<MonoBehaviour>())
                foreach (var co in b.coroutines.ToArray())
                    if (!co.done && co.Ready()) co.Step();
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time + 1e-5f) continue;
                invokes.Remove(inv);
                if (!inv.target.destroyed && !Send(inv.target, inv.method, null)) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            foreach (var b in Behaviours()) if (b.started && Live(b)) Call(b, "LateUpdate");
            foreach (var pair in timedDestroy.ToArray())
                if (pair.Key <= Time.time + 1e-5f) { timedDestroy.Remove(pair); pendingDestroy.Add(pair.Value); }
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            FinishSceneLoad();
            Input.down.Clear();
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy; }

        // the scripts, and the built-in components that move things each frame
        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed)
                    foreach (var c in go.components) if ((c is MonoBehaviour || c is AI.NavMeshAgent) && !c.destroyed) list.Add((Behaviour)c);
            return list;
        }

        internal static void FinishSceneLoad()
        {
            if (pendingScene == null) return;
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            invokes.RemoveAll(i => i.target.destroyed);
            Application.loadedLevelValue = index;
            if (sceneBuilders.TryGetValue(index, out var build)) build();
            if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad = null; }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) go.Deactivate();
                foreach (var c in go.components.ToArray()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
                go.transform.SetParentSilently(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (c is Behaviour b && b.enabledValue && c.gameObject.activeInHierarchy && c.awoken) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        // an engine message: called when the script has it, with no argument
        internal static object Call(Component c, string message)
        {
            var m = Find(c.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(m, c, new object[0]);
        }

        // SendMessage and Invoke: the method by name, with the value when it takes one
        internal static bool Send(Component c, string method, object value)
        {
            var m = Find(c.GetType(), method);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 0) Invoke(m, c, new object[0]);
            else if (value == null && ps[0].ParameterType.IsValueType) Invoke(m, c, new object[] { Activator.CreateInstance(ps[0].ParameterType) });
            else Invoke(m, c, new object[] { value });
            return true;
        }

        // StartCoroutine(name, value): the value goes to the parameter as it is, never converted
        internal static IEnumerator CallRoutine(MonoBehaviour c, string method, object value)
        {
            var m = Find(c.GetType(), method);
            if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            var ps = m.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1)
            {
                if (value != null && !ps[0].ParameterType.IsInstanceOfType(value))
                    throw new ArgumentException("StartCoroutine(\"" + method + "\"): a " + value.GetType().Name + " was passed to a parameter of type " + ps[0].ParameterType.Name);
                args = new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            }
            return Invoke(m, c, args) as IEnumerator;
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Clears every object, timer, saved pref, input and static of the stand-in, as a fresh start of the game.</summary>
        public static void Reset()
        {
            objects.Clear(); pendingDestroy.Clear(); timedDestroy.Clear(); invokes.Clear(); sceneBuilders.Clear();
            pendingScene = null; pendingLoad = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Screen.Reset();
            Handheld.vibrations = 0;
            RenderSettings.ambientLight = Color.white;
            Cursor.visible = true;
            Gizmos.Reset();
            LayerMask.hostLayers.Clear();
        }
    }

    public static class Time
    {
        internal static float timeValue, deltaTimeValue, realtime;
        internal static int frameCountValue;
        public static float time { get { return timeValue; } }
        public static float deltaTime { get { return deltaTimeValue; } }
        /// <summary>
        /// Both unscaledTime and realtimeSinceStartup are the sum of the seconds given to Step, so
        /// they stay still within a frame, unlike Unity's realtimeSinceStartup, which reads the
        /// clock.
        /// </summary>
        public static float unscaledTime { get { return realtime; } }
        public static float realtimeSinceStartup { get { return realtime; } }
        public static int frameCount { get { return frameCountValue; } }
        public static float timeScale { get; set; } = 1f;
        internal static void Reset() { timeValue = deltaTimeValue = realtime = 0f; frameCountValue = 0; timeScale = 1f; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void Reset() { held.Clear(); down.Clear(); mousePosition = Vector3.zero; acceleration = Vector3.zero; }
    }

    public enum KeyCode
    {
        None, Escape, Space, Return, Backspace, Tab, LeftShift, RightShift, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Mouse0, Mouse1
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory and are cleared by Engine.Reset, unlike Unity, which saves
        /// them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        internal static int loadedLevelValue;
        public static string lastURL { get; private set; }
        public static bool quitRequested { get; private set; }
        public static readonly List<string> screenshots = new List<string>();
        public static int loadedLevel { get { return loadedLevelValue; } }
        /// <summary>
        /// Only the URL is recorded, and no browser opens.
        /// </summary>
        public static void OpenURL(string url) { lastURL = url; }
        /// <summary>
        /// Quit only sets a flag for the host to read and the loop keeps running, unlike Unity's
        /// player, which closes.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Only the file name is recorded: no image is written and superSize is ignored, unlike
        /// Unity.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { screenshots.Add(filename); }
        internal static void Reset() { loadedLevelValue = 0; lastURL = null; quitRequested = false; screenshots.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 576;
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// The size changes at once and fullscreen is ignored, unlike Unity, which applies the
        /// change at the end of the frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
        internal static void Reset() { width = 1024; height = 576; sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Handheld
    {
        public static int vibrations { get; internal set; }
        /// <summary>
        /// Vibrate only counts calls for the host to check.
        /// </summary>
        public static void Vibrate() { vibrations++; }
    }

    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class RenderSettings { public static Color ambientLight { get; set; } = Color.white; }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        public static readonly List<string> drawn = new List<string>();
        /// <summary>
        /// Gizmo calls only add a line of text to drawn, and nothing is drawn.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add("Cube " + center + " " + size); }
        public static void DrawRay(Vector3 from, Vector3 direction) { drawn.Add("Ray " + from + " " + direction); }
        internal static void Reset() { color = Color.white; matrix = default(Matrix4x4); drawn.Clear(); }
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        internal static readonly Dictionary<string, int> hostLayers = new Dictionary<string, int>();
        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(builtIn, layerName);
            if (i >= 0 && layerName != "") return i;
            return hostLayers.TryGetValue(layerName, out var l) ? l : -1;
        }
        /// <summary>The host names a user layer, as a project's tag manager does.</summary>
        public static void Define(string layerName, int index) { hostLayers[layerName] = index; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
        /// <summary>
        /// The returned operation is marked done at the end of the current Step, when the scene is
        /// built, unlike Unity, where an async load runs over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            Engine.pendingLoad = new AsyncOperation();
            return Engine.pendingLoad;
        }
    }
}
