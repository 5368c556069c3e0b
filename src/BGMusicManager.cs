using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class BGMusicManager : MonoBehaviour {

    public static BGMusicManager instance;

    void Awake()
    {
        // One survives scene loads; a later copy destroys itself.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        AudioSource music = gameObject.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("BGMusic");
        music.loop = true;
        music.Play();
    }

    public static void SpawnSelf()
    {
        new GameObject("BGMusicManager").AddComponent<BGMusicManager>();
    }

    public void LevelSelected(string scene)
    {
        StartCoroutine(LoadScene(scene));
    }

    IEnumerator LoadScene(string scene)
    {
        TransitionScript.instance.ReverseTransition();
        // The wait gives the reverse transition time to play before the scene loads.
        yield return new WaitForSeconds(2.5f);
        Application.LoadLevel(scene);
    }

    public void SubmitScore(string level, int score)
    {
        Social.ReportScore(score, level, (bool success) => { });
    }

    public void CompleteAchievement(string id)
    {
        Social.ReportProgress(id, 100, (bool success) => { });
    }

    public void ShowLeaderboard(string level)
    {
        // An empty name shows all leaderboards.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(level);
    }
}
