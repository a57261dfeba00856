/*
 * Holds the control flags that Rider sets from keyboard or gamepad and turns them into physics on
 * each fixed step. Leaning pushes the front wheel and the frame in opposite directions along
 * frontForcePoint.up. Braking zeroes the rear wheel's spin. Pedaling turns the cranks and pedals
 * for show while BackWheel spins the rear wheel. Lean strengths come from the PlayerPrefs keys
 * that the settings menu writes. RemoveConstraints, Crash and DestroyBike loosen or break the bike
 * and clear its controls after a crash.
 */
using UnityEngine;

public class Bike : MonoBehaviour {

    [Header("Movement")] 
    public float torque;
    public float maxAngularVelocity;
    public float keyboardLeanForce = 100;
    public float controllerLeanForce = 100;
    public float controllerLeanForceMultiplier;
    [Header("Bike Components")]
    public GameObject cranks;
    public GameObject rPedal;
    public GameObject lPedal;
    public BackWheel backWheel;
    public Rigidbody frontWheel;
    public Rigidbody bikeRigidbody;
    public Transform frontForcePoint;
    [Header("Cosmetic")] 
    public float pedalingSpeed = 5;
    [System.NonSerialized] public bool usingKeyboard = true;
    [System.NonSerialized]
    public bool pedaling;
    private bool _braking;
    /// <summary>
    /// Inspector torque, kept so gamepad throttle scales from it instead of compounding: torque 20
    /// with axis 0.5 gives 10.
    /// </summary>
    private float initialTorque;
    private float initialControllerLeanForce;

    [System.NonSerialized] public bool leanForward;
    [System.NonSerialized] public bool leanBackwards;
    // Start is called before the first frame update
    void Start() {

        initialTorque = torque;

        // Overwrites the inspector lean values with the saved settings, defaulting to 60 when the
        // menu has never stored one.
        keyboardLeanForce = PlayerPrefs.GetFloat("KeyboardTurnForce", 60);
        initialControllerLeanForce = PlayerPrefs.GetFloat("ControllerTurnForce", 60);

        // Raises the frame's spin cap so it can rotate as fast as maxAngularVelocity allows.
        bikeRigidbody.maxAngularVelocity = maxAngularVelocity;
    }

    public void Pedal() {
        pedaling = true;
    }

    public void ControllerPedal(float axis) {

        usingKeyboard = false;

        if (axis > 0) {
            pedaling = true;
            torque = initialTorque * axis;
        }
        else {
            pedaling = false;
        }
    }
    

    public void RemoveConstraints() {
        foreach (var rb in GetComponentsInChildren<Rigidbody>()) {
            rb.constraints = RigidbodyConstraints.None;
            var joint = rb.GetComponent<HingeJoint>();
            if (joint != null) {
                joint.useLimits = false;
            }
        }
    }

    public void ControllerLean(float axis) {
        usingKeyboard = false;
        // Lean strength scales with stick tilt: saved 60, axis -0.5 and multiplier 2 give 60. The
        // sign only picks the direction below.
        controllerLeanForce = initialControllerLeanForce * System.Math.Abs(axis) * controllerLeanForceMultiplier;
        if(axis > 0) {
            leanForward = true;
            leanBackwards = false;
        } else if(axis < 0) {
            leanBackwards = true;
            leanForward = false;
        } else {
            leanBackwards = false;
            leanForward = false;
        }
    }

    public void StopPedaling() {
        pedaling = false;
    }

    private void FixedUpdate() {
        // A backward lean wins if both flags are set.
        if (leanBackwards) {
            LeanBack();
        } else if (leanForward) {
            LeanForward();
        }

        // Braking takes priority over pedaling; while it is held, the rear wheel's spin is cleared
        // on every step.
        if (_braking) {
            backWheel.rb.angularVelocity = Vector3.zero;
        } else if (pedaling) {
            cranks.transform.Rotate(new Vector3(0.1f * pedalingSpeed, 0 , 0));
            rPedal.transform.Rotate(new Vector3(-0.1f*pedalingSpeed, 0, 0));
            lPedal.transform.Rotate(new Vector3(-0.1f*pedalingSpeed, 0, 0));
            backWheel.AddTorque(torque);
        } 
    }

    private float DetermineForceToUseFromControls() {
        float force;
        if(usingKeyboard) {
            force = keyboardLeanForce;
        } else {
            force = controllerLeanForce;
        }
        return force;
    }

    void LeanBack(){
        // The two forces are equal and opposite, so the bike gets no net push, only a turning
        // effect between wheel and frame.
        Vector3 forceToAdd = frontForcePoint.up.normalized * DetermineForceToUseFromControls();
        frontWheel.AddForce(forceToAdd);
        bikeRigidbody.AddForce(-forceToAdd);
    }

    void LeanForward(){
        
        Vector3 forceToAdd = -frontForcePoint.up.normalized * DetermineForceToUseFromControls();
        frontWheel.AddForce(forceToAdd);
        bikeRigidbody.AddForce(-forceToAdd);

    }

    public void DestroyBike() {
        // Every joint except CharacterJoints is removed, so hinged parts such as the wheels come
        // loose while character-jointed parts stay connected.
        foreach (var j in GetComponentsInChildren<Joint>()) {
            if (j.GetType() != typeof(CharacterJoint)) {
                Destroy(j);
            }
        }

        bikeRigidbody.constraints = RigidbodyConstraints.None;
        DisableControls();

    }

    public void Crash() {
        bikeRigidbody.constraints = RigidbodyConstraints.None;
        DisableControls();
    }

    public void DisableControls() {
        pedaling = false;
        leanBackwards = false;
        leanForward = false;
    }

    public void PressBrake() {
        _braking = true;
    }

    public void ReleaseBrake() {
        _braking = false;
    }
}
