// The start: does the engine's part for the editor's scripts in src/ on the stand-ins in stubs/. It builds the
// "menu" and "main" scenes (the scene files are not here), opens "menu", then reads one command a line from
// standard input until "quit" or the end of input, runs a frame after each and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene state lives in static fields: BuildMenu and BuildMain refill them each time
/// SceneManager.LoadScene runs a builder, and Command and Screen read whichever set the active
/// scene left behind.
/// </summary>
public static class Player
{
    const string Usage = "commands: click NAME, type TEXT, hover R,C, press R,C, hold KEY N (W A S D Up Down Left Right), quit";
    /// <summary>
    /// Hold looks names up with the dictionary's default ordinal comparer, so "w" or "up" is
    /// rejected and the usage line is printed.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        ["W"] = KeyCode.W, ["A"] = KeyCode.A, ["S"] = KeyCode.S, ["D"] = KeyCode.D,
        ["Up"] = KeyCode.UpArrow, ["Down"] = KeyCode.DownArrow, ["Left"] = KeyCode.LeftArrow, ["Right"] = KeyCode.RightArrow,
    };
    /// <summary>
    /// Replaced by each builder, so "click" reaches only the active scene's actions. Before Open it
    /// is null, and Command's lookup throws inside the try and is only logged.
    /// </summary>
    static Dictionary<string, Action> buttons;
    static InputField sizeField;
    static InputButton sizeButton;
    /// <summary>
    /// Set only by BuildMain; Screen reads these two only when the active scene is not "menu".
    /// </summary>
    static global mainSettings;
    static Camera mainCamera;
    /// <summary>
    /// Survives scene loads. After a load the old object is destroyed, so it gets no OnMouseExit,
    /// because SendMessage skips destroyed objects.
    /// </summary>
    static GameObject hovered;

    public static void Main()
    {
        Open();
        Console.Write(Screen());
        string line;
        // A file dialog reads its path from the same Console.In, so the line after a command that
        // opens one is taken by the dialog and never reaches Command.
        while ((line = Console.In.ReadLine()) != null && line != "quit")
        {
            Command(line);
            Console.Write(Screen());
        }
    }

    static void Open()
    {
        // LoadScene calls scenes[name] at once, so both builders must be registered first or the
        // lookup throws.
        SceneManager.scenes["menu"] = BuildMenu;
        SceneManager.scenes["main"] = BuildMain;
        SceneManager.LoadScene("menu");
        // This frame gives Start to each new component before the first Screen is printed.
        Engine.Frame();
    }

    /// <summary>
    /// The default inScene true puts the object in Engine.objects, so Find, Screen and the frame
    /// loop all see it.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void BuildMenu()
    {
        var settings = Add<global>("global");
        sizeField = Add<InputField>("InputField");
        // The field is seeded from mapsize before any Start has run.
        sizeField.text = settings.mapsize.ToString();
        sizeButton = Add<InputButton>("InputButton");
        sizeButton.MyGlobalVariables = settings;
        sizeButton.MyinputField = sizeField;
        var load = Add<LoadButton>("LoadButton");
        buttons = new Dictionary<string, Action>
        {
            ["-"] = sizeButton.Decrease, ["+"] = sizeButton.Increase, ["start"] = sizeButton.LoadSceneMain, ["load"] = load.LoadFile,
        };
    }

    static void BuildMain()
    {
        var settings = mainSettings = Add<global>("global");
        var sprites = Add<SpriteGroup>("SpriteGroup");
        sprites.CurrentSheet = new SpriteSheet
        {
            spriteSheet = new[] { Row("road", 11, ""), Row("road", 11, "*"), Row("ground", 1, ""), Row("ground", 1, "*"), Row("building", 1, ""), Row("building", 1, "*") },
        };
        // With inScene false the prefab gets no Start or Update and Find never returns it; only
        // copies made by Object.Instantiate enter the scene.
        var prefab = new GameObject("Tile", false);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Tile>();
        var map = Add<Map>("Map");
        map.MySpriteGroup = sprites;
        map.MyGlobalVariables = settings;
        map.TilePrefab = prefab;
        var mover = Add<cameramove>("Main Camera");
        mover.transform.position = new Vector3(0, 0, -10);
        mover.MyGlobalVariables = settings;
        // The camera sits on the same object as cameramove, so Screen reads its position and its
        // orthographicSize, which starts at 5.
        mover.MyCamera = mainCamera = mover.gameObject.AddComponent<Camera>();
        var menu = Add<LoadMenu>("LoadMenu");
        buttons = new Dictionary<string, Action>
        {
            ["road"] = () => settings.setPlacingType(0), ["ground"] = () => settings.setPlacingType(1), ["building"] = () => settings.setPlacingType(2),
            ["zoomin"] = settings.ZoomIn, ["zoomout"] = settings.ZoomOut, ["save"] = map.WriteToFile, ["load"] = map.LoadFile, ["menu"] = menu.loadMenu,
        };
    }

    /// <summary>A sheet row of blank placeholder sprites named kind0, kind1, ..., each followed by mark.</summary>
    static SpriteSheet.SpriteRow Row(string kind, int count, string mark)
    {
        // For example, Row("road", 3, "*") gives road0*, road1*, road2*. These names are all
        // Screen can show of a tile's sprite.
        return new SpriteSheet.SpriteRow { sprite = Enumerable.Range(0, count).Select(i => new Sprite { name = kind + i + mark }).ToArray() };
    }

    public static void Command(string line)
    {
        // Only the first space splits. "hold D 10" gives arg "D 10", which Hold splits again. An
        // empty line gives words[0] "" and ends at the usage line.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
            if (words[0] == "click" && buttons.TryGetValue(arg, out Action click))
            {
                click();
            }
            else if (words[0] == "type" && SceneManager.ActiveScene == "menu")
            {
                // Ending the edit raises the field's end-edit event, which the menu ties to clickOff.
                sizeField.text = arg;
                sizeButton.clickOff();
            }
            else if (words[0] == "hover" || words[0] == "press")
            {
                // Press hovers first, so a press on a new tile sends OnMouseExit and OnMouseEnter
                // before OnMouseDown. A name that matches no object clears hovered, and then
                // nothing is pressed.
                Hover(arg);
                if (words[0] == "press")
                {
                    hovered?.SendMessage("OnMouseDown");
                }
            }
            else if (!(words[0] == "hold" && Hold(arg)))
            {
                Console.WriteLine(Usage + "; buttons here: " + string.Join(" ", buttons.Keys));
            }
        }
        catch (Exception e)
        {
            // A button's event logs a script's exception and the program goes on, as in the engine.
            Debug.Log(e);
        }
        // A frame runs after every line, whether it was recognised or not, and even after a logged
        // exception.
        Engine.Frame();
    }

    static void Hover(string tileName)
    {
        GameObject tile = GameObject.Find(tileName);
        // Hovering the same tile twice sends no messages again.
        if (tile != hovered)
        {
            hovered?.SendMessage("OnMouseExit");
            hovered = tile;
            tile?.SendMessage("OnMouseEnter");
        }
    }

    static bool Hold(string arg)
    {
        string[] parts = arg.Split(' ');
        // A double space gives three parts and is rejected. A negative count passes and runs no
        // frames.
        if (parts.Length != 2 || !keys.TryGetValue(parts[0], out KeyCode key) || !int.TryParse(parts[1], out int frames))
        {
            return false;
        }
        // The key is down only for these frames; Command then runs one more frame with it
        // released.
        Input.held.Add(key);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        Input.held.Remove(key);
        return true;
    }

    /// <summary>"menu": the size field; "main": the tiles' sprite names a row a line, then the camera.</summary>
    public static string Screen()
    {
        // The field text is shown as typed, so "007" prints as 007 even when mapsize is 7.
        if (SceneManager.ActiveScene == "menu")
        {
            return "size: " + sizeField.text + "\n";
        }
        var sprites = new Dictionary<string, string>();
        foreach (GameObject o in Engine.Objects.Where(o => o.GetComponent<Tile>() != null))
        {
            // The map is keyed by object name, and a later duplicate overwrites an earlier one. A
            // null sprite and a missing cell both print as "-".
            sprites[o.name] = o.GetComponent<SpriteRenderer>().sprite?.name;
        }
        var screen = new StringBuilder();
        int size = mainSettings.mapsize;
        for (int row = 0; row < size; row++)
        {
            screen.AppendLine(string.Join(" ", Enumerable.Range(0, size).Select(col => sprites.GetValueOrDefault(row + "," + col) ?? "-")));
        }
        Vector3 at = mainCamera.transform.position;
        // "0.##" with InvariantCulture drops trailing zeros and rounds to two places: 0.5 prints
        // as 0.5, 10 as 10, and about 5.743 as 5.74.
        return screen.Append(string.Format(CultureInfo.InvariantCulture, "camera {0:0.##} {1:0.##} size {2:0.##}\n", at.x, at.y, mainCamera.orthographicSize)).ToString();
    }
}
