/*
 * Puts the car marker beside the icon of the last played level on start, and with a controller
 * connected eases it toward the level-select reticle.
 */
using UnityEngine;

public class LastPlayedCar : MonoBehaviour {

	void Start () {
		if (PlayerPrefs.GetString ("LastLevelPlayed") != string.Empty) {
			transform.position = GameObject.Find(PlayerPrefs.GetString ("LastLevelPlayed")).transform.position + new Vector3 (-0.25f, -1.25f, 0f);
		}
	}
	
	void Update () {
		if (Input.GetJoystickNames().Length > 0) {
			if (LevelSelectReticle.instance.Overworld) {
				// Each frame covers a tenth of the remaining gap.
				transform.position = Vector3.Lerp (transform.position, LevelSelectReticle.instance.transform.position + new Vector3 (0f, -1.25f, 0f), 0.1f);
			}
		}
	}
}
