// The host: plays the engine's part for the game. It registers the two scenes, loads scene 0 and runs
// typed commands, one frame after each (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame's time step in seconds. The run command turns seconds into frames at 60 per
    /// second, so run 2 gives 120 frames.
    /// </summary>
    public const float Step = 1f / 60f;

    public static void Main(string[] args)
    {
        PlayerPrefs.Load("prefs.txt");
        Start(args.Contains("--android"));
        // The loop ends once Application.quitRequested is set, when input runs out (ReadLine gives
        // null), or on a line that trims to quit.
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            Console.Write(Run(line));
            // Prefs are written after every command as well as on exit, so each command's changes
            // are on disk before the next line is read.
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }

    /// <summary>Starts the game as a phone would: scene 0 loaded and its first frame run.</summary>
    public static void Start(bool android)
    {
        // The invariant culture keeps float parsing and formatting on a dot separator whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.quitRequested = false;
        Time.timeScale = 1f;
        Input.axes.Clear();
        Input.acceleration = Vector3.zero;
        Scenes.Android = android;
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Scenes.Menu);
        SceneManager.scenes.Add(Scenes.Road);
        SceneManager.LoadScene(0);
        // Engine.Frame loads a pending scene only at its end. So the zero-length frame builds and
        // wakes scene 0, and the next frame runs its Starts and first Update.
        Engine.Frame(0f);
        Engine.Frame(Step);
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // The number always comes from the last word, and TryParse leaves 0 when that word is not
        // a number: slide MusicSlider 0.5 gives 0.5, while tilt abc gives 0.
        float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        Transform ui = GameObject.Find("Canvas").transform;
        switch (command)
        {
            case "show":
                return string.Concat(Enumerable.Range(0, ui.childCount).Select(i => Show(ui.GetChild(i), "")));
            case "click":
                // Active skips inactive objects together with their children, so only a button on
                // a shown panel is found; a non-interactable one is refused as well.
                Button button = words.Length > 1 ? Active<Button>(ui, words[1]) : null;
                if (button == null || !button.interactable) return "No active button " + words.ElementAtOrDefault(1) + "\n";
                button.onClick.Invoke();
                break;
            case "slide":
                Slider slider = words.Length > 2 ? Active<Slider>(ui, words[1]) : null;
                if (slider == null) return "No active slider " + words.ElementAtOrDefault(1) + "\n";
                slider.value = value;
                break;
            case "axis" when words.Length > 2:
                Input.axes[words[1]] = value;
                break;
            case "tilt" when words.Length > 1:
                Input.acceleration = new Vector3(value, 0f, 0f);
                break;
            case "run" when words.Length > 1:
                // At 60 frames a second, run 0.5 gives 30 frames, and the loop stops early if a
                // frame sets quitRequested.
                for (int i = 0; i < Mathf.RoundToInt(value * 60f) && !Application.quitRequested; i++) Engine.Frame(Step);
                return "";
            default:
                return "Commands: click NAME, slide NAME VALUE, axis NAME VALUE, tilt VALUE, run SECONDS, show, quit\n";
        }
        Engine.Frame(Step);
        // If the command loaded another scene, that frame ended by destroying the old Canvas. Then
        // ui tests false, and one more frame runs the new scene's Starts.
        if (!ui) Engine.Frame(Step);
        return "";
    }

    static string Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return "";
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        Button button = t.GetComponent<Button>();
        // A label shows its text and a slider its value with at most two decimals (0.5 prints as
        // 0.5, 1 as 1); a non-interactable button is marked (off).
        string line = indent + t.gameObject.name + (text ? ": " + text.text
            : slider ? ": " + slider.value.ToString("0.##") : button && !button.interactable ? " (off)" : "");
        return line + "\n" + string.Concat(Enumerable.Range(0, t.childCount).Select(i => Show(t.GetChild(i), indent + "  ")));
    }

    /// <summary>
    /// The search is depth-first in child order, and the first active object with that name and a T
    /// wins.
    /// </summary>
    static T Active<T>(Transform t, string name) where T : Component
    {
        if (!t.gameObject.activeSelf) return null;
        if (t.gameObject.name == name && t.GetComponent<T>()) return t.GetComponent<T>();
        for (int i = 0; i < t.childCount; i++)
        {
            T found = Active<T>(t.GetChild(i), name);
            if (found) return found;
        }
        return null;
    }
}
