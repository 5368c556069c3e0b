using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class DialogManager : MonoBehaviour 
{
	//Other game objects
	public static DialogManager instance;

	public GameObject Parent;
	public Sprite[] bubbles;
	public Image Speechbubble;

	public Text Speech;
	public float waittime;

    public AudioClip Textbleep;

	//Random text into sentences
	public string[] FirstPartSentence;
	public string[] SecondPartSentence;

	public string[] ResponseSentence;

	//Intialize stuff
	void Start () 
	{
		Speech.text = string.Empty;
		instance = this;

		Parent.SetActive(false);
	}
	/// <summary>
	/// StartCoroutine runs SetText up to its first yield, so waittime is already set from this
	/// sentence when the wait below is built.
	/// </summary>
	public IEnumerator StartConversation(string location)
	{
		//Pick firstpart sentence
		string s2 = FirstPartSentence[UnityEngine.Random.Range(0,FirstPartSentence.Length)];

		//add middle
		s2 += " " + location.ToUpper() + " ";

		//add secondpart sentence
		s2 += SecondPartSentence[UnityEngine.Random.Range(0,SecondPartSentence.Length)];

		//Set this as text
		StartCoroutine(SetText(false, s2));

		//Pass it to time + padding.
		yield return new WaitForSeconds(waittime + 0.3f);
	}
	public void DisableSelf()
	{
		Parent.SetActive(false);
	}
	//Set text and turn it on/off
	public IEnumerator SetText(bool driverTalking, string text)
	{		
		// Integer division gives whole seconds, e.g. 40 characters give 4 and anything under 9
		// characters gives 0.
		waittime = text.Length / 9;

		Parent.SetActive(true);
		// Index 0 is the driver's bubble and 1 the other one, so bubbles needs at least two
		// sprites.
		Speechbubble.sprite = bubbles[driverTalking?0:1];
		
		string finalString = text;
		int n = 0;
		
		Speech.text = string.Empty;
		while (n < finalString.Length)
		{
			Speech.text += finalString[n];
			n++;
            AudioManagerScript.instance.PlayClip(Textbleep, Vector3.zero, UnityEngine.Random.Range(1.5f, 2f), 0.1f);
			// If this object was turned off while typing, stop at once and skip the per-character
			// wait.
			if (gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.02f);
                PlayerCar.instance.Hit = false;
            }
			else
				break;
		}
		if(gameObject.activeSelf)
		yield return new WaitForSeconds(waittime);

		// Runs after an early break too, so the bubble is always hidden at the end.
		Parent.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
