/*
 * When a collider with a Bike under its root enters, moves the bike frame to destination and clears
 * the velocity and spin of every bike rigidbody.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour {
    public Transform destination;

    private void OnTriggerEnter(Collider other) {
        var rb = other.transform.root.GetComponentInChildren<Bike>();
        if (rb == null) {
            return;
        }
        rb.bikeRigidbody.transform.position = destination.position;
        var otherRigidbodies = rb.GetComponentsInChildren<Rigidbody>();
        foreach (var c in otherRigidbodies) {
            c.velocity = Vector3.zero;
            c.angularVelocity = Vector3.zero;
        }
    }
}
