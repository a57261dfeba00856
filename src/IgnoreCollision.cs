/*
 * On contact, every collider in the hitting object's hierarchy stops colliding with the collider
 * assigned in the inspector.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour {
    public Collider other;
    private Collider thisCollider;
    // Start is called before the first frame update
    void Start()
    {
        thisCollider = GetComponent<Collider>();
    }

    private void OnCollisionEnter(Collision collision) {
        foreach (var c in collision.gameObject.GetComponentsInChildren<Collider>()) {
            Physics.IgnoreCollision(c, other);
        }
    }
}
