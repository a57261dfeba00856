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

    private void OnCollisionEnter(Collision other) {
        foreach (var c in other.gameObject.GetComponentsInChildren<Collider>()) {
            // this.other is the inspector field; the plain name other here means the collision
            // parameter.
            Physics.IgnoreCollision(c, this.other);
        }
    }
}
