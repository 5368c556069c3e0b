/*
 * Handles first-run name entry. While no name is saved, the input field is reselected every frame.
 * Once SetUsername stores a name, the object turns itself off. On devices whose model contains the
 * word ouya, it sets 1280x720 fullscreen and skips the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PlayNameInput : MonoBehaviour {
	
	bool Ouya = false;
	void Start () 
	{
		Application.targetFrameRate = 60;
		if(findString(SystemInfo.deviceModel.ToLower(), "ouya", " "))
		{
			Screen.SetResolution(1280, 720, true, 60);
			Ouya = true;
		}
	}
	/// <summary>
	/// Matches whole words only: "ouya console" matches, but "ouyaconsole" doesn't. Each separator
	/// character splits the string.
	/// </summary>
	bool findString (string baseString, string stringToFind, string separator) 
	{
		foreach(string s in baseString.Split(separator.ToCharArray()))
		{
		  if (s.Equals(stringToFind))
			{
				return true;
			}
		}
		return false;
	}


	
	// Update is called once per frame
	void Update () 
	{
		if(PlayerPrefs.GetString("PlayerName") == string.Empty && !Ouya)
		{
			GetComponent<InputField>().Select();
			GetComponent<InputField>().ActivateInputField();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void SetUsername(string Name)
	{
		PlayerPrefs.SetString("PlayerName", Name);

	}
}
