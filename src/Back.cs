/*
 * Clicks the Button when the back key is pressed, or on every frame the controller button is held
 * down.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Back : MonoBehaviour {
    private Button _button;
    public KeyCode keyboardBack = KeyCode.Escape;
    public KeyCode controllerBack = KeyCode.Joystick1Button1;

    void Start() {
        _button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(keyboardBack) || Input.GetKey(controllerBack)) {
            _button.onClick.Invoke();
        }
    }
    
}
