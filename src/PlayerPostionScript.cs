/*
 * Ranks the player among all AI cars each frame by sorting (waypoint number, distance to next
 * checkpoint) pairs in ascending order, and shows the result as "position / total". OnTriggerStay
 * moves the player's waypoint and target checkpoint forward and counts distinct checkpoints into
 * LevelSuccessScript. When Elemination is set, the next Update removes the last-ranked AI car, or
 * fails the player if the player is last, and then clears the flag. In modes 1 and 4, coins are
 * paid once after a result flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerPostionScript : MonoBehaviour
{

	// Use this for initialization
	public int WayPoint;
	public float DistanceRemain;
	public int PlayerPostion;
	public GameObject NextCheck;
	public List<List<float>> sortedList;
	public string ss;
	public Text postionText;
	public GameObject position_bg;
	RCC_AICarController[] AICar;



    public bool Elemination;
	LevelSuccessScript levelSuccess;

	public bool add_time;
	HashSet<string> reached = new HashSet<string>();
    /// <summary>
    /// Guards the coin payout so it happens once per scene.
    /// </summary>
    int count = 0;
    void Start()
	{
        count = 0;
        add_time = false;
        AICar = FindObjectsOfType<RCC_AICarController>();
		NextCheck = FindObjectOfType<RCC_AIWaypointsContainer>().transform.GetChild(0).gameObject;
		levelSuccess = FindObjectOfType<LevelSuccessScript>();
		Invoke("ActiveText",10f);

	}
    
	void ActiveText(){
		if (GameControllerScript.whichlevel != 3) {
			position_bg.SetActive (true);
		}
		postionText.gameObject.SetActive (true);
	}

    // Update is called once per frame
    void Update()
	{

		ss = AICar.Length.ToString();
		DistanceRemain = Vector3.Distance(NextCheck.transform.position, transform.position);

		// Row 0 is the player and rows 1..n are the AI cars, each stored as (waypoint number,
		// remaining distance).
		float[,] elem_array = new float[AICar.Length+1,2];

		elem_array[0,0] = WayPoint;
		elem_array[0,1] = DistanceRemain;

		for (int a = 1 ; a <= AICar.Length ; a++){
			elem_array[a,0] = AICar[a-1].wayPointName;
			elem_array[a,1] = AICar[a-1].RemainsDistance;
		}
		float[,] sortedElements = Sort(elem_array);
		
        // A player at (3, 12) among AI cars at (3, 5) and (4, 2) sorts to (3,5), (3,12), (4,2),
        // giving position 2.
        for (int a = 0 ; a < AICar.Length+1 ; a++){
			if(sortedElements[a,0] == WayPoint && sortedElements[a,1] == DistanceRemain){
				
					PlayerPostion = a+1;
					break;
				
			}
		}
		if (Elemination) {
			// If the last sorted row is the player, the player is eliminated: driving stops, the
			// results show as a failure, and this component removes itself.
			if (sortedElements [AICar.Length, 0] == WayPoint && sortedElements [AICar.Length, 1] == DistanceRemain) {
				Debug.Log ("Fail");
				LevelSuccessScript.game_failed = true;
				gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;
			    levelSuccess.AddCar (gameObject);
				levelSuccess.ShowLevelCompleteDialogElemination ();
				FindObjectOfType<LevelSuccessScript>().LevelCompletText.text = "Level Fail";
				FindObjectOfType<LevelSuccessScript>().LevelCompletText.color = Color.red;
				Destroy (this);
				Elemination = false;

			} else {

				for (int a = 0; a < AICar.Length; a++) {
					if (sortedElements[AICar.Length,0] == AICar[a].wayPointName && sortedElements[AICar.Length,1] == AICar[a].RemainsDistance ) {
						levelSuccess.AddCar (AICar [a].gameObject);
						AICar [a].gameObject.SetActive (false);

						// FindObjectsOfType skips inactive objects, so the car just hidden drops
						// out of the list.
						AICar = FindObjectsOfType<RCC_AICarController> ();
						// When no AI car remains, the player is added to the results and the level
						// counts as won.
						if(AICar.Length == 0)
						{
							LevelSuccessScript.game_succed = true;
							levelSuccess.AddCar (gameObject);
							levelSuccess.ShowLevelCompleteDialogElemination ();


							if (PlayerPrefs.GetInt (GameControllerScript.whichlevel + "Unlock") <= ButtonsScript .Levels +1 ) {

                                PlayerPrefs.SetInt(GameControllerScript.whichlevel + "Unlock" , ButtonsScript .Levels  + 1 );


                            }

						}

						Elemination = false;
						break;
					}
				}
			}

		}
		

		if (GameControllerScript.whichlevel != 3) {
			postionText.text = PlayerPostion.ToString () + " / " + (AICar.Length + 1);
		}

        if (GameControllerScript.whichlevel == 1) {

			if (LevelSuccessScript.game_succed == true || LevelSuccessScript.game_failed == true)
			{
				
				if (count < 1) {
				if (PlayerPostion == 1)
				{
					// The mode 1 payout adds GameControllerScript.score plus 1000, 500, 300 or 100
					// for places 1–4. For example, 2000 coins, a score of 150 and place 2 give
					// 2650.
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + 1000 + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);
				}
				else if (PlayerPostion == 2)
				{
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + 500 + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);
				}
				else if (PlayerPostion == 3)
				{
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + 300 + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);
				


				}

				else if (PlayerPostion == 4){
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + 100 + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);

				}
				else
				{
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + gold ;
					PlayerPrefs.SetInt("coins", coinsAdding);

				}
					count = count + 1;
				}

			}
		}




        if (GameControllerScript.whichlevel == 4 ) {
			if (LevelSuccessScript.game_succed == true || LevelSuccessScript.game_failed == true)
			{
				if (count < 1) {
				// Mode 4 pays the bonus only to first place. Second place gets the score alone,
				// and other places get nothing.
				if (PlayerPostion == 1)
				{
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score + 1000 + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);
				}
				else if (PlayerPostion == 2)
				{
					int gold = PlayerPrefs.GetInt("coins");
					var coinsAdding = GameControllerScript . score  + gold;
					PlayerPrefs.SetInt("coins", coinsAdding);
				}
					count++;
				}
			}
		}
	}


	void OnTriggerStay(Collider other)
	{
		if (other.tag == "checkPoint") {
			try{
				// Checkpoints are named by number and counted down: touching "5" sets WayPoint to
				// 4 and targets sibling "3". A non-numeric name or a missing sibling throws and is
				// printed, and WayPoint may already have changed.
				WayPoint = int.Parse(other.name) - 1;
				// OnTriggerStay fires every physics step, so the set keeps each checkpoint counted
				// only once.
				if (reached.Add(other.name)) {
					levelSuccess.totalGetCheckPoints++;
				}
				NextCheck = other.transform.parent.Find((WayPoint - 1).ToString()).gameObject;
			}
			catch(Exception ex){
				print (ex.Message);
			}
		}
	}


	/// <summary>
	/// Copies the rows into a jagged array, sorts them with ArrayComparer and writes them back, so
	/// the input array itself is changed and returned.
	/// </summary>
	public T[,] Sort<T>(T[,] data) where T : IComparable
	{
		T[][] jaggedData = new T[data.GetLength(0)][];
		for (int x = 0; x < data.GetLength(0); x++)
		{
			jaggedData[x] = new T[data.GetLength(1)];
			for (int y = 0; y < data.GetLength(1); y++)
			{
				jaggedData[x][y] = data[x, y];
			}
		}

		Array.Sort(jaggedData, new ArrayComparer<T>());

		for (int x = 0; x < data.GetLength(0); x++)
		{
			for (int y = 0; y < data.GetLength(1); y++)
			{
				data[x, y] = jaggedData[x][y];
			}
		}
		return data;
	}

	public class ArrayComparer<T> : IComparer<T[]> where T : IComparable
	{
		/// <summary>
		/// Compares rows element by element, and the first unequal element decides, so column 0
		/// takes priority over column 1.
		/// </summary>
		public int Compare(T[] x, T[] y)
		{
			Comparer<T> comparer = Comparer<T>.Default;
			for (int i = 0; i < x.Length; i++)
			{
				int result = comparer.Compare(x[i], y[i]);
				if (result != 0)
					return result;
			}
			return 0;
		}
	}
}
