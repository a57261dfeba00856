/*
 * Loads both steering sliders from PlayerPrefs, defaulting to 60, and saves a slider's value under
 * the key Bike reads when Set receives it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controls : MonoBehaviour {
    public Slider controllerTurnForce;
    public Slider keyboardTurnForce;
    
    // Start is called before the first frame update
    void Start(){
        controllerTurnForce.value = PlayerPrefs.GetFloat("ControllerTurnForce", 60);
        keyboardTurnForce.value = PlayerPrefs.GetFloat("KeyboardTurnForce", 60);
    }

    public void Set(Slider slider) {
        // The slider is matched by reference; a slider that is neither one saves nothing.
        if (slider == controllerTurnForce) {
            PlayerPrefs.SetFloat("ControllerTurnForce", slider.value);
        }

        if (slider == keyboardTurnForce) {
            PlayerPrefs.SetFloat("KeyboardTurnForce", slider.value);
        }
    }
}
