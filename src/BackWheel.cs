/*
 * Tracks whether the wheel touches anything outside a Bike hierarchy and spins the wheel on
 * request. Bike also reads rb directly to stop the wheel while braking.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BackWheel : MonoBehaviour {

    public Rigidbody rb;
    private HingeJoint _hingeJoint;
    public Rigidbody bikeRb;
    private bool grounded;
    private SphereCollider _collider;

    private void Start() {
        rb = GetComponent<Rigidbody>();
        _hingeJoint = GetComponent<HingeJoint>();
        _collider = GetComponent<SphereCollider>();
    }

    /// <summary>
    /// Contacts with bike parts are skipped, so the frame or the front wheel never counts as
    /// ground.
    /// </summary>
    void OnCollisionEnter(Collision other) {
        var otherBike = other.transform.root.GetComponent<Bike>();
        if(otherBike == null) {
            grounded = true;
        }
    }

    void Update() {

    }

    void OnCollisionExit(Collision other) {

        var otherBike = other.transform.root.GetComponent<Bike>();
        if (otherBike == null) {
            grounded = false;
        }
    }

    void OnCollisionStay(Collision other) {
        var otherBike = other.transform.root.GetComponent<Bike>();
        if (otherBike == null) {
            grounded = true;
        }
    }

    /// <summary>
    /// Overwrites the angular velocity about the world x axis on every call instead of adding
    /// torque, so the wheel turns at a set rate.
    /// </summary>
    public void AddTorque(float maxSpeed) {
        if (grounded) {
            rb.angularVelocity = Vector3.right * maxSpeed;
        } else {
            rb.angularVelocity = Vector3.right * maxSpeed;
        }
    }
}
