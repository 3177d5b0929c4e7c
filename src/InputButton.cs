/*
 * Keeps a numeric input field within 1 to 99 for the map size and mirrors the value into the
 * shared global object. It then stores the value in PlayerPrefs before loading the main scene,
 * where Map.Start reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputButton : MonoBehaviour
{
    public global MyGlobalVariables;
    public InputField MyinputField;

    /// <summary>
    /// Clamps to 1..99 and rewrites the field only when clamping happens, e.g. 0 becomes 1 and 150
    /// becomes 99.
    /// </summary>
    public int CheckText(int num)
    {

        if (num < 1)
        {
            num = 1;
            MyinputField.text = num.ToString();
        }
        if (num > 99)
        {
            num = 99;
            MyinputField.text = num.ToString();
        }
        return num;
    }

    public void Increase()
    {
        clickOff();
        MyinputField.text = CheckText(int.Parse(MyinputField.text) + 1).ToString();
        
    }

    public void Decrease()
    {
        clickOff();
        MyinputField.text = CheckText(int.Parse(MyinputField.text) - 1).ToString();
    }

    public void clickOff()
    {
        int num;
        if (!(int.TryParse(MyinputField.text, out num)))
        {
            MyinputField.text = "1";
            num = 1;
        }
        MyGlobalVariables.mapsize = CheckText(num);
    }

    public void LoadSceneMain()
    {
        PlayerPrefs.SetInt("mapsize", int.Parse(MyinputField.text));
        PlayerPrefs.SetInt("load", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
    }

}
