/*
 * Opens a file picker from the menu and, once a file is chosen, records its path and the load flag
 * in PlayerPrefs so Map.Start builds the map from that file.
 */
using UnityEngine;
using SimpleFileBrowser;



public class LoadButton : MonoBehaviour
{
    public void LoadFile()
    {
        FileBrowser.AddQuickLink("Users", @"C:\Users", null);
        FileBrowser.ShowLoadDialog(Success, null, FileBrowser.PickMode.Files, false, @"C:\", "map.txt", "Load", "select");
    }


    // Start is called before the first frame update
    void Start()
    {

    }



    public void Success(string[] paths)
    {
        PlayerPrefs.SetString("path", paths[0]);
        PlayerPrefs.SetInt("load", 1);
        LoadSceneMain();
    }

    public void LoadSceneMain()
    {
        PlayerPrefs.SetInt("load", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
    }

}
