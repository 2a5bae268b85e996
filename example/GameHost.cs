/*
 * The console host: starts the game as the engine would (Splash first) and runs the console
 * commands of ../shared/SCENE.md as the player's taps and keys. Tests drive the game through it too.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>A fresh start: the scenes are registered, "Splash" is loaded, and frames run until
    /// SplashManger has opened "GameMain" and its scripts have started.</summary>
    public static void Start()
    {
        Engine.Reset();
        GameScenes.Register();
        SceneManager.LoadScene("Splash");
        for (int i = 0; i < 3; i++) Engine.Frame();
    }

    /// <summary>Runs one console command; returns false for "quit" or once the game has quit.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(words[1], words[2]);
                break;
            case "key":
                Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "pause":
            case "resume":
                Engine.ApplicationPause(words[0] == "pause");
                break;
            case "show":
                GameObject shown = words.Length == 1 ? null : Named(words[1]);
                if (words.Length == 1) foreach (GameObject root in Engine.Roots) Show(root, 0);
                else if (shown) Show(shown, 0);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        Engine.Frame();
        return !Engine.quitRequested;
    }

    // What a Button or EventTrigger bound to the method does; a disabled button does nothing. The
    // button that stands for the object is its own, else one on a direct child (an item's BuyBtn).
    private static void Click(string name, string method)
    {
        GameObject go = Named(name);
        if (!go) return;
        Button button = go.GetComponent<Button>();
        for (int i = 0; button == null && i < go.transform.childCount; i++) button = go.transform.GetChild(i).GetComponent<Button>();
        if (button != null && !button.enabled) Console.WriteLine(name + " is off");
        else go.SendMessage(method);
    }

    // The first active object of that name, else null after saying there is none.
    private static GameObject Named(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go) Console.WriteLine("no active object " + name);
        return go;
    }

    private static void Show(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name);
        Vector3 at = go.transform.localPosition;
        if (at.x != 0 || at.y != 0) line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", at.x, at.y));
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite) line.Append(" " + image.sprite.name);
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) line.Append(" " + slider.value.ToString(CultureInfo.InvariantCulture));
        Button button = go.GetComponent<Button>();
        if (button != null && !button.enabled) line.Append(" off");
        foreach (AudioSource source in go.GetComponents<AudioSource>())
            if (source.isPlaying) line.Append(" " + source.clip.name + (source.mute ? " muted" : ""));
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
