/*
 * Returns to the menu scene, clearing the load flag first.
 */
using UnityEngine;

public class LoadMenu : MonoBehaviour
{
    public void loadMenu()
    {
        PlayerPrefs.SetInt("load", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }
}
