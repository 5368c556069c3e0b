/*
 * Starts the Play Games platform on the logo screen and tries sign-in unless an earlier attempt
 * saved a failure flag. After the bleep plays, it loads the next scene two seconds later.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class LogoScript : MonoBehaviour 
{
    public AudioClip Bleep;
	void Start () 
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        if (PlayerPrefs.GetInt("SignInFailed") == 0)
        {
            Social.localUser.Authenticate((bool success) =>
            {

                if (!success)
                {
                    PlayerPrefs.SetInt("SignInFailed", 1);
                }

            });
        }

	}
	
    public void PlaySound()
    {
        AudioManagerScript.instance.PlayClip(Bleep, transform.position, 1,1);

        StartCoroutine(nextlevel());
    }
    IEnumerator nextlevel()
    {
        yield return new WaitForSeconds(2f);
        // Loads the scene with the next build index.
        Application.LoadLevel(Application.loadedLevel + 1);

    }
}
