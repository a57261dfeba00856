/*
 * Crash sensor for the rider. Rider leaves this collider enabled, and a hit from anything outside
 * a Bike ragdolls the rider.
 */
using UnityEngine;

public class Crash : MonoBehaviour {
    public Rider rider;

    private void Start() {
        IgnoreRiderCollision();
        GetComponent<Collider>().enabled = true;
    }

    private void OnCollisionEnter(Collision other) {
        if (other.transform.GetComponentInParent<Bike>() == null) {
            
            rider.ActivateRagdoll(other.gameObject);
        }
    }
    
    void IgnoreRiderCollision() {
        // Every pair of rider colliders is set to ignore contact, each collider with itself
        // included.
        foreach (var c1 in rider.GetComponentsInChildren<Collider>()) {
            foreach (var c2 in rider.GetComponentsInChildren<Collider>()) {
                Physics.IgnoreCollision(c1,c2);
            }
        }
    }
}
