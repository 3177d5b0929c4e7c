/*
 * These tests drive the editor through Player.Main, feeding it scripted input lines, and then
 * inspect the scene with GameObject.Find and Player.Screen. A file dialog's path is given as the
 * line right after the click that opens it. Each Play reloads "menu", which clears the scene, but
 * PlayerPrefs and Player's static fields persist across Play calls within one run. Player.Command
 * is called directly to continue in the scene a previous Play left open.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scenes and the engine's loop are static, as in the engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the editor played from the start, on typed lines as a user gives them.</summary>
public class JobTests
{
    /// <summary>Runs the start on these lines (a dialog's path is one of them); its last scene stays open.</summary>
    static void Play(params string[] lines)
    {
        // After the last line ReadLine returns null, so the loop ends without "quit" and the last
        // scene stays loaded.
        Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        // Screens printed while playing are discarded; tests call Player.Screen themselves
        // afterwards.
        Console.SetOut(TextWriter.Null);
        Console.SetError(TextWriter.Null);
        Player.Main();
    }

    /// <summary>
    /// If no object has that name, Find returns null and GetComponent throws a
    /// NullReferenceException.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>A map file of these rows, a digit a cell giving its type, every cell with data 0.</summary>
    static string MapFile(params string[] rows)
    {
        string path = Path.GetTempFileName();
        // Each character of a row becomes a cell, so MapFile("12") writes "T: 1; D: 0,T: 2; D: 0".
        File.WriteAllLines(path, rows.Select(row => string.Join(",", row.Select(type => "T: " + type + "; D: 0"))));
        return path;
    }

    /// <summary>
    /// For example, Camera("0 0", "5") gives "camera 0 0 size 5\n".
    /// </summary>
    static string Camera(string at, string size) => "camera " + at + " size " + size + "\n";

    [Fact]
    public void PickMapSize()
    {
        // 12 + 1 + 1 - 1 = 13. The second Play checks that typing alone sets mapsize, with no
        // button pressed.
        Play("type 12", "click +", "click +", "click -");
        Assert.Equal("size: 13\n", Player.Screen());
        Play("type 12");
        Assert.Equal(12, Find<global>("global").mapsize);
    }

    [Fact]
    public void NewMapIsCentredIsometricGround()
    {
        Play("type 3", "click start");
        Assert.Equal("main", SceneManager.ActiveScene);
        // A 3 by 3 new map is expected to be ground0 everywhere, with the camera at the origin and
        // size 5.
        Assert.Equal(string.Concat(Enumerable.Repeat("ground0 ground0 ground0\n", 3)) + Camera("0 0", "5"), Player.Screen());
        Tile tile = Find<Tile>("1,2");
        // Ground is type 1 with data 0.
        Assert.Equal((1, 0), (tile.TileType, tile.TileData));
        Assert.Equal(new Vector3(1, -0.5f, -0.5f), tile.transform.position);
        Assert.Equal(new Vector3(-2, 0, 0), GameObject.Find("0,0").transform.position);
        Assert.Equal(new Vector3(0, 1, 1), GameObject.Find("2,0").transform.position);
    }

    [Fact]
    public void LoadMapFromMenu()
    {
        Play("click load", MapFile("00", "12"));
        Assert.Equal("main", SceneManager.ActiveScene);
        // Rows "00" and "12" load as types 0 0 and 1 2, shown as road1 road1 and ground0
        // building0.
        Assert.Equal("road1 road1\nground0 building0\n" + Camera("0 0", "5"), Player.Screen());
        Assert.Equal(2, Find<global>("global").mapsize);
    }

    [Fact]
    public void ChooseWhatToPlace()
    {
        // The last placement wins: road, then ground on 1,1 leaves type 1 there.
        Play("type 2", "click start", "click road", "press 0,0", "click building", "press 0,1", "click road", "press 1,1", "click ground", "press 1,1");
        Assert.Equal(new[] { 0, 2, 1 }, new[] { "0,0", "0,1", "1,1" }.Select(name => Find<Tile>(name).TileType));
    }

    [Fact]
    public void PlaceTileRecomputesRoadsAndLiftsBuildings()
    {
        Play("type 3", "click start", "click road", "press 1,1", "press 1,2", "click building", "press 0,0");
        // The star on 0,0 comes from the press, which also hovered it. This building sits at z -1,
        // while ground at 0,0 sits at z 0 in the new-map test.
        Assert.Equal("building0* ground0 ground0\nground0 road1 road1\nground0 ground0 ground0\n" + Camera("0 0", "5"), Player.Screen());
        Assert.Equal((0, 1), (Find<Tile>("1,2").TileType, Find<Tile>("1,2").TileData));
        Assert.Equal(new Vector3(-2, 0, -1), GameObject.Find("0,0").transform.position);
    }

    [Fact]
    public void HoverHighlightsTheTileUnderTheMouse()
    {
        Play("type 2", "click start", "hover 0,0", "hover 0,1");
        // Hovering 0,1 moves the star off 0,0.
        Assert.Equal("ground0 ground0*\nground0 ground0\n" + Camera("0 0", "5"), Player.Screen());
    }

    [Fact]
    public void SaveMap()
    {
        string path = Path.GetTempFileName();
        Play("type 2", "click start", "click road", "press 0,0", "press 0,1", "click save", path);
        Assert.Equal("T: 0; D: 1,T: 0; D: 1\nT: 1; D: 0,T: 1; D: 0\n", File.ReadAllText(path));
        Assert.True(Find<global>("global").GameEnabled);
        // The save path lies inside a file, so it cannot be written. Placing must still work
        // afterwards.
        Play("type 2", "click start", "click save", Path.Combine(path, "map.txt"), "click road", "press 0,0");
        Assert.Equal(0, Find<Tile>("0,0").TileType);
    }

    [Fact]
    public void LoadMapInMainReplacesIt()
    {
        Play("type 3", "click start", "click load", MapFile("20", "00"));
        Assert.Equal("building0 road0\nroad1 road4\n" + Camera("0 0", "5"), Player.Screen());
        Assert.Equal(2, Find<global>("global").mapsize);
        // Loading a 2 by 2 file into a 3 by 3 map shrinks mapsize to 2 and removes tile "2,2".
        Assert.Null(GameObject.Find("2,2"));
        string bad = MapFile("00", "00");
        File.AppendAllText(bad, "T: x; D: 0\n");
        Play("type 2", "click start", "click road", "press 0,0", "click load", bad, "press 1,1");
        // The file with a non-numeric type is expected to leave the existing 2 by 2 map in place,
        // with placing still enabled.
        Assert.Equal("road10 ground0\nground0 road10*\n" + Camera("0 0", "5"), Player.Screen());
    }

    [Fact]
    public void MoveCamera()
    {
        Play("type 8", "click start", "hold D 10", "hold Up 5");
        // The expected position is after 10 frames of D and 5 of Up, each frame 0.02 s.
        Assert.EndsWith(Camera("1 0.5", "5"), Player.Screen());
    }

    [Fact]
    public void Zoom()
    {
        Play("type 2", "click start", "click zoomout", "click zoomout", "click zoomout", "click zoomin");
        // Three zoom-outs and one zoom-in are expected to give 5·2^0.2, about 5.743, to four
        // decimals.
        Assert.Equal(5 * Math.Pow(2, 0.2), Find<UnityEngine.Camera>("Main Camera").orthographicSize, 4);
    }

    [Fact]
    public void BackToMenuThenStartBuildsAFreshMap()
    {
        Play("click load", MapFile("00", "12"), "click menu");
        Assert.Equal(("menu", "size: 8\n"), (SceneManager.ActiveScene, Player.Screen()));
        // Returning to the menu is expected to reset the "load" preference, so the next start
        // builds a fresh 8 by 8 ground map.
        Assert.Equal(0, PlayerPrefs.GetInt("load"));
        Player.Command("click start");
        Assert.Equal(8, Find<global>("global").mapsize);
        Assert.Equal(1, Find<Tile>("7,7").TileType);
    }

    [Fact]
    public void RoadMaskTable_LoneStraightCornerTAndCross()
    {
        Play("click load", MapFile("1010", "0001", "1010", "0000"));
        Assert.Equal("ground0 road0 ground0 road10\nroad1 road10 road1 ground0\nground0 road0 ground0 road0\nroad1 road8 road1 road4\n"
            + Camera("0 0", "5"), Player.Screen());
    }

    [Fact]
    public void SizeIsClampedTo1To99AndWrittenBackOnlyWhenClamped()
    {
        Play("type 0");
        // 0 clamps to 1; 150 clamps to 99 and "+" cannot raise it. "x" reads as 1. "007" is not
        // clamped, so the field keeps the typed text while mapsize becomes 7.
        Assert.Equal(("size: 1\n", 1), (Player.Screen(), Find<global>("global").mapsize));
        Play("type 150", "click +");
        Assert.Equal(("size: 99\n", 99), (Player.Screen(), Find<global>("global").mapsize));
        Play("type x", "click -");
        Assert.Equal(("size: 1\n", 1), (Player.Screen(), Find<global>("global").mapsize));
        Play("type 007");
        Assert.Equal(("size: 007\n", 7), (Player.Screen(), Find<global>("global").mapsize));
    }

    [Fact]
    public void ZoomIsHeldBetween2Point5And10()
    {
        Play(new[] { "type 2", "click start" }.Concat(Enumerable.Repeat("click zoomout", 15)).ToArray());
        // 15 zoom-outs stop at 10, and 15 zoom-ins stop at 2.5.
        Assert.EndsWith("size 10\n", Player.Screen());
        Play(new[] { "type 2", "click start" }.Concat(Enumerable.Repeat("click zoomin", 15)).ToArray());
        Assert.EndsWith("size 2.5\n", Player.Screen());
    }

    [Fact]
    public void CameraIsHeldOverTheMap()
    {
        Play("type 9", "click start", "hold Right 200", "hold W 200");
        // 200 frames each way are expected to stop at ±9 and ±4 on a size-9 map.
        Assert.EndsWith(Camera("9 4", "5"), Player.Screen());
        Play("type 9", "click start", "hold A 200", "hold Down 200");
        Assert.EndsWith(Camera("-9 -4", "5"), Player.Screen());
    }

    [Fact]
    public void ClicksAreIgnoredWhileADialogIsOpenAndWorkAfterCancel()
    {
        Play("type 2", "click start", "click road");
        // Setting GameEnabled by hand makes the press do nothing, so 0,0 stays ground. After a
        // dialog is cancelled with an empty line, presses work again.
        Find<global>("global").GameEnabled = false;
        Player.Command("press 0,0");
        Assert.Equal(1, Find<Tile>("0,0").TileType);
        Play("type 2", "click start", "click road", "click save", "", "press 0,0");
        Assert.Equal(0, Find<Tile>("0,0").TileType);
    }

    [Fact]
    public void MapFileReadsDigitsOnlyAndSkipsBlankLines()
    {
        string path = Path.GetTempFileName();
        // Blank lines and any non-digit text around the types are expected to be ignored: this
        // file loads as building, ground / ground, road.
        File.WriteAllText(path, "\n2;0 , type 1; data 0\n\n\n1;0,T: 0; D: 7\n");
        Play("click load", path);
        Assert.Equal("building0 ground0\nground0 road10\n" + Camera("0 0", "5"), Player.Screen());
    }
}
