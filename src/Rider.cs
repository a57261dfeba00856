/*
 * Reads keyboard and gamepad each frame and forwards the input to Bike. It drives the pedaling
 * animation and pins hands and feet to the handlebars and pedals through IK. Until a crash, its
 * rigidbodies are kinematic and its colliders off, except for parts carrying Crash.
 * ActivateRagdoll flips that state once, loosens or breaks the bike, flings the hips and puts the
 * camera into crash mode. Update also handles restart, return to the menu and slow motion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rider : MonoBehaviour {
    public Bike bike;
    private Animator animator;
    private static readonly int Pedaling = Animator.StringToHash("pedaling");
    public GameObject leftHandleBar;
    public GameObject rightHandleBar;
    public GameObject leftPedal;
    public GameObject rightPedal;
    public bool useSlowMotion;
    public float crashForce;
    public float deathTimeScale;
    /// <summary>
    /// Becomes false on any analog input and true again on keyboard presses; while it is false,
    /// gamepad values overwrite the bike's flags every frame.
    /// </summary>
    private bool usingKeyboard = true;
    public Rigidbody hips;
    [System.NonSerialized]
    public bool crashed;
    
    void Start() {
        SetColliderState(false);
        SetRigidbodyState(true);
        Time.fixedDeltaTime = 0.02f;
    }

    public void ActivateRagdoll(GameObject other) {
        // Runs once per life; colliders tagged ExemptFromCollision never trigger it.
        if (!crashed && !other.CompareTag("ExemptFromCollision")) {
            // The animator is turned off before the bodies become dynamic, so it stops posing the
            // bones.
            animator.enabled = false;
            SetRigidbodyState(false);
            transform.parent = null;
            SetColliderState(true);
            crashed = true;

            // Objects tagged DestroyBike also break the bike's joints; otherwise only its
            // constraints and hinge limits are released.
            var bikeShouldBeDestroyed = other.gameObject.CompareTag("DestroyBike");
            bike.RemoveConstraints();
            if (bikeShouldBeDestroyed) {
                bike.DestroyBike();
            }

            var velocity = bike.bikeRigidbody.velocity;
            hips.transform.parent = null;
            // The impulse equals bike velocity times crashForce. For example, 10 m/s forward with
            // crashForce 2 gives 20 in the same direction.
            hips.AddForce(velocity * crashForce, ForceMode.Impulse);
            // Requires a CameraFollow on the main camera.
            Camera.main.GetComponent<CameraFollow>().Crash();

        }
    }

    private void OnCollisionEnter(Collision other) {
        var otherBike = other.transform.GetComponentInParent<Bike>();
        if (otherBike == null) {
            ActivateRagdoll(other.gameObject);
            
        }
        
    }

    private void Awake() {
        animator = GetComponent<Animator>();

    }

    private void Update() {
        Movement();
        if (Input.GetKey(KeyCode.R) || Input.GetKey(KeyCode.Joystick1Button2)) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        // Uses the previous frame's time scale. One frame after a crash with deathTimeScale 0.25,
        // the fixed step becomes 0.005 s, so physics keeps the same number of steps per real
        // second.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        if (crashed && useSlowMotion) {
            Time.timeScale = deathTimeScale;
        } else {
            Time.timeScale = 1;
        }
    }

    void Movement() {
        if (Input.GetKey(KeyCode.F) || Input.GetKey(KeyCode.Joystick1Button1)) {
            ActivateRagdoll(gameObject);
        }
        if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Joystick1Button7)) {
            SceneManager.LoadScene("MainMenu");
        }
        
        // After a crash, the bike's flags are cleared every frame and no input is read.
        if (crashed) {
            bike.DisableControls();
            return;
        }
        
        KeyboardControls();
        ControllerControls();
        animator.SetBool(Pedaling, bike.pedaling);
    }

    void ControllerControls() {
        if (System.Math.Abs(Input.GetAxis("Accelerate")) > 0 || System.Math.Abs(Input.GetAxis("Lean")) > 0) {
            usingKeyboard = false;
        }
        bike.usingKeyboard = usingKeyboard;
        if (!usingKeyboard) {
            bike.ControllerPedal(Input.GetAxis("Accelerate"));
            bike.ControllerLean(Input.GetAxis("Lean"));

            // A brake value of exactly 0.5 matches neither test and keeps the current brake state.
            if (Input.GetAxisRaw("Brake") > 0.5) {
                bike.PressBrake();
            }

            if (Input.GetAxisRaw("Brake") < 0.5) {
                bike.ReleaseBrake();
            }

        }
    }

    void KeyboardControls() {
        // Keys act on press and release edges. A press sets keyboard mode, so ControllerControls,
        // which runs next, stops overwriting the bike.
        if (Input.GetKeyDown(KeyCode.A)) {
            usingKeyboard = true;
            bike.PressBrake();
        }

        if (Input.GetKeyUp(KeyCode.A)) {
            usingKeyboard = true;
            bike.ReleaseBrake();
        }
        if (Input.GetKeyDown(KeyCode.D)) {
            usingKeyboard = true;
            bike.Pedal();
        }

        if (Input.GetKeyUp(KeyCode.D)) {
            bike.StopPedaling();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            usingKeyboard = true;
            bike.leanForward = true;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            bike.leanForward = false;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            usingKeyboard = true;
            bike.leanBackwards = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
            bike.leanBackwards = false;
        }
    }

    void SetRigidbodyState(bool state) {
        foreach (var rb in GetComponentsInChildren<Rigidbody>()) {
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            // Parts with Crash keep their body state, so the crash sensor works while the rider is
            // animated.
            if (rb.GetComponent<Crash>() == null){
                rb.isKinematic = state;
            }
        }
    }
    
    void SetColliderState(bool state) {
        foreach (var c in GetComponentsInChildren<Collider>()) {
            if (c.GetComponent<Crash>() == null){
                c.enabled = state;
            }
        }
    }

    /// <summary>
    /// Called by the animator's IK pass. The targets are the handlebar and pedal objects, so hands
    /// and feet follow the bike and its turning pedals.
    /// </summary>
    void OnAnimatorIK(int layerIndex) {
        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
        
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f);
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
        
        animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandleBar.transform.position);
        animator.SetIKPosition(AvatarIKGoal.RightFoot, rightPedal.transform.position);
        animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandleBar.transform.position);
        animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftPedal.transform.position);
    }
}
