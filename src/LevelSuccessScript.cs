/*
 * Records cars crossing the finish trigger in order with their times, judges success or failure
 * for the mode in GameControllerScript.whichlevel, and fills and shows a results panel.
 * OnTriggerEnter stores each new Player or Enemy car and calls LevelComplete, which branches by
 * mode and uses CheckPointLevelComplete for mode 3. Elimination results arrive through AddCar and
 * ShowLevelCompleteDialogElemination instead. ShowSuccessPanel is reached through Invoke and mutes
 * the sound, pauses the game and requests ads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSuccessScript : MonoBehaviour {


	/// <summary>
	/// Finishing order: OnTriggerEnter fills slots from 0 upward, and AddCar fills them from the
	/// last slot downward.
	/// </summary>
	public GameObject[] totalCar;

    public Material[] Skybox;
	/// <summary>
	/// Finish times in seconds, parallel to totalCar and measured from StartTime.
	/// </summary>
	public float[] carTime;
	/// <summary>
	/// Static result flags read by other scripts such as PlayerPostionScript. Start resets them
	/// because statics outlive a scene load.
	/// </summary>
	public static bool game_succed = false;
	int index;
	public int PlayerPosition;
	public GameObject anim;

	/// <summary>
	/// Distinct checkpoints the player has touched, incremented by PlayerPostionScript.
	/// CheckPointLevelComplete needs 4.
	/// </summary>
	public int totalGetCheckPoints;
	public static bool game_failed;

	public float start_time;
	public static bool start_varible;

	public GameObject Panel;

	public Text LevelCompletText;

	public int levelfailcount;
    public int provadrop;

    /// <summary>
    /// Start sets this to three seconds after scene start, so a car crossing at Time.time 45.2
    /// records 42.2.
    /// </summary>
    private float StartTime =2;
	
	// Use this for initialization
	void Start () {
        // Restores the sound, time scale and static flags that ShowSuccessPanel or a previous run
        // may have changed.
        AudioListener.volume = 1;
		Time.timeScale = 1;
		game_succed = false;
		game_failed = false;
		IsgameOver = false;
		Adshow = false;
        start_varible = false;

        StartTime = Time.time +3;



        // Panel children form rows of four (rank, car label, time, name), and row r starts at
        // child r*4. Mode 4 drops rows 3–4 and mode 3 drops rows 2–4. Destroy takes effect after
        // the frame, so child indices do not shift inside the loop.
        if (GameControllerScript.whichlevel == 4) {
			for (int a = 3; a < 5; a++) {
				Destroy (Panel.transform.GetChild (a * 4).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 1).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 2).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 3).gameObject);

			}

			var x = UnityEngine.Random.Range (0, totalCar.Length);
		} else if (GameControllerScript.whichlevel == 3) {
			Panel.transform.GetChild (2).GetComponent<Text> ().text = "CheckPoints";
			for (int a = 2; a < 5; a++) {
				Destroy (Panel.transform.GetChild (a * 4).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 1).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 2).gameObject);
				Destroy (Panel.transform.GetChild (a * 4 + 3).gameObject);

			}
		}

    }
	
	// Update is called once per frame
	void Update () {

		// In mode 2, while start_varible is set, the running time is written every frame into the
		// four slots starting at index.
		if (GameControllerScript.whichlevel == 2) {
			if (start_varible == true) {
				start_time = StartTime;
				carTime [index] = Time.time - start_time;
				carTime [index + 1] = Time.time - start_time;
				carTime [index + 2] = Time.time - start_time;
				carTime [index + 3] = Time.time - start_time;
			}
		}

    }

	public void OnTriggerEnter(Collider hit){
		

		if (hit.transform.root.tag == "Player") {
			Debug.Log ("Hit by player Endss");
		}

		Debug.Log ("ON Trigger Enterrr");

		// Exceptions, such as reading past the end of totalCar or carTime, are printed instead of
		// propagating.
		try{
		if (hit.transform.root.tag == "Player" || hit.transform.root.tag == "Enemy")
		{
			// Cars already recorded are ignored, so a car whose colliders enter the trigger again
			// is placed only once.
			for (int a = 0; a <= index; a++)
			{
				if (totalCar[a] == hit.transform.root.gameObject)
				{
					return;
				}
			}



			totalCar [index] = hit.transform.root.gameObject;
				// Mode 1 writes the time into this slot and the next three, and each later
				// finisher overwrites from its own slot. A player at 40 fills slots 0–3, and an AI
				// at 42 then fills slots 1–4.
				if (GameControllerScript.whichlevel == 1) {
					carTime[index] = Time.time - StartTime;
					carTime[index + 1] = Time.time - StartTime;
					carTime[index + 2] = Time.time - StartTime;
					carTime[index + 3] = Time.time - StartTime;

				} else {
					carTime[index] = Time.time - StartTime;
				}

				if (hit.transform.root.tag == "Player") {
					PlayerPosition = index + 1;
					anim.SetActive (true);
				}

				index++;

			LevelComplete ();
		}
		}catch(Exception ex){
			print (ex.Message);
		}
	}

	public void LevelComplete(){
		if (GameControllerScript.whichlevel == 1) {

			try{
			// Mode 1 succeeds when the player finished first or second. The || skips reading slot
			// 1 when slot 0 is the player.
			if(totalCar[0].tag == "Player" || totalCar[1].tag == "Player"){
				Invoke("ShowSuccessPanel",0.5f);
				Debug.Log ("success");
				game_succed = true;
				// Unlock progress is stored under the level number plus "Unlock". It is raised to
				// ButtonsScript.Levels + 1 when it is not already above Levels.
				if (PlayerPrefs.GetInt (GameControllerScript.whichlevel + "Unlock") <= ButtonsScript .Levels) {
                    PlayerPrefs.SetInt(GameControllerScript.whichlevel + "Unlock" , ButtonsScript .Levels  + 1 );
                    }

			}else {
				game_failed = true;
                Invoke ("ShowSuccessPanel",.5f);
                 LevelCompletText.text = "    Level Fail";
				LevelCompletText.color = Color.red;
			}
			
				// Fills up to four rows from slots 0–3 and stops at the first empty slot. The rank
				// shown equals the row number.
				int rank = 1;
			for(int a = 1; a < 5 ; a++){
					if (totalCar [a - 1] == null) {
						return;
					}
				Panel.transform.GetChild (a * 4).GetComponent<Text> ().text = rank.ToString();
					if (totalCar [a - 1].tag == "Player") {
						// The car label is the name of the material on the renderer at child path
						// 8/0/0, minus its last ten characters.
						Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);
                    Invoke ("ShowSuccessPanel",1f);
					} else {
						Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);

					}
				Panel.transform.GetChild (a * 4 + 2).GetComponent<Text> ().text = carTime[a-1].ToString ();
					Panel.transform.GetChild (a * 4 + 3).GetComponent<Text> ().text = totalCar [a - 1].name;
					rank += 1;


			}

			}catch(Exception ex){

				print (ex.Message);

			}
			
		} else if (GameControllerScript.whichlevel == 2) {
		} else if (GameControllerScript.whichlevel == 3) {
			// CheckPointLevelComplete returns early after its first call, so later finishers do
			// not change the result.
			CheckPointLevelComplete (totalCar [0]);

		} else if(GameControllerScript.whichlevel == 4){

			if (totalCar [0].tag == "Player") {
				Invoke("ShowSuccessPanel",0f);
				Debug.Log ("success");
				game_succed = true;
				if (PlayerPrefs.GetInt (GameControllerScript.whichlevel + "Unlock") <= ButtonsScript .Levels) {

                    PlayerPrefs.SetInt(GameControllerScript.whichlevel + "Unlock" , ButtonsScript .Levels  + 1 );

                }

            } else {
                Invoke("ShowSuccessPanel", 0f);
                Debug.Log ("fail");
				game_failed = true;
				LevelCompletText.text = "    Level Fail";
                LevelCompletText.color = Color.red;
            }

			int rank = 1;
			for(int a = 1; a < 3 ; a++){
				if (totalCar [a - 1] == null) {
					return;
				}
				Panel.transform.GetChild (a * 4).GetComponent<Text> ().text = rank.ToString();
				if (totalCar [a - 1].tag == "Player") {
					Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);
					Invoke ("ShowSuccessPanel",1f);

				} else {
					Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);

				}
				Panel.transform.GetChild (a * 4 + 2).GetComponent<Text> ().text = carTime[a-1].ToString();
				Panel.transform.GetChild (a * 4 + 3).GetComponent<Text> ().text = totalCar [a - 1].name;
				rank += 1;


			}

				
		}
	}

    public void onlevelcompleteadsadi() {
        AdsManager.Instance.onlevelcompletenew();
    }

    private void ShowSuccessPanel() {
        // Adshow lets the ad, fail-count and pause logic run once per scene, even though several
        // Invoke calls reach this method.
        if (!Adshow) {
            Adshow = true;
            if (game_succed) {
                Invoke("onlevelcompleteadsadi", 0.3f);
                Invoke("ontimescalezeroadi", 1f);
                AudioListener.volume = 0;
            }
            else if (game_failed) {
                Debug.Log("game_failed");
                Debug.Log("Level Fail Count.." + levelfailcount);
                // Failures are counted across sessions under "drop1". On the third failure the
                // fail ad is requested and the count drops by 3, so a stored 2 becomes 3, shows
                // the ad, and is saved as 0.
                levelfailcount = PlayerPrefs.GetInt("drop1") + 1;
                PlayerPrefs.SetInt("drop1", levelfailcount);

                if (levelfailcount == 0) {
                    Debug.Log("Fail Count  0000");
                }

                if (levelfailcount == 1) {
                    Debug.Log("Fail Count 1111");
                }
                if (levelfailcount == 2) {
                    Debug.Log("Fail Count 222");
                }
       
                if (levelfailcount == 3) {
                    Debug.Log("Fail Count 333");
                    Invoke("onlevelfailadsadi", 0.3f);
                levelfailcount = PlayerPrefs.GetInt("drop1") - 3;
                    PlayerPrefs.SetInt("drop1", levelfailcount);

                }
                if (levelfailcount >= 4) {
                    Debug.Log("Fail Count 4444 se gretarer");

                }
                Invoke("ontimescalezeroadi", 1f);
                AudioListener.volume = 0;
            }
        }
        // Panel activation sits outside the Adshow guard and repeats on every call.
        Panel.transform.parent.gameObject.SetActive(true);
    }

    public void onlevelfailadsadi() {

        AdsManager.Instance.onlevelFailnew();
    }
    public void ontimescalezeroadi() {
        Time.timeScale = 0;
    }

	bool IsgameOver;
	bool Adshow;
	/// <summary>
	/// Fills row 1 (children 4–7) for the given car and judges the checkpoint mode. For example, 3
	/// collected checkpoints show "3 / 4" and fail, and so does timeLeft at 0 or below.
	/// </summary>
	public void CheckPointLevelComplete(GameObject Car){

		if (IsgameOver)
			return;
		Panel.transform.GetChild (4).GetComponent<Text> ().text = "1";
		Panel.transform.GetChild (5).GetComponent<Text> ().text = Car.transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, Car.transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);
		Invoke ("ShowSuccessPanel", 1f);
		Panel.transform.GetChild (6).GetComponent<Text> ().text = totalGetCheckPoints + " / 4";
		Panel.transform.GetChild (7).GetComponent<Text> ().text = Car.name;

		if (totalGetCheckPoints < 4 || GameControllerScript.timeLeft <= 0) {
			Debug.Log("Checkdfhj");
			game_failed = true;

            LevelCompletText.text = "    Level Fail";
			LevelCompletText.color = Color.red;
		} else {
			game_succed = true;
			if (PlayerPrefs.GetInt (GameControllerScript.whichlevel + "Unlock") <= ButtonsScript .Levels) {

                PlayerPrefs.SetInt(GameControllerScript.whichlevel + "Unlock" , ButtonsScript .Levels  + 1 );

            }
		}
		IsgameOver = true;

	}

	/// <summary>
	/// Number of cars placed by AddCar, counted from the end of totalCar.
	/// </summary>
	int carIndex = 0;
	/// <summary>
	/// Ignores a car that is already present. Otherwise the first call fills the last slot and the
	/// next call the slot before it, so earlier eliminations rank lower.
	/// </summary>
	public void AddCar(GameObject LastCar){
		for (int a = 0; a < totalCar.Length; a++) {
			if (totalCar [a] == LastCar) {
				return;
			}
		}

		totalCar [(totalCar.Length - 1) - carIndex] = LastCar;
		carIndex++;
	}
	/// <summary>
	/// Shows slots 0–3 as rows 1–4, skipping empty slots, and marks failure when the player is in
	/// any row but the first.
	/// </summary>
	public void ShowLevelCompleteDialogElemination(){
		
		int rank = 1;
		for(int a = 1; a < 5 ; a++){
			if (totalCar [a - 1] != null) {
				Panel.transform.GetChild (a * 4).GetComponent<Text> ().text = a.ToString ();
				if (totalCar [a - 1].tag == "Player") {
					Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);
					if (a != 1) {
						game_failed = true;
                        LevelCompletText.text = "   Level Fail";
                        LevelCompletText.color = Color.red;

                    }

				} else {
					Panel.transform.GetChild (a * 4 + 1).GetComponent<Text> ().text = totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Substring (0, totalCar [a - 1].transform.GetChild (8).GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().material.name.Length - 10);

				}
				Panel.transform.GetChild (a * 4 + 2).GetComponent<Text> ().text = carTime [a - 1].ToString ();
				Panel.transform.GetChild (a * 4 + 3).GetComponent<Text> ().text = totalCar [a - 1].name;
				rank += 1;

			}
		}
		

		anim.SetActive (true);

		Invoke ("ShowSuccessPanel", 1f);
	}

	
}
