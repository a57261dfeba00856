/*
 * Loads the next scene in build order when an uncrashed rider triggers it, wrapping to scene 0
 * after the last. For example, index 4 of 5 scenes loads 0.
 */
using UnityEngine.SceneManagement;

public class FinishTrigger : Triggerable {
    public override void Trigger(UnityEngine.Collider other) {
        
        var riderComponent = other.transform.root.GetComponentInChildren<Rider>();
        if (riderComponent != null) {
            if (!riderComponent.crashed) {
                var sceneIdx = SceneManager.GetActiveScene().buildIndex + 1;
                SceneManager.LoadScene(sceneIdx < SceneManager.sceneCountInBuildSettings ? sceneIdx : 0);
            }
        }
        
    }
}
