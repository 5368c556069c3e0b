/*
 * Controller-driven level picker. While an overworld is assigned and a joystick is connected, the
 * stick cycles an index through the overworld's level icons and the reticle eases toward the
 * chosen one. Fire1 either plays the level or confirms an open popup, and Fire2 releases the
 * selection lock.
 */
using UnityEngine;

public class LevelSelectReticle : MonoBehaviour {

	public static LevelSelectReticle instance;
	public GameObject Overworld;
	public int N;
	private LevelIcon[] Levels;
	private bool Switched;
	private bool selectedSomething;

	void Start () {
		instance = this;
	}

	/// <summary>
	/// Must be called after Overworld is set, because FixedUpdate indexes Levels.
	/// </summary>
	public void UpdateSelectables () {
		Levels = Overworld.GetComponentsInChildren <LevelIcon>();
	}

	void FixedUpdate () {

		if (Overworld && !selectedSomething) {
			if (Input.GetJoystickNames().Length > 0) {
			transform.position = Vector3.Lerp (transform.position, Levels[N].transform.position + new Vector3 (0f, -0.25f, 0f), 0.25f);
				// Switched allows one step per stick push and clears only when the stick returns
				// inside ±0.5.
				if (Input.GetAxisRaw ("Vertical") > 0.5f && !Switched) {
					Switched = true;
					N++;
					// Wraps around, e.g. with 4 icons N goes from 3 back to 0.
					if (N > Levels.Length-1) {
						N = 0;
					}
				}

				if (Input.GetAxisRaw ("Vertical") < -0.5f && !Switched) {
					Switched = true;
					N--;
					if (N < 0) {
						N = Levels.Length-1;
					}
				}

				if (Input.GetAxisRaw ("Vertical") < 0.5f && Input.GetAxisRaw ("Vertical") > -0.5f && Switched) {
					Switched = false;
				}

			}
		}
	}

	void Update () {

		if (Overworld) {
			if (Input.GetJoystickNames().Length > 0) {
				if (Input.GetButtonDown ("Fire1") && MainMenuLevelSelect.instance.Selected) {
					// Freezes reticle movement in FixedUpdate until Fire2 is pressed.
					selectedSomething = true;
					if (Overworld.GetComponent<LevelSelectPopupManager> ().Popup.activeSelf) {
						Overworld.GetComponent<LevelSelectPopupManager> ().Popup.GetComponent<LevelSelectPopup> ().PlayLevel ();
					}
					else {
						Levels[N].GetComponent<AnimatedButton> ().ClickThisShit ();
					}
				}

				if (Input.GetButtonDown ("Fire2")) {
					selectedSomething = false;
				}
			}
		}

		if (!Overworld) {
			// Clearing Overworld resets the choice to the first icon.
			N = 0;
		}
	}
}
