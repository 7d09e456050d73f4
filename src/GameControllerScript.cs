using UnityEngine;

/// <summary>
/// Holds the chosen mode and counts the level's time down; in mode 2 each time the count runs out
/// the last car is eliminated and the count starts again.
/// </summary>
public class GameControllerScript : MonoBehaviour
{
    public static int whichlevel;
    public static float timeLeft;
    public static int score;

    public float levelTime = 60;

    void Start()
    {
        timeLeft = levelTime;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (whichlevel == 2)
        {
            // Set here rather than in Start, since LevelSuccessScript.Start clears it.
            LevelSuccessScript.start_varible = true;
            if (timeLeft <= 0)
            {
                FindObjectOfType<PlayerPostionScript>().Elemination = true;
                timeLeft = levelTime;
            }
        }
    }
}
