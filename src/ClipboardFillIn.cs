/*
 * Shows the end-of-level results and updates saved progress, all through PlayerPrefs. Enabling the
 * object starts StartFill, which grades the run from the trash can and mailbox counts and unlocks
 * the next level. It then reveals money, pedestrians, trash cans, mailboxes, grade and promotion
 * text one at a time with rising-pitch blips. Along the way it stores a per-level high score and
 * best grade, keyed by the loaded level's name, and finally fires the Animator's "Ended" trigger.
 * The level name must have an integer as its second space-separated word.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClipboardFillIn : MonoBehaviour {

    public UnityEngine.UI.Text MoneyV;
    public UnityEngine.UI.Text PedV;
    public UnityEngine.UI.Text TrashcanV;
    public UnityEngine.UI.Text MailboxV;

    public UnityEngine.UI.Text PromotionText;
    public UnityEngine.UI.Text GradeLetter;

    public AudioClip[] promotedfiredAudio;
    public AudioClip blipselect;

    

    /// <summary>
    /// The texts are cleared here; StartFill writes nothing until its 1.5-second wait has passed,
    /// so this clearing does not wipe its output.
    /// </summary>
    void Start () {
        PlayerPrefs.SetString("LastLevelPlayed", Application.loadedLevelName);
        MoneyV.text = string.Empty;
        PedV.text = string.Empty;
        TrashcanV.text = string.Empty;
        MailboxV.text = string.Empty;
        PromotionText.text = string.Empty;
        GradeLetter.text = string.Empty;
    }

    void OnEnable()
    {
        StartCoroutine ("StartFill");
    }
   	
    /// <summary>
    /// The ranking lets grades be compared by number. Any other string gives 0, so the first real
    /// grade stored for a level always counts as better.
    /// </summary>
    int GradeToNumber(string grade)
    {
        switch(grade)
        {
            case "F":
                return 1;
            case "E":
                return 4;
            case "D":
                return 5;
            case "C":
                return 7;
            case "B":
                return 8;
            case "A":
                return 10;
            default:
                return 0;
        }
    }

	static Dictionary<string, int> fr;
    IEnumerator StartFill ()
    {
		// An F already stored keeps its F, unlocks nothing and sets the level's " Fgotten" flag.
		if (PlayerPrefs.GetString ("GradeLetter") != "F") {

			// For "Level 3", the second word parses to 3, so UnlockedLevels is raised to 4 unless
			// it is already at least 4.
			if (PlayerPrefs.GetInt ("UnlockedLevels") < int.Parse(Application.loadedLevelName.Split(' ') [1]) + 1) {
				PlayerPrefs.SetInt("UnlockedLevels", int.Parse(Application.loadedLevelName.Split(' ')[1]) + 1);
			}
            
            // For example, 2 trash cans and 4 mailboxes make 6, which falls below 10 and gives a
            // C.
            int Value = PlayerPrefs.GetInt("TrashCans") + PlayerPrefs.GetInt("Mailboxes");
			// 15 or more hits gives an E, the lowest grade short of being fired.
			if (Value < 3) {
				PlayerPrefs.SetString ("GradeLetter", "A");
			}
			else if (Value < 5) {
				PlayerPrefs.SetString ("GradeLetter", "B");
			}
			else if (Value < 10) {
				PlayerPrefs.SetString ("GradeLetter", "C");
			}
			else if (Value < 15) {
				PlayerPrefs.SetString ("GradeLetter", "D");
			}
			else {
				PlayerPrefs.SetString ("GradeLetter", "E");
			}
				
		}
		else {
			PlayerPrefs.SetInt(Application.loadedLevelName + " Fgotten", 1);
		}

        yield return new WaitForSeconds(1.5f);
        MoneyV.text = PlayerPrefs.GetInt("Money") + "$";
        // The score is submitted on every run, whether or not it beats the stored high score.
        BGMusicManager.instance.SubmitScore(Application.loadedLevelName, PlayerPrefs.GetInt("Money"));
        if (PlayerPrefs.GetInt("Money") > PlayerPrefs.GetInt(Application.loadedLevelName + "HS"))
        {
            PlayerPrefs.SetInt(Application.loadedLevelName + "HS", PlayerPrefs.GetInt("Money"));
        }
        // Each later reveal raises the blip pitch by 0.2, from 1 up to 1.6.
        AudioManagerScript.instance.PlayClip(blipselect, transform.position, 1, 1);
        yield return new WaitForSeconds(0.5f);
        PedV.text = PlayerPrefs.GetInt("Peds") + "";
        AudioManagerScript.instance.PlayClip(blipselect, transform.position, 1.2f, 1);
        yield return new WaitForSeconds(0.5f);
        TrashcanV.text = PlayerPrefs.GetInt("TrashCans") + "";
        AudioManagerScript.instance.PlayClip(blipselect, transform.position, 1.4f, 1);
        yield return new WaitForSeconds(0.5f);
        MailboxV.text = PlayerPrefs.GetInt("Mailboxes") + "";
        AudioManagerScript.instance.PlayClip(blipselect, transform.position, 1.6f, 1);
        yield return new WaitForSeconds(0.5f);
        GradeLetter.text = PlayerPrefs.GetString("GradeLetter");
        // The pitch for the grade is rank/20 + 0.6, so an A plays at 1.1 and an F at 0.65.
        AudioManagerScript.instance.PlayClip(blipselect, transform.position, (GradeToNumber(PlayerPrefs.GetString("GradeLetter"))/20f)+0.6f, 1);
        if(GradeToNumber(PlayerPrefs.GetString("GradeLetter")) > GradeToNumber(PlayerPrefs.GetString(Application.loadedLevelName + "BestGrade")))
        {
            PlayerPrefs.SetString(Application.loadedLevelName + "BestGrade", PlayerPrefs.GetString("GradeLetter"));
        }
        yield return new WaitForSeconds(0.5f);
        PromotionText.text = PlayerPrefs.GetString("PromotionText");
        // The comparison ignores case. Element 0 plays for "promoted" and element 1 for "fired",
        // while any other text plays no clip.
        if(PlayerPrefs.GetString("PromotionText").ToLower() == "promoted")
        {
            AudioManagerScript.instance.PlayClip(promotedfiredAudio[0], transform.position, 1, 1);
        }
        if(PlayerPrefs.GetString("PromotionText").ToLower() == "fired")
        {
            AudioManagerScript.instance.PlayClip(promotedfiredAudio[1], transform.position, 1, 1);
        }

           GetComponent<Animator>().SetTrigger("Ended");
    }
}
