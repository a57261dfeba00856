/*
 * xUnit checks of the main menu scene, opened as scene 0: which of the three panels is active,
 * which control the event system has selected, and how keys, joystick buttons, axes and the mouse
 * move between them. Each test opens the scene fresh, plays commands as a player would and asserts
 * on scene objects, PlayerPrefs, the active scene name or console output.
 */
using System;
using System.IO;
using Menu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game {
    /// <summary>
    /// Checks that exactly one of the three panels is switched on by its own flag; activeSelf
    /// ignores parents, so a panel under an inactive parent would still count as shown.
    /// </summary>
    static void Shown(string panel) {
        foreach (var name in new[] { "MainPanel", "LevelsPanel", "SettingsPanel" }) {
            Assert.Equal(name == panel, Find(name).activeSelf);
        }
    }

    static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    [Fact]
    public void PanelsOpenOnMainAtFullTimeAndShowOneAtATime() {
        Open(0);
        // Time scale is slowed first so that the check after one command shows the menu restores
        // full speed; a crash leaves it at 0.25, as RidingTests shows.
        Time.timeScale = 0.25f;
        Run("1");
        Assert.Equal(1, Time.timeScale);
        Shown("MainPanel");
        Run("click Play");
        Shown("LevelsPanel");
        Run("click Back");
        Shown("MainPanel");
        Run("click Settings");
        Shown("SettingsPanel");
    }

    [Fact]
    public void QuitEndsTheProgramAndRideLoadsLevel1() {
        var output = Output(() => {
            // Quit comes before "show Menu", so the missing "Menu active" line shows the second
            // command was not acted on, while "scene=MainMenu" shows the menu had loaded.
            Console.SetIn(new StringReader("click Quit\nshow Menu\n"));
            Program.Main();
        });
        Assert.Contains("scene=MainMenu", output);
        Assert.DoesNotContain("Menu active", output);

        Open(0);
        Run("click Ride");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void EscapePressedOrJoystickButton1HeldGoesBack() {
        Open(0);
        Run("click Play", "Escape");
        Shown("MainPanel");
        Run("click Settings", "Joystick1Button1");
        Shown("MainPanel");
    }

    [Fact]
    public void ReturnOrJoystickButton2PressesOnlyTheSelectedButtonAndMovesTheSelectedSlider() {
        Open(0);
        // Return presses the selected Play button, which opens the levels panel without leaving
        // the menu scene.
        Run("1", "Return");
        Shown("LevelsPanel");
        Assert.Equal("MainMenu", Scene);
        Run("click Back", "1", "Joystick1Button2");
        Shown("LevelsPanel");
        var nexts = 0;
        Get<Button>("Next").onClick.AddListener(() => nexts++);
        // nexts reaches 2, one from the click and one from the button command, even though that
        // command carries a 3.
        Run("1", "click Next", "Joystick1Button2 3");
        Assert.Equal(2, nexts);
        Run("click Back", "click Settings", "axis Horizontal 5", "Return");
        // The horizontal axis moved the keyboard slider from 60 to 65, while the controller slider
        // keeps its 60.
        Assert.Equal(65, Get<Slider>("KeyboardTurnForce").value);
        Assert.Equal(60, Get<Slider>("ControllerTurnForce").value);
    }

    [Fact]
    public void PanelSelectsItsDefaultAndMouseClearsIt() {
        Open(0);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Run("1");
        Assert.Equal("Play", Selected);
        // Any mouse movement clears the selection, and a key pressed with the mouse still (S here)
        // brings back the panel's default.
        Run("axis Mouse X 0.5", "axis Mouse Y -0.5", "1");
        Assert.Null(Selected);
        Run("axis Mouse X 0", "axis Mouse Y 0", "S");
        Assert.Equal("Play", Selected);
        // Moving the mouse on y alone also clears it, and a joystick axis then selects Play again.
        Run("axis Mouse Y 1", "1", "axis Mouse Y 0", "axis VerticalJoystick 1", "1");
        Assert.Equal("Play", Selected);
        // DownArrow does not move the selection off a slider that was clicked.
        Run("axis VerticalJoystick 0", "click Settings", "click ControllerTurnForce", "DownArrow");
        Assert.Equal("ControllerTurnForce", Selected);
    }

    [Fact]
    public void SteeringSlidersSaveUnderTheirOwnKeysAndTheLevelLeansWithIt() {
        Open(0);
        Run("click Settings");
        Assert.Equal(60, Get<Slider>("KeyboardTurnForce").value);
        Run("axis Horizontal 5", "Return");
        Assert.Equal(65, PlayerPrefs.GetFloat("KeyboardTurnForce", 0));
        Assert.Equal(60, PlayerPrefs.GetFloat("ControllerTurnForce", 0));

        var other = new GameObject("Other").AddComponent<Slider>();
        other.value = 5;
        // Set given a slider that is neither steering slider writes neither key.
        Get<Controls>("Menu").Set(other);
        Assert.Equal(65, PlayerPrefs.GetFloat("KeyboardTurnForce", 0));
        Assert.Equal(60, PlayerPrefs.GetFloat("ControllerTurnForce", 0));

        Engine.Load(0);
        Run("click Settings");
        Assert.Equal(65, Get<Slider>("KeyboardTurnForce").value);
        Engine.Load(1);
        Run("RightArrow", "RightArrow");
        // In level 1 two RightArrow frames leave the front wheel at -1.3 in y, where RidingTests
        // sees -1.2 at the default 60, so the saved 65 reaches the bike.
        Near(new Vector3(0, -1.3f, 0), Get<Rigidbody>("FrontWheel").velocity);
    }

    [Fact]
    public void LevelCardsShowTheirDataStepWithoutWrappingAndStartTheShownOne() {
        Open(0);
        Run("click Play");
        var card = Get<LevelSelector>("Level1Card");
        Assert.Equal(("Quarry", "3", "42.5"), (card.titleUI.text, card.attemptsUI.text, card.bestTimeUI.text));
        Assert.Same(card.levelPicture, card.levelPictureUI.sprite);
        // Two Next clicks from the first card land on the second and two Previous clicks on the
        // first, so stepping stops at each end instead of wrapping.
        Run("click Next", "click Next");
        Assert.True(Find("Level2Card").activeSelf);
        Assert.False(Find("Level1Card").activeSelf);
        Run("click Previous", "click Previous");
        Assert.True(Find("Level1Card").activeSelf);
        Assert.False(Find("Level2Card").activeSelf);
        Run("click Next", "click Start");
        Assert.Equal("Level2", Scene);
    }
}
