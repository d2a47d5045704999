using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program's own scene on an empty save, then steps frames of 1/64 s.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        Console.SetOut(output);
        Screen.height = 1920;
        Time.timeScale = 1;
        Engine.Quit = false;
        Restart();
    }

    /// <summary>
    /// A new run of the program on the same save.
    /// </summary>
    protected void Restart()
    {
        PlayerPrefs.Open(prefsFile);
        Program.Start();
        Run(0.1f);
    }

    protected static void Run(float seconds)
    {
        for (var t = 0f; t < seconds; t += 1 / 64f) Engine.Frame(1 / 64f);
    }

    /// <summary>
    /// Fails when it takes more than a minute of play.
    /// </summary>
    protected static void RunUntil(Func<bool> done)
    {
        for (var frame = 0; !done(); frame++)
        {
            Assert.True(frame < 64 * 60, "not within a minute");
            Engine.Frame(1 / 64f);
        }
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Do(command, Run);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static GameManager Game => Sigleton<GameManager>.Instance;
    protected static TickManager Tick => Sigleton<TickManager>.Instance;
}
