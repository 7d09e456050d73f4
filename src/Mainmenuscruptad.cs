/*
 * Picks the opening menu panel from PlayerPrefs "continuegame" and runs the quit and feedback
 * panels. A stored 1 hides the menu panels and hands setup to
 * ButtonsScript.instance.panelssettingsadi, while 0 or a missing key shows the main menu. Escape
 * toggles the quit panel: opening it requests the quit ad and mutes, and closing it restores the
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mainmenuscruptad : MonoBehaviour
{
    public GameObject mainmenupanel, carshowroompanel, modeselectionpanel, feedbackpanel;
    public int continueint;
    /// <summary>
    /// Set in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static Mainmenuscruptad instance;

    public GameObject quitpanel;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        // Any other stored value leaves the panels as they are set in the scene.
        if (PlayerPrefs.GetInt("continuegame", 0) == 1)
        {


            mainmenupanel.SetActive(false);
            carshowroompanel.SetActive(false);
            modeselectionpanel.SetActive(false);

            // Requires ButtonsScript.instance to be assigned before this Start runs.
            ButtonsScript.instance.panelssettingsadi();

            Debug.Log("Mode slectnnn");
        }
        if (PlayerPrefs.GetInt("continuegame", 0) == 0)
        {

            mainmenupanel.SetActive(true);
            carshowroompanel.SetActive(false);
            modeselectionpanel.SetActive(false );

            Debug.Log("main menu tue");
        }
        Debug.Log("Mainmenu  intt cinitune... " + instance.continueint);

    }

    public void onquitgame()
    {
        quitpanel.SetActive(true);
        AdsManager.Instance.onlevelquitnew();

    }
    public void onquitgameyesss()
    {
         
        Application.Quit();
    }
    public void onfeedbackpanelon()
    {

        feedbackpanel.SetActive(true);

    }
    public void onfeedbackpaneloff()
    {

        feedbackpanel.SetActive(false);
    }
    public void onfeedbackpanelyeesss()
    {

    }
    public void onquitgameNooooo()
    {
        quitpanel.SetActive(false);
        AudioListener.volume = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && quitpanel.activeSelf == false)
        {
            Debug .Log ("quit");
            quitpanel.SetActive(true);
            AdsManager.Instance.onlevelquitnew();
            // Both Escape branches set the time scale to 1, whether or not the game was paused.
            Time.timeScale = 1;
            AudioListener.volume = 0;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && quitpanel.activeSelf == true)
        {
            quitpanel.SetActive(false);
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }

    }
}
