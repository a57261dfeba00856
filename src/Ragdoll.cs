/*
 * Bystander body that starts animated, with every child rigidbody kinematic and every collider
 * off. ActivateRagdoll detaches it, stops the animator, makes the bodies dynamic and turns
 * colliders on, so it falls under physics.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Ragdoll : MonoBehaviour {
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        SetRigidbodyState(true);
        SetColliderState(false);
    }

    public void ActivateRagdoll() {
        transform.parent = null;
        _animator.enabled = false;
        SetRigidbodyState(false);
        SetColliderState(true);
    }
    
    void SetRigidbodyState(bool state) {
        foreach (var rb in GetComponentsInChildren<Rigidbody>()) {
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            rb.isKinematic = state;
        }
    }

    void SetColliderState(bool state) {
        foreach (var c in GetComponentsInChildren<Collider>()) {
            c.enabled = state;
        }
    }
}
