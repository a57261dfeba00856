/*
 * Menu button callbacks that quit the application or load a scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {
    public void Quit() {
        Application.Quit();
    }

    public void LoadScene(string scene) {
        SceneManager.LoadScene(scene);
    }
}
