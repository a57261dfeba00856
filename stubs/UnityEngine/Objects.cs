// Plain stand-in for Unity: scene objects, components, scripts and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// A destroyed object here stays non-null, unlike Unity, which overloads == so that a destroyed
    /// object compares equal to null.
    /// </summary>
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Removal here happens at once and sends no OnDisable or OnDestroy, whereas Unity destroys
        /// at the end of the frame and calls those messages.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject gameObject) {
                foreach (var t in gameObject.GetComponentsInChildren<Transform>(true)) {
                    t.gameObject.destroyed = true;
                    Engine.objects.Remove(t.gameObject);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Unity copies the whole original with its children and field values; here the clone is a
        /// new object holding only a fresh component of the original's type.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.parent = parent;
            return (T)(object)copy.AddComponent(original.GetType());
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value) {
            var scripts = GetComponentsInChildren<MonoBehaviour>(true);
            var wasActive = scripts.Select(s => s.gameObject.activeInHierarchy).ToArray();
            activeSelf = value;
            for (var i = 0; i < scripts.Length; i++) {
                if (scripts[i].gameObject.activeInHierarchy != wasActive[i]) {
                    scripts[i].Activate(!wasActive[i]);
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(required.type) == null) {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy) {
                script.Activate(true);
            }
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            if (!includeInactive && !activeInHierarchy) {
                return new T[0];
            }
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default;
        }

        internal void Send(string message, object argument = null) {
            foreach (var script in GetComponents<MonoBehaviour>()) {
                script.Send(message, argument);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        bool awoken;
        internal bool started;

        internal bool live => started && enabled && !destroyed && !gameObject.destroyed && gameObject.activeInHierarchy;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Timer { script = this, routine = routine });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { script = this, method = methodName, next = Time.time + time, rate = repeatRate });

        internal void Activate(bool active) {
            if (active && !awoken) {
                awoken = true;
                Send("Awake");
            }
            if (enabled) {
                Send(active ? "OnEnable" : "OnDisable");
            }
        }

        // Messages are found by name, private or public; an exception is logged and the game goes on, as in Unity.
        internal void Send(string message, object argument = null) {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Keeps the world position and rotation, as Unity does.
        public Transform parent {
            get => _parent;
            set {
                var worldPosition = position;
                var worldRotation = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root => _parent == null ? this : _parent.root;

        public Vector3 position {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 localEulerAngles => localRotation.eulerAngles;

        /// <summary>
        /// Scale plays no part here, unlike Unity's TransformPoint, which also applies the
        /// transform's scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }
}
