/*
 * Runs the in-level pause menu and exits from the level. On load it records this level's number as
 * unlocked, and Escape toggles pause. Retry and the main-menu exit both restore normal time before
 * leaving.
 */
using UnityEngine;
using System.Collections;

public class IngameMenus : MonoBehaviour {

	public GameObject PauseMenu;

	void Start () {
		// The scene name must hold an integer after its first space; the saved count only ever
		// rises to it.
		if (PlayerPrefs.GetInt ("UnlockedLevels") < int.Parse (Application.loadedLevelName.Split (' ')[1]))
		{
			PlayerPrefs.SetInt ("UnlockedLevels", int.Parse (Application.loadedLevelName.Split(' ')[1]));
		}
		if (PauseMenu.activeSelf == true) {PauseMenu.SetActive (!PauseMenu.activeSelf);}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Pause();
		}
	}


	public void Pause () {
		if (!PauseMenu.activeSelf) {
			PauseMenu.SetActive (!PauseMenu.activeSelf);
			// The menu was just activated, so the timescale is always 0.001 here.
			Time.timeScale = PauseMenu.activeSelf ? 0.001f : 1f;
		}
		else {
			StartCoroutine(Unpause());
		}
	}

	IEnumerator Unpause () {
		Time.timeScale = 1f;
		PauseMenu.GetComponent<Animator> ().SetTrigger("Disabled");
		// The timescale was reset first, so this scaled wait lasts half a real second while the
		// Disabled animation plays.
		yield return new WaitForSeconds(0.5f);
		PauseMenu.SetActive (false);
	}

	public void FixTimescale () {
		Time.timeScale = 1f;
	}

	public void MainMenu () {
		BGMusicManager.instance.LevelSelected ("Mainmenu");
		FixTimescale ();
	}

	public void Retry () {
		StartCoroutine (SameLevel ());
		FixTimescale ();
	}

	IEnumerator SameLevel () {
		yield return new WaitForSeconds (0.5f);
		TransitionScript.instance.ReverseTransition ();
		yield return new WaitForSeconds (2.5f);
		// Reloads the current scene after the half-second delay plus the 2.5-second transition.
		Application.LoadLevel (Application.loadedLevel);
	}



}
