// Plain stand-in for the Unity player: the loaded scene, the frame loop, time, input, settings and
// scene loading. The members of Engine are the stand-in's own: the host builds scenes, runs frames
// and hands in keys, axes and contacts through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Engine {
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();
        static readonly List<Action> contacts = new List<Action>();
        internal static int activeScene = -1;
        internal static int? pendingScene;
        static float fixedTime;

        internal class Timer {
            public MonoBehaviour script;
            public string method;
            public IEnumerator routine;
            public float next, rate;
        }

        public static void Reset() {
            Input.held.Clear();
            Input.previous.Clear();
            Input.axes.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }

        public static void Load(int buildIndex) {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            timers.Clear();
            touching.Clear();
            contacts.Clear();
            Physics.ignored.Clear();
            pendingScene = null;
            activeScene = buildIndex;
            scenes[buildIndex].build();
        }

        public static void Frame() {
            Time.frameCount++;
            // Every frame lasts a fixed 0.02 seconds scaled by timeScale, unlike Unity, where
            // deltaTime is the measured frame time. A timeScale of 0.25 gives 0.005 a frame, so
            // FixedUpdate runs once every four frames.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            var scripts = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started && s.enabled && s.gameObject.activeInHierarchy)) {
                script.started = true;
                script.Send("Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime) {
                Each(scripts, "FixedUpdate");
                touching.ToList().ForEach(pair => Contact(pair.Item1, pair.Item2, "OnCollisionStay"));
            }
            var arrived = contacts.ToList();
            contacts.Clear();
            arrived.ForEach(contact => contact());
            Each(scripts, "Update");
            foreach (var timer in timers.ToList().Where(t => Time.time + 1e-4f >= t.next)) {
                if (!timer.script.live) {
                    timers.Remove(timer);
                } else if (timer.routine != null) {
                    Resume(timer);
                } else {
                    timer.next += timer.rate;
                    timer.script.Send(timer.method);
                }
            }
            foreach (var animator in objects.SelectMany(o => o.GetComponents<Animator>()).ToList()) {
                if (animator.enabled && animator.gameObject.activeInHierarchy) {
                    animator.gameObject.Send("OnAnimatorIK", 0);
                }
            }
            Input.previous = new HashSet<KeyCode>(Input.held);
            if (pendingScene is int buildIndex) {
                Load(buildIndex);
            }
        }

        static void Each(List<MonoBehaviour> scripts, string message) {
            foreach (var script in scripts.Where(s => s.live)) {
                script.Send(message);
            }
        }

        internal static void Resume(Timer timer) {
            timers.Remove(timer);
            if (timer.routine.MoveNext()) {
                timer.next = Time.time + ((timer.routine.Current as WaitForSeconds)?.seconds ?? 0);
                timers.Add(timer);
            }
        }

        public static void Hold(params KeyCode[] keys) {
            Input.held.Clear();
            Input.held.UnionWith(keys);
        }

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void Hit(GameObject a, GameObject b) => contacts.Add(() => {
            touching.Add((a, b));
            Contact(a, b, "OnCollisionEnter");
        });

        public static void Part(GameObject a, GameObject b) => contacts.Add(() => {
            touching.Remove((a, b));
            Contact(a, b, "OnCollisionExit");
        });

        public static void Enter(GameObject trigger, GameObject other) => contacts.Add(() => Contact(trigger, other, "OnTriggerEnter"));

        public static void Exit(GameObject trigger, GameObject other) => contacts.Add(() => Contact(trigger, other, "OnTriggerExit"));

        static void Contact(GameObject a, GameObject b, string message) {
            Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
            if (colliderA != null && colliderB != null && Physics.GetIgnoreCollision(colliderA, colliderB)) {
                return;
            }
            var trigger = message.StartsWith("OnTrigger");
            a.Send(message, trigger ? colliderB : new Collision(b));
            b.Send(message, trigger ? colliderA : new Collision(a));
        }
    }

    public static class Time {
        public static float timeScale = 1, fixedDeltaTime = 0.02f, deltaTime, time;
        public static int frameCount;
    }

    public enum KeyCode { A, D, F, R, S, W, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow, Joystick1Button1, Joystick1Button2, Joystick1Button7 }

    public static class Input {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        /// <summary>
        /// GetAxisRaw returns the same set value as GetAxis, unlike Unity, where GetAxis is
        /// smoothed and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps them
        /// between runs.
        /// </summary>
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => values.GetValueOrDefault(key, defaultValue);
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Application {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug {
        /// <summary>
        /// Log writes to standard output, so messages mix with the host's status lines, unlike
        /// Unity, which writes to the player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end) {
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.scenes[Engine.activeScene].name };

        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        /// <summary>
        /// An unknown name gives index -1, and Load fails on it at the end of the frame, unlike
        /// Unity, which logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
