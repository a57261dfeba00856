/*
 * Gives keyboard and joystick menu navigation a starting point by selecting a chosen Selectable
 * shortly after the object is enabled, and again whenever arrow, W, S or vertical joystick input
 * arrives while nothing is selected. Moving the mouse clears the selection, so the next keyboard
 * or joystick input puts focus back on the default.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Menu
{
    public class DefaultSelected : MonoBehaviour
    {
        public Selectable defaultSelected;

        private void OnEnable()
        {
            StartCoroutine(SelectDefault());
        }

        private IEnumerator SelectDefault()
        {
            //this line is needed to prevent some bugs related to unity sometimes auto-selecting the first selectable
            yield return new WaitForSeconds(0.01f);

            defaultSelected.Select();
        }

        //This method selects a default selectable if nothing is selected already
        private void Update()
        {
            // Absolute values are summed so that movement in either direction counts, and any
            // nonzero mouse delta clears the selection.
            var mouseMoved =
                Math.Abs(Input.GetAxis("Mouse X")) + Math.Abs(Input.GetAxis("Mouse Y")) > 0;

            if (mouseMoved)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            var joystickMoved = Math.Abs(Input.GetAxis("VerticalJoystick")) > 0;
            var navigationKeyPressed = Input.GetKeyDown(KeyCode.UpArrow) ||
                                       Input.GetKeyDown(KeyCode.DownArrow) ||
                                       Input.GetKeyDown(KeyCode.W) ||
                                       Input.GetKeyDown(KeyCode.S);


            // Runs after the mouse check, so if the mouse moves in the same frame as a key press,
            // the default is still reselected.
            if ((joystickMoved || navigationKeyPressed) &&
                EventSystem.current.currentSelectedGameObject == null)
            {
                defaultSelected.Select();
            }
        }
    }
}
