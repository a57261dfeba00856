/*
 * Drives the fence and its two bystanders leftward at speed every frame until something in the
 * rider's hierarchy hits it. The hit ragdolls the rider. Crash then removes the moving rigidbody,
 * turns off the collider, scatters the fence's children as loose rigidbodies and ragdolls both
 * bystanders.
 */
using UnityEngine;

public class FenceFellas : MonoBehaviour {

    private Rigidbody _rigidbody;
    public float speed;
    public Ragdoll bloke1;
    public Ragdoll bloke2;
    public GameObject fence;
    public Rider rider;
    private bool destroyed;

    void Start() {
        _rigidbody = GetComponent<Rigidbody>();
    }

    void Update() {
        if (!destroyed) {
            _rigidbody.velocity = Vector3.left * speed;
        }
    }

    private void OnCollisionEnter(Collision other) {
        if (other.transform.root.CompareTag("Rider") && !destroyed) {
            if (rider != null) {
                rider.ActivateRagdoll(other.gameObject);
            }
            Crash();
        }
    }

    void Crash() {
        Destroy(_rigidbody);
        GetComponent<Collider>().enabled = false;
        DestroyFence();
        bloke1.ActivateRagdoll();
        bloke2.ActivateRagdoll();
        // Set last because DestroyFence only acts while destroyed is still false; it also stops
        // Update from touching the removed rigidbody.
        destroyed = true;
    }

    void DestroyFence() {
        if (!destroyed) {
            foreach (Transform child in fence.GetComponentsInChildren<Transform>()) {
                // GetComponentsInChildren includes the fence itself, which stays in place; only
                // its descendants are detached.
                if (child.gameObject.Equals(fence) == false) {
                    child.transform.parent = null;
                    child.gameObject.AddComponent<Rigidbody>().isKinematic = false;
                }
            }
        }
    }

}
