/*
 * Test helpers that reset the static engine, register the scenes and load one by index, then play
 * text commands through Program.Run and look objects up by name. Crashed opens scene 1, plays the
 * commands and reports the Rider's crashed flag. Output swaps the console writer for a
 * StringWriter around a callback and puts the old writer back even if the callback throws.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start's scenes through its own commands, as a player would.
public abstract class Game {
    protected static void Open(int scene) {
        Engine.Reset();
        Scenes.Register();
        Engine.Load(scene);
    }

    protected static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    protected static GameObject Find(string name) => Program.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");

    protected static bool Crashed(params string[] commands) {
        Open(1);
        Run(commands);
        return Get<Rider>("Rider").crashed;
    }

    protected static string Output(Action play) {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            play();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
