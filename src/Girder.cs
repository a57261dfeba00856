/*
 * Keeps two cable objects pinned to their anchor points every physics step. Once anything has
 * touched the girder, it rises speed/1000 units per step along its own up axis until it reaches
 * the height of top; for example, speed 10 gives 0.01. If it tilts past 60 degrees either way, the
 * cables are destroyed and all constraints are released, so it falls freely.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Girder : MonoBehaviour {

    public Transform cable1Connection;
    public Transform cable2Connection;
    public Transform cable1;
    public Transform cable2;
    public Transform top;
    public float speed;

    private Rigidbody _rigidbody;
    private bool _snapped;
    private bool start;

    void Start() {
        _rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate() {
        if (!_snapped) {
            cable1.position = cable1Connection.position;
            cable2.position = cable2Connection.position;
            float zRotation = transform.localEulerAngles.z;
            // Euler z comes back as 0 to 360. For example, 350 becomes -10, so the ±60 test
            // catches both tilt directions.
            zRotation = zRotation > 180 ? zRotation - 360 : zRotation;

            if (transform.position.y < top.position.y && start) {
                transform.Translate(new Vector3(0, speed / 1000, 0));
            }

            if (zRotation > 60 || zRotation < -60) {
                BreakCrane();
            }
        }
    }

    private void OnCollisionEnter(Collision other) {
        start = true;
    }

    void BreakCrane() {
        _snapped = true;
        Destroy(cable1.gameObject);
        Destroy(cable2.gameObject);
        _rigidbody.constraints = RigidbodyConstraints.None;
    }
}
