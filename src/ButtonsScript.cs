using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons: a mode button picks the mode and opens the level panel; a level button starts a
/// level up to the one unlocked for that mode (PlayerPrefs "&lt;mode&gt;Unlock", counted from 0).
/// </summary>
public class ButtonsScript : MonoBehaviour
{
    public static ButtonsScript instance;
    public static int Levels;

    public GameObject levelpanel;

    void Awake()
    {
        instance = this;
    }

    public void panelssettingsadi()
    {
        levelpanel.SetActive(true);
    }

    public void onmodeselect(int mode)
    {
        GameControllerScript.whichlevel = mode;
        panelssettingsadi();
    }

    public void onlevelselect(int level)
    {
        if (level <= PlayerPrefs.GetInt(GameControllerScript.whichlevel + "Unlock"))
        {
            Levels = level;
            SceneManager.LoadScene("Gameplay");
        }
    }
}
