/*
 * Builds and owns the diamond-shaped grid of tile objects, either fresh from the size stored in
 * PlayerPrefs or from a saved text file, and keeps road tiles' indices matched to their
 * neighbours. Tiles call TestRoad after each click, which rescans the whole grid. Saving and
 * loading go through file dialogs; GameEnabled is cleared while a dialog is open and set again by
 * the success and cancel callbacks.
 */
using SimpleFileBrowser;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Map : MonoBehaviour
{
    public SpriteGroup MySpriteGroup;
    /// <summary>
    /// Sizes only the placeholder grid on a load; otherwise it is replaced by the stored map size.
    /// </summary>
    private int mapsize = 10;
    /// <summary>
    /// Static, so the grid belongs to the class rather than to one Map, and the static
    /// convertMapToString can read it.
    /// </summary>
    static GameObject[,] TileMap; // set in code
    public GameObject TilePrefab; // set in inspector
    private Vector2 HoverdTile;
    public global MyGlobalVariables;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(PlayerPrefs.GetInt("load"));
        if (PlayerPrefs.GetInt("load") == 1)
        {
            // A placeholder array of the default size is created so DeleteMap in
            // StringFromFile has something to walk.
            TileMap = new GameObject[mapsize, mapsize];
            Debug.Log(PlayerPrefs.GetString("path"));
            StringFromFile(new string[] { PlayerPrefs.GetString("path") });
        }
        else
        {
            // GetInt returns 0 for a missing key, which would give an empty grid.
            MyGlobalVariables.mapsize = PlayerPrefs.GetInt("mapsize");
            HoverdTile = new Vector2(-1, -1);
            mapsize = MyGlobalVariables.mapsize;
            // Shifting left by mapsize-1 centres the diamond on x=0: with mapsize 10, tile (0,0)
            // lands at x=-9, (9,9) at x=9, and (9,0) and (0,9) at y=4.5 and -4.5.
            transform.position = new Vector3(-mapsize + 1, 0, 0);
            TileMap = new GameObject[mapsize, mapsize];
            for (int row = 0; row < mapsize; row++)
            {
                for (int col = 0; col < mapsize; col++)
                {
                    TileMap[row, col] = Instantiate(TilePrefab);
                    // Each step in row moves right one unit and up half a unit, and each step in
                    // col moves right one unit and down half a unit.
                    TileMap[row, col].transform.position = new Vector3(
                        row + col + this.transform.position.x,
                        row * 0.5f - col * 0.5f - this.transform.position.y,
                        0
                    );
                    Tile t = TileMap[row, col].GetComponent<Tile>();
                    t.spriteGroup = MySpriteGroup;
                    t.SetTileData(0);
                    t.SetType(1);
                    t.ParentMap = this;
                    TileMap[row, col].name = row.ToString() + "," + col.ToString();
                }
            }
        }
        TestRoad();
    }
    public void TestRoad()
    {
        // Indexed by the 4-bit neighbour mask built below, one entry for each of the 16
        // combinations.
        int[] DataMap = new int[] {10,0,1,5
                                ,0,0,2,6
                                ,1,3,1,9
                                ,4,7,8,10 };
        for (int row = 0; row < TileMap.GetLength(0); row++)
        {
            for (int col = 0; col < TileMap.GetLength(1); col++)
            {
                if (TileMap[row, col].GetComponent<Tile>().TileType == 0)
                {
                    int DataNum = 0;
                    // A road at col+1 adds 2, row+1 adds 1, col-1 adds 8 and row-1 adds 4, and
                    // edges count as no road; e.g. roads at col+1 and row-1 give 6, so the tile
                    // gets DataMap[6] = 2, while an isolated road gets DataMap[0] = 10.
                    if (col + 1 < TileMap.GetLength(1) && TileMap[row, col + 1].GetComponent<Tile>().TileType == 0)
                    {
                        DataNum += 2;
                    }
                    if (row + 1 < TileMap.GetLength(0) && TileMap[row + 1, col].GetComponent<Tile>().TileType == 0)
                    {
                        DataNum++;
                    }
                    if (col - 1 >= 0 && TileMap[row, col - 1].GetComponent<Tile>().TileType == 0)
                    {
                        DataNum += 8;
                    }
                    if (row - 1 >= 0 && TileMap[row - 1, col].GetComponent<Tile>().TileType == 0)
                    {
                        DataNum += 4;
                    }
                    TileMap[row, col].GetComponent<Tile>().SetTileData(DataMap[DataNum]);
                }
            }
        }
    }


    private void SetTile(int row, int col, int tiledata, int tiletype)
    {
        TileMap[row, col].GetComponent<Tile>().SetTileData(tiledata);
        TileMap[row, col].GetComponent<Tile>().SetType(tiletype);
    }


    public void WriteToFile()
    {
        // Cleared so tile clicks behind the dialog are ignored; WriteMapToFile or cancel sets it
        // again.
        MyGlobalVariables.GameEnabled = false;
        FileBrowser.AddQuickLink("Users", @"C:\Users", null);
        FileBrowser.ShowSaveDialog(WriteMapToFile, cancel, FileBrowser.PickMode.Files, false, @"C:\", "map.txt", "Save As", "Save");

    }

    void WriteMapToFile(string[] paths)
    {
        // The dialog has closed, so clicks work again even when the file can't be written.
        MyGlobalVariables.GameEnabled = true;
        Debug.Log(paths[0]);
        StreamWriter sw = new StreamWriter(paths[0], false);
        sw.WriteLine(convertMapToString());
        sw.Close();
    }

    /// <summary>
    /// Writes one line per row, with cells like "T: 0; D: 6" joined by commas, e.g. "T: 1; D: 0,T:
    /// 0; D: 10\nT: 1; D: 0,T: 1; D: 0" for a 2×2 map; CreateMapFromString reads this back.
    /// </summary>
    static string convertMapToString()
    {
        string returnstring = "";
        for (int row = 0; row < TileMap.GetLength(0); row++)
        {
            if (row > 0)
            {
                returnstring += "\n";
            }
            for (int col = 0; col < TileMap.GetLength(1); col++)
            {
                Tile ct = TileMap[row, col].GetComponent<Tile>();
                string tempstring = "T: " + ct.TileType + "; D: " + ct.TileData;
                if (col != TileMap.GetLength(1) - 1)
                {
                    tempstring += ",";
                }
                returnstring += tempstring;
            }
        }
        return returnstring;
    }

    public void LoadFile()
    {
        MyGlobalVariables.GameEnabled = false;
        FileBrowser.AddQuickLink("Users", @"C:\Users", null);
        FileBrowser.ShowLoadDialog(StringFromFile, cancel, FileBrowser.PickMode.Files, false, @"C:\", "map.txt", "Load", "select");
    }

    void StringFromFile(string[] paths)
    {
        // The dialog has closed, so clicks work again even when the file can't be read.
        MyGlobalVariables.GameEnabled = true;
        Debug.Log(paths[0]);
        StreamReader sr = new StreamReader(paths[0], false);
        // WriteLine's trailing line break leaves an empty last entry, removed by the filter below;
        // any carriage return left over is dropped later by the digit filtering.
        string[] Filecontent = sr.ReadToEnd().Split('\n');
        sr.Close();
        List<string> CleanedList = new List<string>();

        for (int i = 0; i < Filecontent.Length; i++)
        {
            if (Filecontent[i] != null && Filecontent[i] != "")
            {
                CleanedList.Add(Filecontent[i]);
            }
        }
        Filecontent = CleanedList.ToArray();
        Debug.Log(Filecontent.Length);

        // The old tiles go only once the file's map is built, so a bad cell leaves the map as it was.
        GameObject[,] OldMap = TileMap;
        try
        {
            CreateMapFromString(Filecontent);
        }
        catch
        {
            // TileMap now holds the partly built grid, so its tiles are destroyed before the old
            // array is restored and the exception is rethrown.
            DeleteMap(TileMap);
            TileMap = OldMap;
            throw;
        }
        DeleteMap(OldMap);
    }

    /// <summary>
    /// The line count sets both dimensions, so the grid is taken as square; a line with more cells
    /// than there are lines, or a cell with no ';', throws and StringFromFile rolls it back.
    /// </summary>
    void CreateMapFromString(string[] MapString)
    {
        int length = MapString.Length;
        transform.position = new Vector3(-length + 1, 0, 0);
        TileMap = new GameObject[length, length];
        for (int row = 0; row < length; row++)
        {
            string[] TempRow = MapString[row].Split(',');
            for (int col = 0; col < TempRow.Length; col++)
            {
                string[] TempCol = TempRow[col].Split(';');
                string TempType = "";
                // Keeps only digit characters, so "T: 12" gives 12 and a minus sign is dropped.
                for (int i = 0; i < TempCol[0].Length; i++)
                {
                    if (char.IsNumber(TempCol[0][i]))
                    {
                        TempType += TempCol[0][i];
                    }
                }
                Debug.Log(TempType);
                // int.Parse throws on a cell with no digits, and StringFromFile keeps the old map.
                int tempTypeint = int.Parse(TempType);
                string TempData = "";
                for (int i = 0; i < TempCol[1].Length; i++)
                {
                    if (char.IsNumber(TempCol[1][i]))
                    {
                        TempData += TempCol[1][i];
                    }
                }
                int tempDataint = int.Parse(TempData);
                TileMap[row, col] = Instantiate(TilePrefab);
                TileMap[row, col].transform.position = new Vector3(
                    row + col + this.transform.position.x,
                    row * 0.5f - col * 0.5f - this.transform.position.y,
                    0
                );
                Tile t = TileMap[row, col].GetComponent<Tile>();
                t.spriteGroup = MySpriteGroup;
                t.SetTileData(tempDataint);
                t.SetType(tempTypeint);
                t.ParentMap = this;
                TileMap[row, col].name = row.ToString() + "," + col.ToString();
            }
        }
        TestRoad();
        // Set only once the grid is complete, so camera bounds follow the loaded size.
        MyGlobalVariables.mapsize = length;
    }

    /// <summary>
    /// Destroys every object in the array and clears its entries; Unity carries out the destroy at
    /// the end of the frame.
    /// </summary>
    void DeleteMap(GameObject[,] Tiles)
    {
        for (int row = 0; row < Tiles.GetLength(0); row++)
        {
            for (int col = 0; col < Tiles.GetLength(1); col++)
            {
                GameObject.Destroy(Tiles[row, col]);
                Tiles[row, col] = null;
            }
        }
    }

    /// <summary>
    /// Cancel callback for both the save and load dialogs.
    /// </summary>
    void cancel()
    {
        MyGlobalVariables.GameEnabled = true;
    }

}
