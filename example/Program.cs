using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: a console host that does the engine's part for the game. It builds the Main Menu
/// scene from the game's own classes, runs the frame loop and turns each typed line into the next
/// frame's input. Other scenes are engine data and are not built here.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Save files and PlayerPrefs go under this folder.
        Host.SetDataPath(Path.GetFullPath(args.Length > 0 ? args[0] : "gamedata"));
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Main Menu") MainMenuScene.Build();
            else Console.WriteLine("[host] scene \"" + scene.name + "\" is active; its objects are engine data and are not built here.");
        };
        SceneManager.LoadScene("Main Menu");
        Host.Step();

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// mouse X Y | click | rightclick | key NAME | press OBJECT | set OBJECT VALUE | wait SECONDS.
    /// Each line is the input of the next frame; wait runs frames for that long.
    /// </summary>
    static void Command(string[] words)
    {
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "mouse":
                Host.MouseAt(Number(words[1]), Number(words[2]));
                break;
            case "click":
                Host.Press(KeyCode.Mouse0);
                break;
            case "rightclick":
                Host.Press(KeyCode.Mouse1);
                break;
            case "key":
                Host.Press(Enum.Parse<KeyCode>(words[1], true));
                break;
            case "press":
                Button button = Find(words[1])?.GetComponent<Button>();
                if (button != null && button.interactable) button.onClick.Invoke();
                break;
            case "set":
                Set(Find(words[1]), words[2]);
                break;
            case "wait":
                Host.Run(Number(words[1]));
                return;
            default:
                Console.WriteLine("[host] unknown command: " + words[0]);
                return;
        }
        Host.Step();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null) Console.WriteLine("[host] no active object named " + name);
        return found;
    }

    static void Set(GameObject target, string value)
    {
        if (target == null) return;
        if (target.GetComponent<Slider>() != null) target.GetComponent<Slider>().value = Number(value);
        else if (target.GetComponent<Toggle>() != null) target.GetComponent<Toggle>().isOn = bool.Parse(value);
        else if (target.GetComponent<Dropdown>() != null) target.GetComponent<Dropdown>().value = int.Parse(value);
    }
}
