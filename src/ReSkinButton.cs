/*
 * Swaps a button-prompt sprite to match player Pnum's gamepad. The lowercased joystick name picks
 * a sheet name. Each LateUpdate then loads that sheet and shows the sprite named like the prompt's
 * original sprite. If no pad is connected at Start, a coroutine polls for one every two seconds;
 * with no pad or no sheet, the sprite is hidden.
 */
using UnityEngine;
using System.Collections;

public class ReSkinButton : MonoBehaviour {




	public string SpriteSheetName;
	public int Pnum;
	// The prompt's own sprite name, kept while no pad hides the sprite.
	string promptSpriteName;
	// Use this for initialization
	void Start () {
		promptSpriteName = GetComponent<SpriteRenderer>().sprite.name;

		if(Input.GetJoystickNames().Length>0)
		{
			if(Pnum<=Input.GetJoystickNames().Length)
			{
				string joystickname = Input.GetJoystickNames()[(Pnum-1)].ToLower();

				// Later matches overwrite earlier ones, so a name holding both "game" and "360"
				// ends on "Buttons360".
				if(findString(joystickname,"mad",string.Empty) || findString(joystickname,"gamestick",string.Empty) || findString(joystickname,"game",string.Empty))
				{
					SpriteSheetName = "ButtonsMadCatz";
				}
				
				if(findString(joystickname,"playstation(r)",string.Empty))
				{
					SpriteSheetName = "ButtonsPS";
				}
				
				if(findString(joystickname,"360",string.Empty))
				{
					SpriteSheetName = "Buttons360";
				}
				
				if(findString(joystickname,"ouya",string.Empty))
				{
					SpriteSheetName = "ButtonsOuya";
				}
			}
		}
		else
		{
			//keep updating till it detects
			StartCoroutine(recheck());
		}
	
	}

	public IEnumerator recheck()
	{
		yield return new WaitForSeconds(2);
		if(Input.GetJoystickNames().Length>0 && Pnum<=Input.GetJoystickNames().Length)
		{
			string joystickname = Input.GetJoystickNames()[(Pnum-1)].ToLower();
			
			if(findString(joystickname,"mad",string.Empty) || findString(joystickname,"gamestick",string.Empty) || findString(joystickname,"game",string.Empty))
			{
				SpriteSheetName = "ButtonsMadCatz";
			}
			
			if(findString(joystickname,"playstation(r)",string.Empty))
			{
				SpriteSheetName = "ButtonsPS";
			}
			
			if(findString(joystickname,"360",string.Empty))
			{
				SpriteSheetName = "Buttons360";
			}
			
			if(findString(joystickname,"ouya",string.Empty))
			{
				SpriteSheetName = "ButtonsOuya";
			}
		}
		// Each check starts a fresh copy of itself, so polling continues even after a pad is
		// found.
		StartCoroutine(recheck());
	}

	/// <summary>
	/// The empty separator gives an empty char array, which Split treats as whitespace, so only
	/// whole words match: "xbox 360 pad" matches "360", "x360" does not.
	/// </summary>
	private bool findString(string baseString,string stringToFind,string separator)
	{
		foreach(string item in baseString.Split(separator.ToCharArray()))
		{
			if(item.Equals(stringToFind))
				return true;
		}
		
		return false;
	}

	void LateUpdate()
	{
		if(SpriteSheetName != string.Empty && Input.GetJoystickNames().Length>0)
		{
			//get all spritesheet sprites using naming convention 
			Sprite[] allSprites = Resources.LoadAll<Sprite>("Buttons/"+SpriteSheetName);
			SpriteRenderer currSprRend = GetComponent<SpriteRenderer>();
			
			Sprite newSprite = System.Array.Find(allSprites, item => item.name == promptSpriteName);
			if(newSprite)
				currSprRend.sprite = newSprite;

		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = null;
		}
	}

}
