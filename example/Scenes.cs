// The build's scenes, made in code from the project's components and wired as the inspector would
// wire them. Inspector numbers are plain values chosen here.
using System;
using System.Collections.Generic;
using Menu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>
    /// Insertion order gives the build indexes. MainMenu is 0, which Program loads first, and
    /// Level1 and Level2 are 1 and 2. The two levels share one builder, so they build the same
    /// course. Clearing first keeps a second call from adding duplicates.
    /// </summary>
    public static void Register() {
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", MainMenu));
        Engine.scenes.Add(("Level1", Level));
        Engine.scenes.Add(("Level2", Level));
    }

    /// <summary>
    /// Coordinates are local to the parent. With Bike at the origin, Frame at local y 1 and Cranks
    /// at local y -0.3 under it, the cranks sit at world y 0.7.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static void MainMenu() {
        var menu = Make("Menu");
        var main = menu.AddComponent<Main>();
        var navigation = menu.AddComponent<PanelNavigation>();
        var controls = menu.AddComponent<Controls>();
        var levels = menu.AddComponent<Levels>();
        Make("EventSystem").AddComponent<EventSystem>();
        // Only MainPanel starts active. A hidden panel leaves its buttons inactive in the
        // hierarchy, so Program's click refuses them until the panel is shown.
        var mainPanel = Panel("MainPanel", menu, true);
        var levelsPanel = Panel("LevelsPanel", menu, false);
        var settingsPanel = Panel("SettingsPanel", menu, false);
        navigation.panels = new[] { mainPanel, levelsPanel, settingsPanel };

        // Play is this panel's default selection; Button returns the Button itself, so Default can
        // take it as a Selectable.
        Default(mainPanel, Button("Play", mainPanel, () => navigation.SelectPanel(levelsPanel)));
        Button("Ride", mainPanel, () => main.LoadScene("Level1"));
        Button("Settings", mainPanel, () => navigation.SelectPanel(settingsPanel));
        Button("Quit", mainPanel, main.Quit);

        // Level1's card has 3 attempts and a best time of 42.5; Level2's starts at zero for both.
        levels.levels = new List<LevelSelector> {
            Card("Level1Card", levelsPanel, "Level1", "Quarry", 3, 42.5f),
            Card("Level2Card", levelsPanel, "Level2", "Docks", 0, 0)
        };
        // Level2Card starts inactive, and so do its children. Find still reaches it by name, but
        // click refuses it.
        levels.levels[1].gameObject.SetActive(false);
        Default(levelsPanel, Button("Start", levelsPanel, levels.LoadLevel));
        Button("Previous", levelsPanel, levels.Previous);
        Button("Next", levelsPanel, levels.Next);
        // Only the two Back buttons carry a Back component; the buttons on MainPanel get none.
        Button("Back", levelsPanel, () => navigation.SelectPanel(mainPanel)).gameObject.AddComponent<Back>();

        controls.keyboardTurnForce = Selectable<Slider>("KeyboardTurnForce", settingsPanel);
        controls.controllerTurnForce = Selectable<Slider>("ControllerTurnForce", settingsPanel);
        foreach (var slider in new[] { controls.keyboardTurnForce, controls.controllerTurnForce }) {
            // Each foreach iteration has its own slider variable, so each listener passes the
            // slider it was added to.
            slider.onValueChanged.AddListener(() => controls.Set(slider));
        }
        Default(settingsPanel, controls.keyboardTurnForce);
        Button("Back", settingsPanel, () => navigation.SelectPanel(mainPanel)).gameObject.AddComponent<Back>();
    }

    static GameObject Panel(string name, GameObject menu, bool active) {
        var panel = Make(name, menu);
        panel.SetActive(active);
        return panel;
    }

    static void Default(GameObject panel, Selectable selectable) => panel.AddComponent<DefaultSelected>().defaultSelected = selectable;

    static T Selectable<T>(string name, GameObject panel) where T : Selectable {
        var selectable = Make(name, panel).AddComponent<T>();
        selectable.gameObject.AddComponent<MenuNavigation>();
        return selectable;
    }

    static Button Button(string name, GameObject panel, Action onClick) {
        var button = Selectable<Button>(name, panel);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Every card builds children named Title, Attempts, BestTime and Picture, so those names
    /// repeat. With Level2Card inactive, finding "Title" returns Level1Card's. The sprite is made
    /// in code and named after the level, e.g. Level1Picture.
    /// </summary>
    static LevelSelector Card(string name, GameObject panel, string levelName, string title, int attempts, float bestTime) {
        var card = Make(name, panel).AddComponent<LevelSelector>();
        card.levelName = levelName;
        card.title = title;
        card.attempts = attempts;
        card.bestTime = bestTime;
        card.levelPicture = new Sprite { name = levelName + "Picture" };
        card.titleUI = Make("Title", card.gameObject).AddComponent<Text>();
        card.attemptsUI = Make("Attempts", card.gameObject).AddComponent<Text>();
        card.bestTimeUI = Make("BestTime", card.gameObject).AddComponent<Text>();
        card.levelPictureUI = Make("Picture", card.gameObject).AddComponent<Image>();
        return card;
    }

    /// <summary>
    /// The course runs along +z. The rock is at 20 and the bush at 25. The log area is at 35, the
    /// trap area at 55, the fence at 80 and the girder at 100. The portal at 120 leads to 150, past
    /// the water at 130 and the gate at 140. The spike wall runs from 165 to 175, and the finish is
    /// at 190.
    /// </summary>
    static void Level() {
        var bikeObject = Make("Bike");
        bikeObject.tag = "Rider";
        var bike = bikeObject.AddComponent<Bike>();
        bike.torque = 20;
        bike.maxAngularVelocity = 50;
        bike.controllerLeanForceMultiplier = 2;
        var frame = Make("Frame", bikeObject, 0, 1, 0);
        bike.bikeRigidbody = frame.AddComponent<Rigidbody>();
        // These flags ask for the frame to stay in the y-z plane and to pitch only about x.
        bike.bikeRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        frame.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.4f, 1);
        bike.cranks = Make("Cranks", frame, 0, -0.3f, 0);
        bike.lPedal = Make("LeftPedal", bike.cranks, -0.15f, 0, 0.2f);
        bike.rPedal = Make("RightPedal", bike.cranks, 0.15f, 0, -0.2f);
        var leftHandleBar = Make("LeftHandleBar", frame, -0.3f, 0.5f, 0.6f);
        var rightHandleBar = Make("RightHandleBar", frame, 0.3f, 0.5f, 0.6f);
        bike.frontForcePoint = Make("FrontForcePoint", frame, 0, 0.5f, 0.6f).transform;
        var backWheel = Wheel("BackWheel", bikeObject, -0.6f);
        bike.backWheel = backWheel.AddComponent<BackWheel>();
        // The back wheel's bikeRb is the frame's Rigidbody, the same one the bike holds as
        // bikeRigidbody.
        bike.backWheel.bikeRb = bike.bikeRigidbody;
        backWheel.AddComponent<GroundCheck>().length = 1.2f;
        var frontWheel = Wheel("FrontWheel", bikeObject, 0.6f);
        bike.frontWheel = frontWheel.GetComponent<Rigidbody>();

        // The rider sits 1.2 above the bike root. It shares the bike's pedal objects and the
        // handlebar points made on the frame.
        var riderObject = Make("Rider", bikeObject, 0, 1.2f, 0);
        riderObject.AddComponent<Animator>();
        var rider = riderObject.AddComponent<Rider>();
        rider.bike = bike;
        rider.leftHandleBar = leftHandleBar;
        rider.rightHandleBar = rightHandleBar;
        rider.leftPedal = bike.lPedal;
        rider.rightPedal = bike.rPedal;
        rider.useSlowMotion = true;
        rider.crashForce = 2;
        rider.deathTimeScale = 0.25f;
        var hips = Make("Hips", riderObject, 0, 0.3f, 0);
        rider.hips = hips.AddComponent<Rigidbody>();
        hips.AddComponent<BoxCollider>();
        hips.AddComponent<CharacterJoint>();
        var head = Make("Head", riderObject, 0, 1, 0);
        head.AddComponent<Rigidbody>();
        head.AddComponent<SphereCollider>().radius = 0.15f;
        // Crash on the head and FrontWheel on the front wheel both hold the same Rider.
        head.AddComponent<Crash>().rider = rider;
        frontWheel.AddComponent<FrontWheel>().rider = rider;

        // The camera starts at x 10, matching the x of cameraOffset, and the MainCamera tag lets
        // Camera.main find it.
        var camera = Make("Camera", null, 10, 2, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<SphereCollider>();
        var follow = camera.AddComponent<CameraFollow>();
        follow.player = frame.transform;
        follow.hips = hips.transform;
        follow.cameraOffset = new Vector3(10, 1, 0);
        camera.AddComponent<DisableFrustrumCulling>();

        // A box centred at y -0.5 with height 1 puts the ground's top at y 0. Its depth of 400
        // spans z from -200 to 200.
        Make("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(20, 1, 400);
        var rock = Make("Rock", null, 0, 0.5f, 20);
        rock.tag = "DestroyBike";
        rock.AddComponent<BoxCollider>();
        var bush = Make("Bush", null, 0, 0.5f, 25);
        bush.tag = "ExemptFromCollision";
        bush.AddComponent<SphereCollider>();

        var finish = Make("Finish", null, 0, 1, 190);
        // Finish serves as its own trigger area, handed FinishTrigger as its triggerable.
        Area(finish, finish.AddComponent<FinishTrigger>());
        var log = Make("Log", null, 3, 1, 40);
        log.AddComponent<BoxCollider>();
        // The log sits beside the track at x 3, z 40, and its trigger area is at z 35, five units
        // before it.
        Area(Make("LogArea", null, 0, 1, 35), log.AddComponent<LogTrigger>());

        var trap = Make("TrapDoor", null, 0, 0, 60);
        // The trap door's own collider is a trigger. TrapArea at z 55 is a separate area handed
        // the same TrapDoor.
        trap.AddComponent<BoxCollider>().isTrigger = true;
        var trapDoor = trap.AddComponent<TrapDoor>();
        trapDoor.door1 = Make("Door1", trap, -1, 0, 0).AddComponent<Rigidbody>();
        trapDoor.door2 = Make("Door2", trap, 1, 0, 0).AddComponent<Rigidbody>();
        trapDoor.falsePlane = Make("FalsePlane", trap);
        trapDoor.falsePlane.AddComponent<BoxCollider>();
        Area(Make("TrapArea", null, 0, 1, 55), trapDoor);

        var fence = Make("Fence", null, 5, 1, 80);
        fence.AddComponent<Rigidbody>();
        fence.AddComponent<BoxCollider>();
        var fellas = fence.AddComponent<FenceFellas>();
        fellas.speed = 2;
        fellas.rider = rider;
        // The fence panels hang under a Panels child at local z -1 and 1, and Bloke1's IK hand
        // targets are those two panels.
        fellas.fence = Make("Panels", fence);
        var panel1 = Make("Panel1", fellas.fence, 0, 0, -1);
        var panel2 = Make("Panel2", fellas.fence, 0, 0, 1);
        // The blokes sit at local (1, 0, -2) and (1, 0, 2) under the fence at (5, 1, 80), so at
        // world (6, 1, 78) and (6, 1, 82).
        fellas.bloke1 = Bloke("Bloke1", fence, -2);
        fellas.bloke2 = Bloke("Bloke2", fence, 2);
        var ik = fellas.bloke1.gameObject.AddComponent<IK>();
        ik.leftHandPos = panel1.transform;
        ik.rightHandPos = panel2.transform;

        // The girder is at x -3, so its connection points at plus or minus 1.5 lie at x -4.5 and
        // -1.5, y 2.15. The cable anchors at those x values, y 4, hang straight above them, and
        // Top is at y 6.
        var girderObject = Make("Girder", null, -3, 2, 100);
        girderObject.AddComponent<BoxCollider>().size = new Vector3(4, 0.3f, 0.3f);
        var girder = girderObject.AddComponent<Girder>();
        girderObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        girder.speed = 10;
        girder.cable1 = Make("Cable1", null, -4.5f, 4, 100).transform;
        girder.cable2 = Make("Cable2", null, -1.5f, 4, 100).transform;
        girder.cable1Connection = Make("Cable1Connection", girderObject, -1.5f, 0.15f, 0).transform;
        girder.cable2Connection = Make("Cable2Connection", girderObject, 1.5f, 0.15f, 0).transform;
        girder.top = Make("Top", null, -3, 6, 100).transform;

        var portal = Make("Portal", null, 0, 1, 120);
        portal.AddComponent<SphereCollider>().isTrigger = true;
        portal.AddComponent<Portal>().destination = Make("PortalExit", null, 0, 1, 150).transform;

        var spikeWall = Make("SpikeWall", null, 0, 1, 165).AddComponent<SpikeWall>();
        spikeWall.wallStart = Make("WallStart", null, 0, 1, 165).transform;
        spikeWall.wallExtent = Make("WallExtent", null, 0, 1, 175).transform;

        var waterObject = Make("Water", null, 0, 0, 130);
        waterObject.AddComponent<BoxCollider>().isTrigger = true;
        var water = waterObject.AddComponent<Water>();
        water.waterColour = new Color(0, 0.3f, 0.6f, 1);
        var bubbles = Make("Bubbles");
        bubbles.SetActive(false);
        // Bubbles is made inactive and without a parent, and Water gets its ParticleSystem as
        // bubblesPrefab.
        water.bubblesPrefab = bubbles.AddComponent<ParticleSystem>();
        water.mouth = head.transform;
        var volume = Make("Volume", null, 0, 0, 130);
        volume.AddComponent<UnderWaterPostProcessing>();
        water.volume = volume.GetComponent<Volume>();
        // The ColorAdjustments override added to the volume's profile starts inactive.
        water.volume.profile.Add<ColorAdjustments>().active = false;

        var gate = Make("Gate", null, 0, 0.5f, 140);
        gate.AddComponent<BoxCollider>();
        // The gate's IgnoreCollision gets the Wall's BoxCollider, five units further along z, as
        // its other collider.
        gate.AddComponent<IgnoreCollision>().other = Make("Wall", null, 0, 0.5f, 145).AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Wheels sit at local y 0.5 and z -0.6 or 0.6 under the bike root, each with a Rigidbody, a
    /// SphereCollider and a HingeJoint with limits on.
    /// </summary>
    static GameObject Wheel(string name, GameObject bike, float z) {
        var wheel = Make(name, bike, 0, 0.5f, z);
        wheel.AddComponent<Rigidbody>();
        wheel.AddComponent<SphereCollider>();
        wheel.AddComponent<HingeJoint>().useLimits = true;
        return wheel;
    }

    /// <summary>
    /// Area reads a BoxCollider from the area object after TriggerArea is added, and makes it a
    /// trigger.
    /// </summary>
    static void Area(GameObject area, Triggerable triggerable) {
        area.AddComponent<TriggerArea>().triggerable = triggerable;
        area.GetComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// Each bloke is a root holding the Ragdoll, with a Body child holding the Rigidbody and
    /// BoxCollider; the Ragdoll is returned for FenceFellas.
    /// </summary>
    static Ragdoll Bloke(string name, GameObject fence, float z) {
        var bloke = Make(name, fence, 1, 0, z);
        var body = Make("Body", bloke);
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        return bloke.AddComponent<Ragdoll>();
    }
}
