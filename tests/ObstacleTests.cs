/*
 * xUnit checks of the obstacles in level 1, each opening the scene fresh and playing trigger and
 * collision commands that name the obstacle and the object involved. They cover finishing and
 * scene order, pieces that fall or open, the fence that breaks into ragdolls, the girder lift, the
 * portal, the spike wall's easing, the water effects, the ground check, the gate and the fence
 * bloke's hand IK.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using Xunit;

public class ObstacleTests : Game {
    [Fact]
    public void FinishLoadsTheNextSceneAndWrapsUnlessCrashed() {
        Open(1);
        Run("enter Finish Frame");
        // Finishing level 1 loads Level2, and finishing that one wraps round to MainMenu.
        Assert.Equal("Level2", Scene);
        Run("enter Finish Frame");
        Assert.Equal("MainMenu", Scene);
        Open(1);
        // After F, which crashes the rider, the finish trigger loads nothing and the scene stays
        // Level1.
        Run("F", "enter Finish Frame", "1");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void LogFallsOnceTheBikeEntersItsArea() {
        Open(1);
        Run("1");
        Assert.True(Get<Rigidbody>("Log").isKinematic);
        Run("enter LogArea Frame");
        Assert.False(Get<Rigidbody>("Log").isKinematic);
    }

    [Fact]
    public void TrapDoorOpensOnlyAfterItsAreaWasEntered() {
        Open(1);
        // Entering the door before its area only prints HIT; both doors stay kinematic and
        // FalsePlane stays.
        Assert.Contains("HIT", Output(() => Run("enter TrapDoor Frame")));
        Assert.True(Get<Rigidbody>("Door1").isKinematic);
        Assert.NotNull(Find("FalsePlane"));
        Run("enter TrapArea Frame", "enter TrapDoor Frame");
        Assert.False(Get<Rigidbody>("Door1").isKinematic);
        Assert.False(Get<Rigidbody>("Door2").isKinematic);
        // The check is against Engine.objects, which Destroy removes the object from.
        Assert.DoesNotContain(Find("FalsePlane"), Engine.objects);
    }

    [Fact]
    public void FenceBreaksOnlyWhenTheBikeHitsIt() {
        Open(1);
        Run("1");
        // The fence starts moving at (-2, 0, 0), and the bloke's ragdoll bodies start kinematic
        // with their colliders off.
        Near(new Vector3(-2, 0, 0), Get<Rigidbody>("Fence").velocity);
        var body = Find("Bloke1").GetComponentInChildren<Rigidbody>();
        Assert.True(body.isKinematic);
        Assert.False(body.GetComponent<Collider>().enabled);
        // A hit from the Log leaves the fence whole; only the Frame breaks it.
        Run("hit Fence Log");
        Assert.NotNull(Get<Rigidbody>("Fence"));

        Run("hit Fence Frame");
        Assert.True(Get<Rider>("Rider").crashed);
        // Breaking removes the fence's Rigidbody but keeps its collider, disabled; Panels stays
        // under the fence while each panel and bloke is unparented and turns dynamic, and the
        // blokes' animators switch off.
        Assert.Null(Get<Rigidbody>("Fence"));
        Assert.False(Get<Collider>("Fence").enabled);
        Assert.Equal("Fence", Find("Panels").transform.parent.name);
        foreach (var panel in new[] { "Panel1", "Panel2" }) {
            Assert.Null(Find(panel).transform.parent);
            Assert.False(Get<Rigidbody>(panel).isKinematic);
        }
        foreach (var bloke in new[] { "Bloke1", "Bloke2" }) {
            Assert.Null(Find(bloke).transform.parent);
            Assert.False(Get<Animator>(bloke).enabled);
            body = Find(bloke).GetComponentInChildren<Rigidbody>();
            Assert.False(body.isKinematic);
            Assert.True(body.GetComponent<Collider>().enabled);
        }
    }

    [Fact]
    public void GirderRisesToTopOnceTouchedAndSnapsWhenTilted() {
        Open(1);
        var girder = Find("Girder").transform;
        Run("2");
        // Untouched, the girder sits at height 2 and each cable stays on its connection point.
        Assert.Equal(2, girder.position.y, 3);
        Near(Find("Cable1Connection").transform.position, Find("Cable1").transform.position);
        Near(Find("Cable2Connection").transform.position, Find("Cable2").transform.position);
        Run("hit Girder Frame", "10");
        // Ten frames after the hit it has risen from 2 to 2.1; moved to 6.5 it rises no further,
        // so 6.5 is the top.
        Assert.Equal(2.1f, girder.position.y, 3);
        Run("move Girder -3 6.5 100", "3");
        Assert.Equal(6.5f, girder.position.y, 3);

        // A tilt of 70 either way snaps both cables, frees every constraint and stops the rise, so
        // the height holds over three more frames; a tilt of -10 keeps the cables and the girder
        // goes on rising.
        foreach (var (tilt, snaps) in new[] { ("70", true), ("-70", true), ("-10", false) }) {
            Open(1);
            Run("hit Girder Frame", $"turn Girder 0 0 {tilt}", "3");
            Assert.Equal(snaps, Find("Cable1") == null && Find("Cable2") == null);
            Assert.Equal(snaps, Get<Rigidbody>("Girder").constraints == RigidbodyConstraints.None);
            var height = Find("Girder").transform.position.y;
            Run("3");
            Assert.Equal(snaps, height == Find("Girder").transform.position.y);
        }
    }

    [Fact]
    public void PortalMovesTheFrameToItsExitAndStopsTheBike() {
        Open(1);
        Get<Rigidbody>("Frame").velocity = new Vector3(0, 0, 5);
        Get<Rigidbody>("BackWheel").angularVelocity = new Vector3(20, 0, 0);
        // Entering with the back wheel moves the frame to PortalExit and zeroes linear and angular
        // velocity on every body under Bike.
        Run("enter Portal BackWheel");
        Near(Find("PortalExit").transform.position, Find("Frame").transform.position);
        foreach (var body in Find("Bike").GetComponentsInChildren<Rigidbody>()) {
            Assert.Equal((Vector3.zero, Vector3.zero), (body.velocity, body.angularVelocity));
        }
    }

    [Fact]
    public void SpikeWallMovesDeltaTimeOfTheRemainingWayEachFrame() {
        Open(1);
        Run("100");
        // Starting 10 short of z 175, the wall closes 2 percent of the remaining gap each frame, a
        // delta time of 0.02, so after 100 frames the gap is 10 * 0.98^100, about 1.33.
        Near(new Vector3(0, 1, 175 - 10 * System.MathF.Pow(0.98f, 100)), Find("SpikeWall").transform.position);
    }

    [Fact]
    public void WaterBubblesAndTintsOnlyForTheCamera() {
        Open(1);
        Get<Volume>("Volume").profile.TryGet(typeof(ColorAdjustments), out ColorAdjustments tint);
        var filter = tint.colorFilter;
        Run("enter Water Frame");
        // Only the camera's entry counts: the frame entering adds no bubbles and leaves the tint
        // off.
        Assert.Null(Find("Bubbles(Clone)"));
        Assert.False(tint.active);

        Run("enter Water Camera");
        var bubbles = Find("Bubbles(Clone)");
        Assert.Same(Find("Head").transform, bubbles.transform.parent);
        Near(Find("Head").transform.position, bubbles.transform.position);
        Assert.True(tint.active);
        // The camera's entry parents a Bubbles clone to Head at Head's position, turns the tint on
        // and overrides its colour filter with the water's colour; leaving removes the clone and
        // turns the tint off again.
        Assert.Equal((Get<Water>("Water").waterColour, true), (filter.value, filter.overrideState));
        Run("exit Water Camera");
        Assert.Null(Find("Bubbles(Clone)"));
        Assert.False(tint.active);
    }

    [Fact]
    public void GroundedOnlyWithinReachOfTheRearWheel() {
        Open(1);
        Run("1");
        Assert.True(Get<GroundCheck>("BackWheel").Grounded);
        // Raising the back wheel to y 3 takes the ground out of reach, so Grounded turns false.
        Run("move BackWheel 0 3 -0.6", "1");
        Assert.False(Get<GroundCheck>("BackWheel").Grounded);
    }

    [Fact]
    public void GateStopsTheFrontWheelCollidingWithWall() {
        // Touching the gate first makes the front wheel ignore the wall, so the later wall hit is
        // no crash, though in RidingTests the same hit after 260 frames does crash.
        Assert.False(Crashed("hit FrontWheel Gate", "part FrontWheel Gate", "260", "hit FrontWheel Wall"));
        Assert.True(Physics.GetIgnoreCollision(Get<Collider>("FrontWheel"), Get<Collider>("Wall")));
    }

    [Fact]
    public void Bloke1HandsFollowThePanels() {
        Open(1);
        var animator = Get<Animator>("Bloke1");
        Run("1");
        // Each hand's IK goal sits on its panel at full weight and follows the panel when it
        // moves.
        Near(Find("Panel1").transform.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Near(Find("Panel2").transform.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Run("move Panel1 0 5 0", "1");
        Near(new Vector3(0, 5, 0), animator.GetIKPosition(AvatarIKGoal.LeftHand));
    }
}
