/*
 * Moves this object between the points in selections, with index N changed by the arrow buttons,
 * the horizontal axis or touch swipes. Each frame the object eases toward the chosen point and its
 * position snaps to a 1/25 grid. The frame loop also hides the arrow at either end and fades an
 * overlay in while N is 2. Escape closes open popups in a fixed order. Fire1 enters selection mode
 * and Fire2 leaves it. Start awards achievements from saved data for levels 1 to 20.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLevelSelect : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so the last instance to start is the one held here.
	/// </summary>
	public static MainMenuLevelSelect instance;

	public Transform[] selections;

	public GameObject SelectionReticle;
	public GameObject[] Arrows;

	/// <summary>
	/// Every path that changes N clamps it to 0..selections.Length-1. At 0, Fire1 does nothing and
	/// the left arrow is hidden.
	/// </summary>
	public int N;
	/// <summary>
	/// Latch so that one push of the axis moves N by only one step. It clears when the axis returns
	/// inside ±0.5.
	/// </summary>
	private bool Switched;
	/// <summary>
	/// Adds up horizontal touch movement in pixels while a finger is down. It is checked and reset
	/// once the touch ends.
	/// </summary>
	private float touchlength;
	public bool Selected;

	private Sprite defaultsprite;

	public GameObject EscapePopup;
	public GameObject SettingsPopup;
	public Renderer World2Overlay;

	private Color colw2;

	void Start () {
		colw2 = World2Overlay.material.GetVector("_TintColor");
		instance = this;
		transform.position = selections[N].transform.position + new Vector3(0,0,-10);
		defaultsprite = Arrows[1].GetComponent<SpriteRenderer>().sprite;
		string t = string.Empty;
		int m = 0;
		for (int i=1;i<=20;i++)
		{
			// The joined string equals twenty A's only if every level's grade is exactly "A". A
			// level with no saved grade adds nothing, so the check fails.
			t += PlayerPrefs.GetString("Level "+i+"BestGrade");
			m += PlayerPrefs.GetInt("Level " + i + " Fgotten");
		}
		if (t == "AAAAAAAAAAAAAAAAAAAA")
		{
			BGMusicManager.instance.CompleteAchievement ("ACHIEVEMENT_ID_ALL_A_GRADES");
		}
		if (m == 20)
		{
			BGMusicManager.instance.CompleteAchievement ("ACHIEVEMENT_ID_ALL_F_COLLECTED");
		}
	}

	public void ScrollLeft()
	{
		Switched = true;
		N--;
		if (N < 0)
		{
			N = 0;
		}
	}

	public void OpenWebsite(string url)
	{
		Application.OpenURL (url);
	}

	public void ScrollRight()
	{
		Switched = true;
		N++;
		if (N > selections.Length - 1)
		{
			N = selections.Length - 1;
		}
	}


	/// <summary>
	/// Each call closes one popup at a time: settings first, then escape, level select, and locked
	/// level. The escape popup opens only when none of them is open.
	/// </summary>
	public void OpenEscPopup()
	{
		if (SettingsPopup.activeSelf)
		{
			SettingsPopup.SetActive (false);
		}
		else if (EscapePopup.activeSelf)
		{
			EscapePopup.SetActive (false);
		}
		else if (LevelSelectPopup.instance && LevelSelectPopup.instance.gameObject.activeSelf)
		{
			LevelSelectPopup.instance.gameObject.SetActive (false);
		}
		else if (LockedLevelPopup.instance && LockedLevelPopup.instance.gameObject.activeSelf)
		{
			LockedLevelPopup.instance.gameObject.SetActive (false);
		}
		else
		{
			N = 0;
			EscapePopup.SetActive (true);
		}
	}

	public void OpenOptionsMenu()
	{
		if (SettingsPopup.activeSelf)
		{
			SettingsPopup.SetActive (false);
		}
		else
		{
			SettingsPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Selected becomes true only once this frame ends, so the rest of this frame's Update still
	/// runs as unselected.
	/// </summary>
	IEnumerator SetSelected()
	{
		yield return new WaitForEndOfFrame ();
		Selected = true;
	}

	// Update is called once per frame
	void Update () {

		// The overlay fades in at 1 alpha per second and fades out five times faster. For example,
		// going from 1 to 0 takes 0.2 s.
		if (N == 2)
		{
			if (colw2.a < 1)
			{
				colw2.a += Time.deltaTime;
			}
			World2Overlay.material.SetVector ("_TintColor", colw2);
		}
		else
		{
			if (colw2.a > 0)
			{
				colw2.a -= Time.deltaTime * 5;
			}
			World2Overlay.material.SetVector ("_TintColor", colw2);
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (N != 0)
			{
				OpenEscPopup ();
			}
			else
			{
				OpenEscPopup();
			}
		}

		if (Input.GetButtonDown("Fire1") && N != 0 && !Selected)
		{
			if (Input.GetJoystickNames().Length > 0)
			{
				// Places the reticle 0.25 units below the first level of the current selection.
				SelectionReticle.transform.position = selections[N].GetComponent<LevelSelectPopupManager>().FirstLevel.transform.position + new Vector3 (0, -0.25f, 0);

				SelectionReticle.GetComponent<LevelSelectReticle> ().Overworld = selections[N].gameObject;
				SelectionReticle.GetComponent<LevelSelectReticle> ().UpdateSelectables ();
			}
			StartCoroutine (SetSelected ());
		}

		if (N == 0)
		{
			Arrows[0].GetComponent<SpriteRenderer>().sprite = null;
			Arrows[1].GetComponent<SpriteRenderer>().sprite = defaultsprite;
		}
		else if (N == selections.Length - 1)
		{
			Arrows[0].GetComponent<SpriteRenderer>().sprite = defaultsprite;
			Arrows[1].GetComponent<SpriteRenderer>().sprite = null;
		}
		else
		{
			Arrows[0].GetComponent<SpriteRenderer>().sprite = defaultsprite;
			Arrows[1].GetComponent<SpriteRenderer>().sprite = defaultsprite;
		}

		if (Input.GetButtonDown("Fire2") && Selected)
		{

			if (selections[N].GetComponent<LevelSelectPopupManager> ().Popup.activeSelf || selections[N].GetComponent<LevelSelectPopupManager> ().LockedPopup.activeSelf)
			{
				selections[N].GetComponent<LevelSelectPopupManager> ().ClosePopup ();
			}
			else
			{
				// Parks the reticle far away from the scene.
				SelectionReticle.transform.position = new Vector3 (1000f, 1000f, 0f);
				SelectionReticle.GetComponent<LevelSelectReticle> ().Overworld = null;
				Selected = false;
			}
		}

		if (!Selected)
		{
			if (Input.GetAxisRaw ("Horizontal") > .5f && !Switched)
			{
				Switched = true;
				N++;
				if (N > selections.Length - 1)
				{
					N = selections.Length - 1;
				}
			}
			if (Input.GetAxisRaw ("Horizontal") < - .5f && !Switched)
			{
				Switched = true;
				N--;
				if (N < 0)
				{
					N = 0;
				}
			}

			if (Input.GetAxisRaw ("Horizontal") < .5f && Input.GetAxisRaw ("Horizontal") > - .5f && Switched)
			{
				Switched = false;
			}
		}


		if(Input.touchCount > 0)
		{
			// The object moves opposite to the finger and rounds to 1/25 units. For example, a
			// delta of 10 px with dt 0.02 gives Round(-10)/25 = -0.4.
			transform.position += new Vector3(Mathf.Round(-Input.GetTouch(0).deltaPosition.x * Time.deltaTime * 2 * 25) / 25, 0, 0);
			touchlength += Input.GetTouch(0).deltaPosition.x;
		}
		else
		{
			// Screen.width/15 uses integer division, so a 1920 px screen needs more than 128 px.
			// Swiping left past this raises N, and swiping right lowers it.
			if (-touchlength > Screen.width / 15)
			{
				N++;
				if (N > selections.Length - 1)
				{
					N = selections.Length - 1;
				}
			}
			if (-touchlength < -Screen.width / 15)
			{
				N--;
				if (N < 0)
				{
					N = 0;
				}
			}
			touchlength = 0;
			int snap = 25;
			// Covers 10% of the remaining distance each frame, so the speed depends on the frame
			// rate.
			transform.position = Vector3.Lerp(transform.position, selections[N].transform.position + new Vector3(0,0,-10), 0.1f);
			transform.position = new Vector3(Mathf.Round(transform.position.x * snap) / snap, Mathf.Round(transform.position.y * snap) / snap, Mathf.Round(transform.position.z * snap) / snap);
		}
	}
}
