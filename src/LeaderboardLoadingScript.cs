/*
 * Builds the on-screen top-50 list from the service's replies. LoadScores sends the request, and
 * the answer comes back through the events subscribed in Start. OnLeaderBoardGetTop50Success then
 * replaces the old rows with one prefab instance per entry under ParentToPutLeaderboardIn. A
 * database failure instead spawns a single panel whose name field holds the error text.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayJamUnity;

public class LeaderboardLoadingScript : MonoBehaviour {
	/// <summary>
	/// Start sets this to the current instance, and nothing else in the shown code assigns it.
	/// </summary>
	public static LeaderboardLoadingScript instance;

	public GameObject LeaderboardInputPrefab;
	public List<GameObject> currentLeaderboard;
	public GameObject ParentToPutLeaderboardIn;
	public GameObject ParentToTurnOn;

	public void ShowLB()
	{
		BGMusicManager.instance.ShowLeaderboard(string.Empty);
	}
	public void LoadScores()
	{
		PlayJamServices.LeaderBoard_GetTop50(0);
	}
	void Start () {
		instance = this;
		PlayJamServices.events.OnLeaderBoardGetTop50Success += OnLeaderBoardGetTop50Success;
		PlayJamServices.events.OnDatabaseFailed += OnDatabaseFailed;
	}
	void OnDestroy () {
		// The handlers would stay attached to PlayJamServices.events after this object is gone
		// unless they are removed here.
		PlayJamServices.events.OnLeaderBoardGetTop50Success -= OnLeaderBoardGetTop50Success;
		PlayJamServices.events.OnDatabaseFailed -= OnDatabaseFailed;
	}

	void OnDatabaseFailed(string error)
	{

		GameObject Obj =Instantiate(LeaderboardInputPrefab) as GameObject;
		LeaderboardInputPanel Panel = Obj.GetComponent<LeaderboardInputPanel>();
		Panel.PlayerName = error;
	}
	void OnLeaderBoardGetTop50Success(PlayJamUnity.LeaderboardData data)
	{
		LeaderboardDataItem[] Entries = data.GetEntries();
		// An empty reply clears the list.
		if(Entries.Length == 0)
		{

			if(currentLeaderboard.Count > 0)
			{
				foreach (GameObject Lb in currentLeaderboard)
				{
					Destroy (Lb);
				}
				currentLeaderboard.Clear();
			}

		}
		else
		{
			Debug.Log ("GotScores!");
			// Old rows are destroyed before new ones are made, so repeated LoadScores replies
			// don't stack lists.
			if(currentLeaderboard.Count > 0)
			{
				foreach (GameObject Lb in currentLeaderboard)
				{
					Destroy (Lb);
				}
				currentLeaderboard.Clear();
			}
	
			
			foreach (LeaderboardDataItem entry in Entries) 
			{
				GameObject Obj =Instantiate(LeaderboardInputPrefab) as GameObject;
				Obj.transform.SetParent(ParentToPutLeaderboardIn.transform);
				
				LeaderboardInputPanel Panel = Obj.GetComponent<LeaderboardInputPanel>();
				// Position 3 with tag abc gives "3. abc". The score is turned into text by
				// appending "".
				Panel.PlayerName =  entry.position + ". "+entry.userPlayTag;
				Panel.Score = entry.score+"";
				Panel.LevelName = "";
				currentLeaderboard.Add(Panel.gameObject);
				
			}
		}

	}

}
