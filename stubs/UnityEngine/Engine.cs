// A plain stand-in for the Unity engine's player loop, time, input, cursor, log, application and
// scene loading, so the game's scripts can run here. Not Unity's code. The host calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;
        private static double fixedTimeLeft;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();

        /// <summary>
        /// One frame of the given length: Start where due, FixedUpdate and contacts for each fixed step
        /// of scaled time, Update, coroutines whose wait is over, NavMesh agents, then a scene load asked
        /// for during the frame.
        /// </summary>
        public static void Frame(float seconds)
        {
            float frameDeltaTime = seconds * Time.timeScale;
            Time.scaledTime += frameDeltaTime;
            StartPending();
            for (fixedTimeLeft += frameDeltaTime; fixedTimeLeft >= fixedDeltaTime - 1e-6; fixedTimeLeft -= fixedDeltaTime)
            {
                Time.deltaTime = fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Contacts();
            }
            Time.deltaTime = frameDeltaTime;
            StartPending();
            Send("Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!GameObject.scene.Contains(coroutine.owner.gameObject)) { coroutines.Remove(coroutine); }
                else if (coroutine.resumeAt <= Time.scaledTime + 1e-4)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            foreach (NavMeshAgent agent in Active<NavMeshAgent>()) { agent.Move(Time.deltaTime); }
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                GameObject.scene.Clear();
                coroutines.Clear();
                SceneManager.activeSceneIndex = index;
                SceneManager.builders[index]();
            }
            Input.EndFrame();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds waitForSeconds ? waitForSeconds.seconds : 0;
                coroutines.Add((owner, routine, Time.scaledTime + wait));
            }
        }

        /// <summary>
        /// Components of active objects in the running scene, behaviours only where enabled.
        /// </summary>
        internal static IEnumerable<T> Active<T>() where T : Component
        {
            return GameObject.scene.ToArray().SelectMany(gameObject => gameObject.components.OfType<T>().ToArray())
                .Where(component => (!(component is Behaviour behaviour) || behaviour.enabled) && component.gameObject.activeInHierarchy);
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) { behaviour.Send(message); }
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)scaledTime;
        internal static double scaledTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Mouse0, Mouse1, Tab, Escape, R, Space, LeftControl, W, F }

    /// <summary>
    /// The host presses and releases keys and sets axes between frames. GetKeyDown and GetKeyUp hold
    /// for the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            released.Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void ResetInputAxes()
        {
            held.Clear();
            axes.Clear();
            EndFrame();
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The host registers what builds each scene index. A load asked for takes effect at the end of
    /// the frame: the running scene's objects go and the builder makes the new scene.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pending;
        public static int activeSceneIndex { get; internal set; } = -1;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
    }
}
