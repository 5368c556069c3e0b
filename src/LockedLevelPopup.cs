/*
 * One component serves two popups: a locked-level notice that registers itself as the shared
 * instance, or an exit prompt whose Accept quits the game. Escape hides either.
 */
using UnityEngine;

public class LockedLevelPopup : MonoBehaviour {

	public TextMesh Text;
	public bool ExitPopup;
	public static LockedLevelPopup instance;


	void Start () {
		if (!ExitPopup)	 {
			Text.text = "You need to\n complete previous\n levels before you\n can play this one.";
			instance = this;
		}
		else {
			Text.text = "Do you want to\nexit the game?";
		}
	}

	public void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Dismiss();
		}
	}

	public void Dismiss () {
		gameObject.SetActive (false);
	}

	public void Accept () {
		Application.Quit ();
	}
}
