// The start: does the Unity player's part. Builds the game scene, runs frames in real time and
// reads the player's taps as commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private static double last;

    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Start();
        var input = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Engine.Quit && !input.IsCompleted)
        {
            Tick();
            if (input.TryTake(out var line, 15)) Do(line, Wait);
        }
    }

    /// <summary>
    /// Loads the game scene, build index 1.
    /// </summary>
    public static void Start()
    {
        Engine.Scenes[1] = GameScene.Build;
        Engine.Load(1);
    }

    private static void Tick()
    {
        var now = clock.Elapsed.TotalSeconds;
        Engine.Frame((float)(now - last));
        last = now;
    }

    private static void Wait(float seconds)
    {
        var end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end && !Engine.Quit)
        {
            Thread.Sleep(15);
            Tick();
        }
    }

    /// <summary>
    /// Runs one command; wait plays on for that many seconds.
    /// </summary>
    public static void Do(string line, Action<float> wait)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var go = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (go == null && words.Length > 1 && words[0] != "wait")
        {
            Console.WriteLine("no active object " + words[1]);
            return;
        }
        switch (words[0])
        {
            case "call":
                go.SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
                break;
            case "click":
                go.GetComponent<Button>()?.onClick.Invoke();
                go.GetComponent<tk2dButton>()?.Press();
                break;
            case "touch":
                Touch(go);
                break;
            case "wait":
                wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (var root in Engine.Roots) Show(root.transform, "");
                break;
            case "quit":
                Engine.Quit = true;
                break;
            default:
                Console.WriteLine("commands: call OBJECT METHOD [INT], click OBJECT, touch OBJECT, wait SECONDS, show, quit");
                break;
        }
    }

    /// <summary>
    /// The player's collider meets the object's, while that one is enabled.
    /// </summary>
    private static void Touch(GameObject go)
    {
        var c = go.GetComponent<Collider2D>();
        if (c == null || !c.enabled) return;
        var player = GameObject.Find(GameScene.PlayerCollider).GetComponent<Collider2D>();
        if (c.isTrigger) go.SendMessage("OnTriggerEnter2D", player);
        else go.SendMessage("OnCollisionEnter2D", new Collision2D { transform = player.transform });
    }

    private static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        var line = indent + t.gameObject.name + " " + t.localPosition;
        if (t.localScale.x != 1) line += " scale " + t.localScale;
        if (t.GetComponent<tk2dTextMesh>() is { } text) line += " \"" + text.text + "\"";
        if (t.GetComponent<tk2dSprite>() is { } sprite) line += " sprite " + sprite.spriteId + (sprite.color.a < 1 ? $" alpha {sprite.color.a:0.##}" : "");
        if (t.GetComponent<tk2dSpriteAnimator>()?.CurrentClip is { } clip) line += " playing " + clip;
        if (t.GetComponent<Image>() is { } image) line += $" [{image.sprite?.name}] fill {image.fillAmount}";
        Console.WriteLine(line);
        for (var i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
