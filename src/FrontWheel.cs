/*
 * After a safety countdown, any contact between the front wheel and something outside a Bike
 * ragdolls the rider. Objects tagged DestroyBike do so from the start.
 */
using UnityEngine;

public class FrontWheel : MonoBehaviour {
    public int safetyPeriod = 5;
    private int _secondsUntilCrashable;
    public Rider rider;

    // Start is called before the first frame update
    void Start() {
        _secondsUntilCrashable = safetyPeriod;
        InvokeRepeating("MinusSecond",1,1);
    }

    private void OnCollisionEnter(Collision other) {

        // if time limit reached
        if (_secondsUntilCrashable <= 0 || other.gameObject.CompareTag("DestroyBike")) {
           
            if (other.transform.GetComponentInParent<Bike>() == null) {
                rider.ActivateRagdoll(other.gameObject);
            }
        }
        

    }

    private void OnCollisionStay(Collision other) {
        if (_secondsUntilCrashable <= 0) {
            if (other.transform.GetComponentInParent<Bike>() == null) {
                rider.ActivateRagdoll(other.gameObject);
            }
        }
    }
    
    void MinusSecond() {
        // Counts down once per second and stops at zero. safetyPeriod is overwritten with the
        // current count.
        safetyPeriod = _secondsUntilCrashable;
        _secondsUntilCrashable = System.Math.Max(_secondsUntilCrashable - 1, 0);
    }
}
