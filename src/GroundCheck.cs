/*
 * Every frame casts a line from the sphere collider's world centre along -up for radius × length,
 * and Grounded is true if the line hits any collider. For example, radius 0.5 and length 2 give a
 * 1-unit line.
 */
using System;
using UnityEngine;

public class GroundCheck : MonoBehaviour {

    [System.NonSerialized]
    public bool Grounded;
    private SphereCollider _collider;
    public float length;

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<SphereCollider>();
    }

    // Update is called once per frame
    void Update() {

        Grounded = Physics.Linecast(transform.TransformPoint(_collider.center), transform.TransformPoint(_collider.center) - transform.up * _collider.radius * length);
        Debug.DrawLine(transform.TransformPoint(_collider.center), transform.TransformPoint(_collider.center) - transform.up * _collider.radius * length);
    }
}
