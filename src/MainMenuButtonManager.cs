/*
 * Lets the player retry Play Games sign-in from the menu; the SignInFailed flag it writes, shared
 * with LogoScript, decides each frame whether the sign-in button shows.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
public class MainMenuButtonManager : MonoBehaviour
{
    public GameObject SignInButton;

	// Use this for initialization
	void Start () 
    {

	
	}

    public void GPlusSignin()
    {
        
        Social.localUser.Authenticate((bool success) =>
        {

            if (!success)
            {
                PlayerPrefs.SetInt("SignInFailed", 1);
            }
            else if (success)
                PlayerPrefs.SetInt("SignInFailed", 0);


        });
    }

	// Update is called once per frame
	void Update () 
    {
        SignInButton.SetActive(PlayerPrefs.GetInt("SignInFailed") == 1);
	}
}
