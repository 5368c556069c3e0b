/*
 * Gives a player's sprite its per-player material and swaps in damaged sprite frames as the
 * player's HP drops. Each LateUpdate reads HP from the multiplayer manager: between 40 and 65
 * exclusive it uses the TaxiDriver75 sheet and starts the first smoke emitter; at 40 or below it
 * uses TaxiDriver50 and starts the second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DriverSkinMP : MonoBehaviour {
	public string SpriteSheetName;
	public int PlayerNumber;
	private bool SwitchedMat;

	// Use this for initialization
	private void Start () {
		if(MPManager.instance.GetPlayer(PlayerNumber) != null)
		{
			GetComponent<SpriteRenderer> ().material = MPManager.instance.GetPlayerMat(PlayerNumber);
		}
	}

	private void Update () {
		if(MPManager.instance.GetPlayer(PlayerNumber) != null)
		{
			if(!SwitchedMat)
			{
				GetComponent<SpriteRenderer> ().material = MPManager.instance.GetPlayerMat(PlayerNumber);
				// The flag limits Update to one material assignment, covering a player who appears
				// after Start ran.
				SwitchedMat = true;
			}
		}
	}

	private void LateUpdate()
	{

		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP < 65 && MPManager.instance.GetHPBar(PlayerNumber).CurrentHP > 40)
		{
			SpriteSheetName = "TaxiDriver75";
			var spriteSheetElements = Resources.LoadAll<Sprite> (SpriteSheetName);
			SpriteRenderer currentSprite = GetComponent<SpriteRenderer> ();
			string s = currentSprite.sprite.name;
			// Matching by name keeps the current frame; if no frame matches, the sprite stays
			// unchanged.
			Sprite sprite = Array.Find<Sprite>(spriteSheetElements, item => item.name == s);
			if (sprite) 
			{
				currentSprite.sprite = sprite;
			}
			MPManager.instance.GetPlayer(PlayerNumber).SmokeEmitters[0].GetComponent<SpriteParticleSystem> ().emitting = true;
		}
		// HP 50 takes the first band; HP 40 takes this one.
		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP <= 40)
		{
			SpriteSheetName = "TaxiDriver50";
			var spriteSheetElements = Resources.LoadAll<Sprite> (SpriteSheetName);
			SpriteRenderer currentSprite = GetComponent<SpriteRenderer> ();
			string s = currentSprite.sprite.name;
			Sprite sprite = Array.Find<Sprite>(spriteSheetElements, item => item.name == s);
			if (sprite) 
			{
				currentSprite.sprite = sprite;
			}
			MPManager.instance.GetPlayer(PlayerNumber).SmokeEmitters[1].GetComponent<SpriteParticleSystem> ().emitting = true;
		}
	}
}
