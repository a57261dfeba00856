// Plain stand-in for Unity's UI package: selectables, events and the event system's selection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    public class UnityEvent {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke() => calls.ForEach(call => call());
    }
}

namespace UnityEngine.UI {
    public class Selectable : MonoBehaviour {
        public void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Selectable {
        float _value;
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();

        /// <summary>
        /// Any float is kept here, where Unity's Slider clamps the value to its minValue to
        /// maxValue range, 0 to 1 by default, and passes the new value to onValueChanged listeners.
        /// </summary>
        public float value {
            get => _value;
            set {
                if (_value != value) {
                    _value = value;
                    onValueChanged.Invoke();
                }
            }
        }
    }

    public class Text : MonoBehaviour {
        public string text;
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems {
    public class BaseEventData {
    }

    public interface ISelectHandler {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour {
        public GameObject currentSelectedGameObject { get; private set; }

        public static EventSystem current => Engine.objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

        public void SetSelectedGameObject(GameObject selected) {
            if (selected == currentSelectedGameObject) {
                return;
            }
            var left = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            foreach (var handler in left?.GetComponents<IDeselectHandler>() ?? new IDeselectHandler[0]) {
                handler.OnDeselect(new BaseEventData());
            }
            foreach (var handler in selected?.GetComponents<ISelectHandler>() ?? new ISelectHandler[0]) {
                handler.OnSelect(new BaseEventData());
            }
        }
    }
}
