/*
 * Shows one leaderboard row. Start resets the rect's scale to one and shifts it -100 on z, then
 * clears the three labels. Half a second later it copies the public strings into those labels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LeaderboardInputPanel : MonoBehaviour {
	public string PlayerName;
	public string Score;
	public string LevelName;

	public Text PlayerNameInput;
	public Text ScoreInput;
	public Text LevelNameInput;

	void Start () {
		// SetParent keeps world position by default, which can change the local scale, so the
		// scale is set back to one here.
		gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
		gameObject.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(0,0,-100);

		PlayerNameInput.text = string.Empty;
		ScoreInput.text = string.Empty;
		LevelNameInput.text = string.Empty;
		StartCoroutine(FillIn());
	}
	IEnumerator FillIn()
	{
		yield return new WaitForSeconds(0.5f);
		PlayerNameInput.text = PlayerName;
		// A Score of "1200" shows as "1200$". An empty LevelName still shows "- ".
		ScoreInput.text = Score + "$";
		LevelNameInput.text = "- "+LevelName;
	}
}
