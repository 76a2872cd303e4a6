/*
 * Test helpers: each test starts a scene of the example from a fresh engine and fresh game
 * statics, plays input lines through the host as a user would, and looks at what the scene holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static void Start(string scene)
    {
        // The game's own statics start fresh too, as in a new run of the program.
        foreach (FieldInfo f in typeof(PlayerMovement).Assembly.GetTypes().Where(t => !t.Name.Contains('<'))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly))
        {
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        Assert.True(Host.Start(scene));
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    public static GameObject Find(string name) => Host.Find(name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Transform Player => Find("Player").transform;
    public static Vector2 Velocity => Get<Rigidbody2D>("Player").linearVelocity;
    public static string Scene => SceneManager.GetActiveScene().name;
    public static string Objective => Get<TMPro.TMP_Text>("Objective").text;

    public static void Teleport(float x, float y = 0.5f) => Player.position = new Vector3(x, y, 0);

    public static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.InRange(actual, expected - tolerance, expected + tolerance);

    public static void Near(Vector2 expected, Vector2 actual, float tolerance = 0.01f)
    {
        Near(expected.x, actual.x, tolerance);
        Near(expected.y, actual.y, tolerance);
    }

    // What the game writes to the console while the action runs.
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
