// Stand-in for Unity's player loop: the frame (Start, Update, coroutines, Invoke, end of frame,
// Destroy), the clock, key input, and the calls by name of the scripts' private message methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host (Unity's player) drives: the frame loop, key presses and a reset between scenes.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at; public int frame; }

        /// <summary>Runs one frame after <paramref name="deltaTime"/> seconds of game time.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var behaviour in pendingStart.ToList())
            {
                if (!behaviour.isActiveAndEnabled) continue;
                pendingStart.Remove(behaviour);
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours().Where(b => b.started && b.isActiveAndEnabled).ToList())
            {
                if (behaviour.isActiveAndEnabled) Call(behaviour, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.at <= Time.time && i.frame < Time.frameCount).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner) Call(invoke.owner, invoke.method);
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.Ready()) coroutine.Step();
            }
            foreach (var coroutine in coroutines.Where(c => c.waitEndOfFrame).ToList())
            {
                coroutine.waitEndOfFrame = false;
                if (!coroutine.done) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            keysDown.Clear();
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj) DestroyNow(obj);
            }
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Unloads everything: the next scene starts from nothing.</summary>
        public static void Reset()
        {
            foreach (var obj in objects.ToList()) obj.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); pendingStart.Clear(); keysDown.Clear();
            Time.time = 0; Time.frameCount = 0;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() { return objects.SelectMany(g => g.components).OfType<MonoBehaviour>(); }

        static void DestroyNow(Object obj)
        {
            if (!(obj is GameObject) && !(obj is Component)) { obj.destroyed = true; return; }
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            if (obj is Component) { go.components.Remove((Component)obj); obj.destroyed = true; return; }
            bool wasActive = go.activeInHierarchy;
            go.active = false;
            if (wasActive) Propagate(go, false);
            go.transform.SetParent(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
            foreach (var component in go.components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy");
                component.destroyed = true;
                foreach (var coroutine in coroutines.Where(c => ReferenceEquals(c.owner, component))) coroutine.done = true;
                invokes.RemoveAll(i => ReferenceEquals(i.owner, component));
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Runs OnEnable (after Awake the first time) or OnDisable through a hierarchy that became active or inactive.</summary>
        internal static void Propagate(GameObject go, bool nowActive)
        {
            if (nowActive != go.activeInHierarchy) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy != nowActive) return;
                if (nowActive) Enable(behaviour); else Disable(behaviour);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Propagate(child.gameObject, nowActive);
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (!behaviour.enabled || behaviour.onEnableCalled || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.onEnableCalled = true;
            Call(behaviour, "OnEnable");
            if (!behaviour.started && !pendingStart.Contains(behaviour)) pendingStart.Add(behaviour);
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            foreach (var coroutine in coroutines.Where(c => ReferenceEquals(c.owner, behaviour))) coroutine.done = true;
            if (!behaviour.onEnableCalled) return;
            behaviour.onEnableCalled = false;
            Call(behaviour, "OnDisable");
        }

        /// <summary>Calls a message method (private ones and overrides included) as Unity does; an exception is logged.</summary>
        internal static void Call(MonoBehaviour behaviour, string name)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, waitEndOfFrame;
        object waitingFor;
        int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (waitEndOfFrame || Time.frameCount <= yieldFrame) return false;
            if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingFor is CustomYieldInstruction instruction) return !instruction.keepWaiting;
            if (waitingFor is Coroutine coroutine) return coroutine.done;
            return true;
        }

        /// <summary>Runs the routine on to its next yield.</summary>
        internal void Step()
        {
            while (!done)
            {
                var routine = stack.Peek();
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var current = routine.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
                waitEndOfFrame = current is WaitForEndOfFrame;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// In this stub KeyCode has only Escape, unlike Unity's, which has a member for every key. Any
    /// other key name fails to parse.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        /// <summary>The data folder; the host sets it.</summary>
        public static string persistentDataPath { get; set; } = ".";
        public static event Action quitting;

        /// <summary>
        /// Here Quit only sends OnApplicationQuit and raises quitting, and nothing ends the
        /// process. A built Unity player closes instead.
        /// </summary>
        public static void Quit()
        {
            foreach (var behaviour in Engine.Behaviours().ToList()) Engine.Call(behaviour, "OnApplicationQuit");
            quitting?.Invoke();
        }

        /// <summary>
        /// This stub prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>
    /// These write to standard output, whereas Unity writes to its log and console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>
    /// This stub keeps only ints, in a JSON file under persistentDataPath, and writes the file on
    /// every SetInt. Unity also stores floats and strings, keeps them in a platform store outside
    /// that folder, and writes on Save or quit.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, int> Ints()
        {
            // The file is reloaded whenever persistentDataPath changes, so a path set by the host
            // takes effect.
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                ints = System.IO.File.Exists(FilePath)
                    ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(FilePath))
                    : new Dictionary<string, int>();
            }
            return ints;
        }

        public static bool HasKey(string key) { return Ints().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Ints().TryGetValue(key, out var value) ? value : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Ints()[key] = value;
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(ints));
        }
    }
}
