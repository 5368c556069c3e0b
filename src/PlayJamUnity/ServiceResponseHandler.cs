/*
 * Takes the string replies passed to its override methods and forwards each one to the matching
 * PlayJamServices.events trigger. Leaderboard, load-state, achievement-list and purchase replies
 * are parsed into their data objects first. Save-score, save-state, achievement-complete,
 * analytics and database-failure replies pass through as plain strings. Package and resource
 * download replies both funnel into OnDownloadSuccess, and every download event is raised with
 * null as its first argument. Start keeps a single copy alive across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayJamUnity;

namespace PlayJamUnity
{
	public class ServiceResponseHandler : IServiceResponseHandler
	{
		void Start()
		{
			// With exactly one tagged object present, this one is kept across scene loads. Any
			// other count destroys this object, so a second copy from a reloaded scene removes
			// itself.
			if(GameObject.FindGameObjectsWithTag("GamestickShit").Length == 1)
				DontDestroyOnLoad(this);
			else
				Destroy(gameObject);
		}

		public override void OnTestJNI(string response)
		{
			Debug.Log ("TestJNI Success! " + response);
			return;
		}
		
		public override void OnConnectSuccess(string response)
		{
			Debug.Log ("OnConnectSuccess");
			Debug.Log (response);
		}

		public override void LeaderBoard_GetTop50Success(string response)
		{
			PlayJamServices.events.__OnLeaderBoardGetTop50Success (new LeaderboardData (response));
		}

		public override void LeaderBoard_GetRangeSuccess(string response)
		{
			PlayJamServices.events.__OnLeaderBoardGetRangeSuccess (new LeaderboardData (response));
		}

		public override void LeaderBoard_GetNearestSuccess(string response)
		{
			PlayJamServices.events.__OnLeaderBoardGetNearestSuccess (new LeaderboardData (response));
		}

		public override void LeaderBoard_SaveScoreSuccess(string response)
		{
			PlayJamServices.events.__OnLeaderBoardSaveScoreSuccess (response);
		}

		public override void Game_SaveStateSuccess(string response)
		{
			PlayJamServices.events.__OnGameSaveStateSuccess (response);
		}

		public override void Game_LoadStateSuccess(string response)
		{
			PlayJamServices.events.__OnGameLoadStateSuccess (new GameSaveData (response));
		}

		public override void Achievement_GetAllAchievementsSuccess(string response)
		{
			PlayJamServices.events.__OnAchievementGetAllAchievementsSuccess (new Achievements (response));
		}

		public override void Achievement_SetAchievementCompleteSuccess(string response)
		{
			PlayJamServices.events.__OnAchievementSetAchievementCompleteSuccess (response);
		}

		public override void Analytics_GameEventSuccess(string response)
		{
			PlayJamServices.events.__OnAnalyticsGameEventSuccess (response);
		}

		public override void InAppPurchase_GetPurchasedItemsSuccess(string response)
		{
			PlayJamServices.events.__OnInAppPurchaseGetPurchasedItemsSuccess (new AppItems(response));
		}

		public override void InAppPurchase_GetItemsForPurchaseSuccess(string response)
		{
			PlayJamServices.events.__OnInAppPurchaseGetItemsForPurchaseSuccess (new AppItems(response));
		}


		public override void InAppPurchase_PurchaseItemSuccess(string response)
		{
			// Only the purchase result taken from the parsed items is passed on. The other
			// purchase replies send the whole AppItems.
			PlayJamServices.events.__OnInAppPurchasePurchaseItemSuccess(new AppItems(response).GetPurchaseResult());
		}

		public override void InAppPurchase_GetPurchasedItemURLSuccess(string response)
		{
			PlayJamServices.events.__OnInAppPurchaseGetPurchasedItemURLSuccess(new AppItems(response));
		}	
		
		
		public override void OnDatabaseFailed(string response)
		{
			PlayJamServices.events.__OnDatabaseFailed (response);
		}
		
		public override void OnDatabaseSuccess(string response)
		{
			// Database success replies are only logged and are not raised as events.
			Debug.Log(response);
		}

		/// <summary>
		/// Package and resource downloads share one success path, so listeners can't tell them
		/// apart from the event alone.
		/// </summary>
		public void OnDownloadPackageSuccess(string response)
		{
			OnDownloadSuccess(response);
		}
		
		public void OnDownloadResourceSuccess(string response)
		{
			OnDownloadSuccess(response);
		}

		public override void OnDownloadSuccess(string response)
		{
			PlayJamServices.events.__OnDownloadSuccess(null, response);
		}
		
		public override void OnDownloadFailed(string response)
		{
			PlayJamServices.events.__OnDownloadFailed(null, response);
		}
		
		public override void OnDownloadProgress(string response)
		{
			// The reply is comma-separated, and only the second field is used as the progress
			// value, so "a,42" reports 42. Fewer than two fields throws IndexOutOfRangeException,
			// and a non-numeric field throws FormatException.
			string[] values = response.Split(',');
			PlayJamServices.events.__OnDownloadProgress(null, Int32.Parse(values[1]));
		}

	}
}
