/*
 * Drives one level-select icon whose number is the second word of its object name, such as 3 from
 * "Level 3". It stays locked while the saved UnlockedLevels count is below that number, and the
 * icon whose number equals the count plays an unlock animation once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LevelIcon : MonoBehaviour
{
    public bool Locked;
    public GameObject PreviousLevel;
    public GameObject NextLevel;
    public TextMesh LevelTag;

    private bool Played;

	// Use this for initialization
	void Start () 
    {

         if(PlayerPrefs.GetInt("UnlockedLevels") < int.Parse(gameObject.name.Split(' ')[1]))
         {
             LevelTag.text = string.Empty;
             Locked = true;
         }
         else
         {
             LevelTag.text = gameObject.name.Split(' ')[1];
         }


        // Level 1 is always opened, and it seeds UnlockedLevels with 1 when the saved count was
        // below that.
        if(gameObject.name == "Level 1" && Locked)
        {
            Locked = false;
            LevelTag.text = "1";
            PlayerPrefs.SetInt("UnlockedLevels", 1);
        }
		
		if(Locked)
		{
			GetComponent<AnimatedButton>().EventName = "OpenLockedPopup";
			GetComponent<Animator>().SetBool("Locked", true);
		}
	}

    /// <summary>
    /// Shows the locked state for 1.25 seconds, then sets LatestUnlock and clears Locked.
    /// LatestUnlock is reset 0.1 seconds later, so it acts as a brief pulse.
    /// </summary>
    IEnumerator PlayUnlockAnim()
    {
		GetComponent<AnimatedButton>().EventName = "OpenPopup";
        GetComponent<Animator>().SetBool("Locked", true);
        yield return new WaitForSeconds(1.25f);
        GetComponent<Animator>().SetBool("LatestUnlock", true);
        GetComponent<Animator>().SetBool("Locked", false);
        
        yield return new WaitForSeconds(0.1f);
         GetComponent<Animator>().SetBool("LatestUnlock", false);

    }
	
	// Update is called once per frame
	void Update () 
    {
		
		if(Locked)
		{

			GetComponent<AnimatedButton>().EventName = "OpenLockedPopup";
			GetComponent<Animator>().SetBool("Locked", true);
		}
        if (Locked == false && 
            (PlayerPrefs.GetInt("UnlockedLevels") == int.Parse(gameObject.name.Split(' ')[1]) && 
            !Played)
            )
        {
            StartCoroutine(PlayUnlockAnim());
            Played = true;
        }
	}
}
