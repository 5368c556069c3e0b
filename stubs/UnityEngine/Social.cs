// Stand-in for the engine (UnityEngine.Social, UnityEngine.SocialPlatforms): the game-services front.
// Each call is written through Debug.Log with its values, so a run shows what the game sent.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    // The platform in use until another is activated. No account is signed in on this machine, so
    // sign-in answers false; only a test sets AccountOnDevice. A report while not signed in answers false.
    public class Local : ISocialPlatform, ILocalUser
    {
        public static bool AccountOnDevice;
        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = AccountOnDevice;
            Debug.Log(GetType().Name + ": sign-in " + (authenticated ? "succeeded" : "failed, no account on this device"));
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log(GetType().Name + ": ReportScore " + score + " to " + board + (authenticated ? string.Empty : ", not signed in"));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log(GetType().Name + ": ReportProgress " + achievementID + " " + progress + (authenticated ? string.Empty : ", not signed in"));
            callback(authenticated);
        }
    }
}
