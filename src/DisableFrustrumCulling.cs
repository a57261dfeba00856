/*
 * Declares an unassigned camera field and an empty Start; nothing runs.
 */
using UnityEngine;

public class DisableFrustrumCulling : MonoBehaviour {
    Camera cam;
    // Start is called before the first frame update
    void Start() {
    }
}
