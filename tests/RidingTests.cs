/*
 * xUnit checks of riding in level 1: pedalling, braking and leaning from keys and gamepad axes,
 * the rider's animation and IK, what counts as a crash, the ragdoll that follows, restarting and
 * leaving, and the camera. Spin reads the back wheel's angular velocity, the measure of pedalling
 * used throughout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RidingTests : Game {
    static Vector3 Spin => Get<Rigidbody>("BackWheel").angularVelocity;

    [Fact]
    public void KeyboardPedalsBrakesAndLeans() {
        Open(1);
        var pedal = Find("LeftPedal").transform.position;
        // After "D 3" the back wheel spins at 20 about x, and the cranks and pedals have turned.
        Run("D 3");
        Near(new Vector3(20, 0, 0), Spin);
        Assert.NotEqual(0, Find("Cranks").transform.localEulerAngles.x);
        Assert.NotEqual(pedal, Find("LeftPedal").transform.position);
        // A and D together brake: two such steps bring the spin to zero, and with no key held
        // pedaling ends.
        Run("A D", "A D");
        Near(Vector3.zero, Spin);
        Run("1", "1");
        Assert.False(Get<Bike>("Bike").pedaling);

        Rigidbody front = Get<Rigidbody>("FrontWheel"), frame = Get<Rigidbody>("Frame");
        // Two RightArrow frames push the front wheel down and the frame up at 1.2 each; with both
        // arrows held nothing changes, and two frames with neither bring the front wheel to rest.
        Run("RightArrow", "RightArrow");
        Near(new Vector3(0, -1.2f, 0), front.velocity);
        Near(new Vector3(0, 1.2f, 0), frame.velocity);
        Run("LeftArrow RightArrow", "LeftArrow RightArrow");
        Near(new Vector3(0, -1.2f, 0), front.velocity);
        Run("1", "1");
        Near(Vector3.zero, front.velocity);
    }

    [Fact]
    public void GamepadPedalsLeansAndBrakesByAxis() {
        Open(1);
        Run("axis Accelerate 0.5", "2");
        // Accelerate at 0.5 gives half the keyboard spin, 10 against 20, so the spin scales with
        // the axis.
        Near(new Vector3(10, 0, 0), Spin);
        Run("axis Accelerate 0", "1");
        Assert.False(Get<Bike>("Bike").pedaling);

        var front = Get<Rigidbody>("FrontWheel");
        Run("axis Lean 0.5", "2");
        Near(new Vector3(0, -1.2f, 0), front.velocity);
        Run("axis Lean -0.25", "2");
        // Lean -0.25 for two more frames moves the front wheel from -1.2 to -1.8 in y.
        Near(new Vector3(0, -1.8f, 0), front.velocity);

        // Brake 0.8 with full accelerate stops the wheel, while brake 0.2 lets it reach 20.
        Run("axis Lean 0", "axis Accelerate 1", "axis Brake 0.8", "2");
        Near(Vector3.zero, Spin);
        Run("axis Brake 0.2", "2");
        Near(new Vector3(20, 0, 0), Spin);
        var before = front.velocity;
        Run("axis Accelerate 0", "RightArrow", "RightArrow");
        // Arrow lean adds to the velocity left by the axis steps: two RightArrow frames add -1.2
        // in y to it.
        Near(before + new Vector3(0, -1.2f, 0), front.velocity);
    }

    [Fact]
    public void AnimatorPedalsAndPinsHandsAndFeet() {
        Open(1);
        var animator = Get<Animator>("Rider");
        Run("D 5");
        // While pedalling, the pedaling bool is set and the IK goals sit on the handlebars and
        // pedals; the right foot's goal moves between the two D runs, tracking its pedal.
        Assert.True(animator.GetBool(Animator.StringToHash("pedaling")));
        Near(Find("RightHandleBar").transform.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Near(Find("LeftHandleBar").transform.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Near(Find("LeftPedal").transform.position, animator.GetIKPosition(AvatarIKGoal.LeftFoot));
        var foot = animator.GetIKPosition(AvatarIKGoal.RightFoot);
        Run("D 5");
        Assert.NotEqual(foot, animator.GetIKPosition(AvatarIKGoal.RightFoot));
        Near(Find("RightPedal").transform.position, animator.GetIKPosition(AvatarIKGoal.RightFoot));
        Run("1");
        Assert.False(animator.GetBool(Animator.StringToHash("pedaling")));
    }

    [Fact]
    public void CrashesOnlyFromOutsideTheBike() {
        Assert.True(Crashed("hit Head Wall"));
        // A hit from the bike's own Frame or from a Bush is no crash.
        Assert.False(Crashed("hit Head Frame"));
        Assert.False(Crashed("hit Head Bush"));
        // The front wheel touching the wall at the very start is no crash, though the same touch
        // after 260 frames is.
        Assert.False(Crashed("hit FrontWheel Wall", "part FrontWheel Wall", "260", "hit FrontWheel Frame", "1"));
        Assert.True(Crashed("260", "hit FrontWheel Wall"));
        Assert.True(Crashed("hit FrontWheel Rock"));
        Assert.True(Crashed("hit Rider Wall"));
        Assert.True(Crashed("F"));
    }

    [Fact]
    public void CrashTurnsTheRiderIntoARagdollOnce() {
        Open(1);
        Run("1");
        Collider hips = Get<Collider>("Hips"), head = Get<Collider>("Head");
        // Before a crash the ragdoll is dormant: hips and head ignore each other and the hips
        // collider is off.
        Assert.True(Physics.GetIgnoreCollision(hips, head));
        Assert.False(hips.enabled);
        Get<Rigidbody>("Frame").velocity = new Vector3(0, 0, 3);
        Run("D", "hit Head Rock");

        var rider = Get<Rider>("Rider");
        Assert.True(rider.crashed);
        Assert.False(Get<Animator>("Rider").enabled);
        Assert.False(rider.hips.isKinematic);
        Assert.True(hips.enabled);
        Assert.Null(rider.transform.parent);
        Assert.Null(rider.hips.transform.parent);
        // With the frame at 3 in z, the hips leave at 6 in z once the crash hands the rider over
        // to the ragdoll.
        Near(new Vector3(0, 0, 6), rider.hips.velocity);
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Frame").constraints);
        Assert.Empty(Find("Bike").GetComponentsInChildren<HingeJoint>());
        Assert.Same(rider.hips.transform, Get<CameraFollow>("Camera").player);
        Run("D", "D");
        Assert.False(Get<Bike>("Bike").pedaling);
        // The crash slows time to a quarter and shortens the physics step to 0.005.
        Assert.Equal((0.25f, 0.005f), (Time.timeScale, Time.fixedDeltaTime));

        Run("hit Head Wall");
        // A second hit after the crash changes nothing: the hips keep 6 in z.
        Near(new Vector3(0, 0, 6), rider.hips.velocity);
    }

    [Fact]
    public void CrashWithoutDestroyBikeReleasesHingeLimits() {
        Open(1);
        Run("F");
        // F crashes without destroying the bike: both hinges stay but lose their limits.
        Assert.All(Find("Bike").GetComponentsInChildren<HingeJoint>(), hinge => Assert.False(hinge.useLimits));
        Assert.Equal(2, Find("Bike").GetComponentsInChildren<HingeJoint>().Length);
    }

    [Fact]
    public void RestartReloadsTheLevelAndEscapeLeavesForTheMenu() {
        Open(1);
        var bike = Find("Bike");
        // R reloads the level, giving a new Bike with a still back wheel, and Joystick1Button2
        // does the same here.
        Run("D 3", "R");
        Assert.NotSame(bike, Find("Bike"));
        Assert.Equal(Vector3.zero, Get<Rigidbody>("BackWheel").angularVelocity);
        bike = Find("Bike");
        Run("Joystick1Button2");
        Assert.NotSame(bike, Find("Bike"));

        // Escape after a crash leaves for MainMenu, where time scale is back at 1, and
        // Joystick1Button7 leaves as well.
        Run("F", "2", "Escape");
        Assert.Equal("MainMenu", Scene);
        Run("1");
        Assert.Equal(1, Time.timeScale);
        Engine.Load(1);
        Run("Joystick1Button7");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void CameraFollowsTheFrameThenTheHipsAfterACrash() {
        Open(1);
        Run("move Frame 0 1 5", "1");
        var camera = Find("Camera").transform;
        // The camera sits 10 along x and 1 above the frame, at (10, 2, 5) for a frame at (0, 1,
        // 5), facing it.
        Near(new Vector3(10, 2, 5), camera.position);
        var look = (Find("Frame").transform.position - camera.position).normalized;
        Assert.True(Vector3.Dot(camera.rotation * new Vector3(0, 0, 1), look) > 0);

        Run("F", "10");
        // Ten frames after F the camera's x has moved only part way, to between 5.01 and 9.9,
        // while z holds at 5.
        Assert.InRange(camera.position.x, 5.01f, 9.9f);
        Assert.Equal(5, camera.position.z, 3);
    }
}
