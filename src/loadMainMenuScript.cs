using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadMainMenuScript : MonoBehaviour {

    /// <summary>
    /// Counts down six seconds of game time before loading scene 1.
    /// </summary>
    private float totalTime = 6f;
    public Text LoadingText;
    
        
	// Use this for initialization
	void Start () {
        // Resets timeScale so the countdown runs even if a previous scene left the game paused.
        Time.timeScale = 1;
    }
	
	// Update is called once per frame
	void Update () {

        totalTime -= Time.deltaTime;
        if(totalTime < 0)
        {
            SceneManager.LoadScene(1);
           
        }
		
	}
    void showAds()
    {
    }
}
