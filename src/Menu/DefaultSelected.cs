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
            var otherValue =
                Math.Abs(Input.GetAxis("Mouse X")) + Math.Abs(Input.GetAxis("Mouse Y")) > 0;

            if (otherValue)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            var condition1 = Math.Abs(Input.GetAxis("VerticalJoystick")) > 0;
            var condition2 = Input.GetKeyDown(KeyCode.UpArrow) ||
                             Input.GetKeyDown(KeyCode.DownArrow) ||
                             Input.GetKeyDown(KeyCode.W) ||
                             Input.GetKeyDown(KeyCode.S);


            if ((condition1 || condition2) &&
                EventSystem.current.currentSelectedGameObject == null)
            {
                defaultSelected.Select();
            }
        }
    }
}
