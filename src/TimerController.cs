/*
 * Counts down the level clock, shows it as minutes and seconds, and once it reaches zero stops,
 * shows the win or lose clipboard and stores the result against CashManager's goal. Its buttons
 * start coroutines that pick the next level, main menu or a reload.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimerController : MonoBehaviour {
	
	public static TimerController instance;
	public float timeinMS;
	public TimeSpan timespan;
	public TextMesh timetext;
	public bool StopTimer = false;
	public GameObject WinLose;
	public GameObject Stamp;
	public GameObject NextLevelButton;
	
	void Start(){
		instance = this;
		WinLose.SetActive(false);
	}
	
	void FixedUpdate(){
		//decrease timer
		if(timeinMS > 0 && !StopTimer){
			// Takes off 10 per physics step, whatever the step's real length.
			timeinMS -= 10;
		}
		
		//display timelimit
		timespan = TimeSpan.FromMilliseconds(timeinMS);
		// Only the Minutes and Seconds parts are shown, with a leading zero under 10: 65000 ms
		// shows as 1:05.
		if(timespan.Seconds >= 10){
			timetext.text = timespan.Minutes + ":" + timespan.Seconds;
		}
		else{
			timetext.text = timespan.Minutes + ":0" + timespan.Seconds;
		}
		
		//time is running out, the level has ended, calculate per cash goal if you failed or not
		if(timeinMS <= 0){
			StopTimer = true;
			StartCoroutine(SetClipboardOn());
			DialogManager.instance.DisableSelf();
			if(CashManager.instance.CashGoal <= CashManager.instance.CurrentCash){
				PlayerPrefs.SetString("PromotionText", "PROMOTED");
			}
			else{
				PlayerPrefs.SetString("GradeLetter", "F");
				PlayerPrefs.SetString("PromotionText", "FIRED");
				NextLevelButton.SetActive(false);
			}
		}
	}
	
	
	IEnumerator SetClipboardOn(){
		// A wrecked car gets a one second delay before the clipboard shows.
		if(HPBar.instance.CurrentHP <= 0){
			yield return new WaitForSeconds(1);
		}
		else{
			yield return new WaitForEndOfFrame();
		}
		WinLose.SetActive(true);
	}
	
	public void NextLevelPressed(){
		StartCoroutine(NextLevel());
	}
	
	public void RetryPressed(){
		
		StartCoroutine(SameLevel());
	}
	
	public void MainMenuPressed(){
		StartCoroutine(MainMenu());
	}
	
	IEnumerator NextLevel(){
		if(Application.levelCount > Application.loadedLevel + 1){
			// Expects scene names like "Level 3" and asks for "Level 4"; past the last scene index
			// it goes to the main menu.
			BGMusicManager.instance.LevelSelected("Level " + (int.Parse(Application.loadedLevelName.Split(' ')[1])+1));
		}
		else{
			BGMusicManager.instance.LevelSelected("Mainmenu");
		}
		yield return null;
	}
	
	IEnumerator MainMenu(){
		BGMusicManager.instance.LevelSelected("Mainmenu");
		yield return null;
	}
	
	IEnumerator SameLevel(){
		
		TransitionScript.instance.ReverseTransition();
		// Waits for the transition to play before reloading the current scene.
		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel(Application.loadedLevel);
	}
}
