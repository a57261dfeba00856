/*
 * When a collider with a Bike under its root enters, moves the bike frame to destination and clears
 * the velocity and spin of every bike rigidbody.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour {
    public Transform destination;

    private void OnTriggerEnter(Collider other) {
        var bike = other.transform.root.GetComponentInChildren<Bike>();
        if (bike == null) {
            return;
        }
        bike.bikeRigidbody.transform.position = destination.position;
        var otherRigidbodies = bike.GetComponentsInChildren<Rigidbody>();
        foreach (var rb in otherRigidbodies) {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }
}
