/*
 * Keeps the log kinematic until Trigger is called, then hands it to physics so gravity and
 * collisions move it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class LogTrigger : Triggerable {
    
    private Rigidbody _rigidbody;

    private void Start() {
        _rigidbody = GetComponent<Rigidbody>();
        _rigidbody.isKinematic = true;
    }

    public override void Trigger(Collider other) {
        _rigidbody.isKinematic = false;
    }
}
