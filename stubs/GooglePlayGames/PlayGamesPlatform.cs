// Stand-in for the Google Play Games plug-in: the platform the game activates for sign-in,
// scores, achievements and the leaderboard UI. It is the engine stand-in's Local platform under
// Google's name: there is no account on this machine, so sign-in answers false.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // An empty board shows all leaderboards.
        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("PlayGamesPlatform: ShowLeaderboardUI " + (board == string.Empty ? "(all)" : board));
        }
    }
}
