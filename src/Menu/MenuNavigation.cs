/*
 * Lets a selected Button or Slider react to Return or joystick button 2, on top of the event
 * system's own handling. OnSelect and OnDeselect track whether this object has focus, and Update
 * acts only while it does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Menu
{
    [RequireComponent(typeof(Selectable))]
    public class MenuNavigation : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        private Selectable _selectable;
        private bool _selected;

        private void Awake()
        {
            _selectable = GetComponent<Selectable>();
        }

        private void Update()
        {
            if (!Input.GetKey(KeyCode.Joystick1Button2) && !Input.GetKeyDown(KeyCode.Return)) return;
            
            if (!_selected) return;

            switch (_selectable)
            {
                // The button fires only on the press frame, so holding joystick button 2 does not
                // click it repeatedly.
                case Button button when Input.GetKeyDown(KeyCode.Joystick1Button2) || Input.GetKeyDown(KeyCode.Return):
                    button.onClick.Invoke();
                    break;
                // Holding joystick button 2, or pressing Return for one frame, adds the horizontal
                // axis (about -1 to 1) to the value each frame, and the Slider clamps it to its
                // range.
                case Slider slider:
                {
                    var h = Input.GetAxis("Horizontal");
                    slider.value += h;
                    break;
                }
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            _selected = true;
        }

        public void OnDeselect(BaseEventData eventData)
        {
            _selected = false;
        }
    }
}
