/*
 * Base of the tests: each starts the game as README does, through the scenes that example/ builds,
 * in its own empty PERSISTENT_DATA_PATH folder, and sends console commands as the player would.
 * The stand-in engine is one per process, so the tests run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "syati-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Console.SetOut(output);
        GameHost.Start();
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Directory.Delete(folder, true);
    }

    protected string Folder { get { return folder; } }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) GameHost.Command(command);
    }

    /// <summary>Taps through the prologue: the first tap completes the text, the second ends it.</summary>
    protected void EndPrologue() { Do("click MessageWindow NextStep", "wait 0.2", "click MessageWindow NextStep"); }

    /// <summary>Taps through the story on screen until StoryManager reports its end.</summary>
    protected void ReadStory()
    {
        for (int i = 0; i < 40 && !output.ToString().Contains("Analytics event: "); i++) Do("click MessageWindow NextStep", "wait 0.2");
        Assert.Contains("Analytics event: ", output.ToString());
    }

    /// <summary>Saves, then starts the program anew on the same save folder.</summary>
    protected void Restart()
    {
        Data.Save();
        GameHost.Start();
    }

    protected GameData Data { get { return GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>(); } }
    protected GameManager Manager { get { return Get<GameManager>("GameManager"); } }
    protected T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected string TextOf(string name) { return Get<Text>(name).text; }
    protected string SpriteOf(string name) { return Get<Image>(name).sprite.name; }
    protected bool Active(string name) { return GameObject.Find(name); }

    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
