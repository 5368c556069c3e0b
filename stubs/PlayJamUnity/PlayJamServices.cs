// Stand-in for the PlayJam platform SDK (namespace PlayJamUnity): the service's events, the reply
// types it hands on, and the one request the game makes, LeaderBoard_GetTop50. No game server can be
// had here: the leaderboard is read from the JSON file that the setting PLAYJAM_LEADERBOARD names.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace PlayJamUnity
{
    // The service's replies arrive as strings on the object that holds the handler.
    public abstract class IServiceResponseHandler : MonoBehaviour
    {
        public abstract void OnTestJNI(string response);
        public abstract void OnConnectSuccess(string response);
        public abstract void LeaderBoard_GetTop50Success(string response);
        public abstract void LeaderBoard_GetRangeSuccess(string response);
        public abstract void LeaderBoard_GetNearestSuccess(string response);
        public abstract void LeaderBoard_SaveScoreSuccess(string response);
        public abstract void Game_SaveStateSuccess(string response);
        public abstract void Game_LoadStateSuccess(string response);
        public abstract void Achievement_GetAllAchievementsSuccess(string response);
        public abstract void Achievement_SetAchievementCompleteSuccess(string response);
        public abstract void Analytics_GameEventSuccess(string response);
        public abstract void InAppPurchase_GetPurchasedItemsSuccess(string response);
        public abstract void InAppPurchase_GetItemsForPurchaseSuccess(string response);
        public abstract void InAppPurchase_PurchaseItemSuccess(string response);
        public abstract void InAppPurchase_GetPurchasedItemURLSuccess(string response);
        public abstract void OnDatabaseFailed(string response);
        public abstract void OnDatabaseSuccess(string response);
        public abstract void OnDownloadSuccess(string response);
        public abstract void OnDownloadFailed(string response);
        public abstract void OnDownloadProgress(string response);
    }

    // A reply is JSON; each type keeps what it was made from.
    public class ServiceReply
    {
        public readonly JsonElement data;
        public ServiceReply(string reply) { data = JsonDocument.Parse(reply).RootElement; }
    }

    public class LeaderboardDataItem
    {
        public int position { get; set; }
        public string userPlayTag { get; set; }
        public int score { get; set; }
    }

    public class LeaderboardData : ServiceReply
    {
        public LeaderboardData(string reply) : base(reply) { }
        public LeaderboardDataItem[] GetEntries() { return data.Deserialize<LeaderboardDataItem[]>(); }
    }

    public class GameSaveData : ServiceReply { public GameSaveData(string reply) : base(reply) { } }

    public class Achievements : ServiceReply { public Achievements(string reply) : base(reply) { } }

    public class AppItems : ServiceReply
    {
        public AppItems(string reply) : base(reply) { }
        public string GetPurchaseResult() { return data.GetProperty("result").GetString(); }
    }

    public class PlayJamEvents
    {
        public event Action<string> OnLeaderBoardSaveScoreSuccess, OnGameSaveStateSuccess, OnAchievementSetAchievementCompleteSuccess,
            OnAnalyticsGameEventSuccess, OnInAppPurchasePurchaseItemSuccess, OnDatabaseFailed;
        public event Action<LeaderboardData> OnLeaderBoardGetTop50Success, OnLeaderBoardGetRangeSuccess, OnLeaderBoardGetNearestSuccess;
        public event Action<GameSaveData> OnGameLoadStateSuccess;
        public event Action<Achievements> OnAchievementGetAllAchievementsSuccess;
        public event Action<AppItems> OnInAppPurchaseGetPurchasedItemsSuccess, OnInAppPurchaseGetItemsForPurchaseSuccess, OnInAppPurchaseGetPurchasedItemURLSuccess;
        public event Action<object, string> OnDownloadSuccess, OnDownloadFailed;
        public event Action<object, int> OnDownloadProgress;

        public void __OnLeaderBoardGetTop50Success(LeaderboardData data) { OnLeaderBoardGetTop50Success?.Invoke(data); }
        public void __OnLeaderBoardGetRangeSuccess(LeaderboardData data) { OnLeaderBoardGetRangeSuccess?.Invoke(data); }
        public void __OnLeaderBoardGetNearestSuccess(LeaderboardData data) { OnLeaderBoardGetNearestSuccess?.Invoke(data); }
        public void __OnLeaderBoardSaveScoreSuccess(string response) { OnLeaderBoardSaveScoreSuccess?.Invoke(response); }
        public void __OnGameSaveStateSuccess(string response) { OnGameSaveStateSuccess?.Invoke(response); }
        public void __OnGameLoadStateSuccess(GameSaveData data) { OnGameLoadStateSuccess?.Invoke(data); }
        public void __OnAchievementGetAllAchievementsSuccess(Achievements data) { OnAchievementGetAllAchievementsSuccess?.Invoke(data); }
        public void __OnAchievementSetAchievementCompleteSuccess(string response) { OnAchievementSetAchievementCompleteSuccess?.Invoke(response); }
        public void __OnAnalyticsGameEventSuccess(string response) { OnAnalyticsGameEventSuccess?.Invoke(response); }
        public void __OnInAppPurchaseGetPurchasedItemsSuccess(AppItems items) { OnInAppPurchaseGetPurchasedItemsSuccess?.Invoke(items); }
        public void __OnInAppPurchaseGetItemsForPurchaseSuccess(AppItems items) { OnInAppPurchaseGetItemsForPurchaseSuccess?.Invoke(items); }
        public void __OnInAppPurchasePurchaseItemSuccess(string result) { OnInAppPurchasePurchaseItemSuccess?.Invoke(result); }
        public void __OnInAppPurchaseGetPurchasedItemURLSuccess(AppItems items) { OnInAppPurchaseGetPurchasedItemURLSuccess?.Invoke(items); }
        public void __OnDatabaseFailed(string response) { OnDatabaseFailed?.Invoke(response); }
        public void __OnDownloadSuccess(object download, string response) { OnDownloadSuccess?.Invoke(download, response); }
        public void __OnDownloadFailed(object download, string response) { OnDownloadFailed?.Invoke(download, response); }
        public void __OnDownloadProgress(object download, int progress) { OnDownloadProgress?.Invoke(download, progress); }
    }

    public static class PlayJamServices
    {
        public static PlayJamEvents events = new PlayJamEvents();

        class Score
        {
            public string userPlayTag { get; set; }
            public int score { get; set; }
        }

        // Answers on a later frame, as the service does, by a message to the handler's object:
        // up to 50 entries from the offset, ranked by score, or OnDatabaseFailed where the file can't be read.
        public static void LeaderBoard_GetTop50(int offset)
        {
            string method = "LeaderBoard_GetTop50Success", reply;
            try
            {
                Score[] scores = JsonSerializer.Deserialize<Score[]>(File.ReadAllText(Environment.GetEnvironmentVariable("PLAYJAM_LEADERBOARD")));
                reply = JsonSerializer.Serialize(scores.OrderByDescending(s => s.score)
                    .Select((s, i) => new LeaderboardDataItem { position = i + 1, userPlayTag = s.userPlayTag, score = s.score })
                    .Skip(offset).Take(50));
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                method = "OnDatabaseFailed";
                reply = "No leaderboard server is reachable.";
            }
            GameObject handler = GameObject.FindGameObjectWithTag("GamestickShit");
            handler.GetComponent<MonoBehaviour>().StartCoroutine(Answer(handler, method, reply));
        }

        static IEnumerator Answer(GameObject handler, string method, string reply)
        {
            yield return null;
            handler.SendMessage(method, reply);
        }
    }
}
