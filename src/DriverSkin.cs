/*
 * Swaps the driver sprite for a more damaged variant as the car's health drops, and turns on a
 * smoke emitter on the player car. Each frame it reads HPBar's shared CurrentHP. In the matching
 * band, it replaces the current sprite with the same-named sprite from another sprite sheet, so
 * the animation frame stays the same.
 */
using UnityEngine;
using System;


public class DriverSkin : MonoBehaviour 
{
    public string SpriteSheetName;
	void LateUpdate () 
	{
        // The band is 41 to 64 inclusive, so at exactly 65 or above neither swap happens.
        if(HPBar.instance.CurrentHP < 65 && HPBar.instance.CurrentHP > 40)
        {
            SpriteSheetName = "TaxiDriver75";

            Sprite[] sprites = Resources.LoadAll<Sprite>(SpriteSheetName);
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            string spriteName = s.sprite.name;

            Sprite newSprite = System.Array.Find<Sprite>(sprites, (item) => item.name == spriteName);

            if (newSprite)
            {
                s.sprite = newSprite;
            }

            //Turn on the particle system
            PlayerCar.instance.SmokeEmitters[0].GetComponent<SpriteParticleSystem>().emitting = true;
        }
        if (HPBar.instance.CurrentHP <= 40)
        {
            SpriteSheetName = "TaxiDriver50";

            Sprite[] sprites = Resources.LoadAll<Sprite>(SpriteSheetName);
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            string spriteName = s.sprite.name;

            Sprite newSprite = System.Array.Find<Sprite>(sprites, (item) => item.name == spriteName);

            if (newSprite)
            {
                s.sprite = newSprite;
            }


            //Turn on the particle system
            PlayerCar.instance.SmokeEmitters[1].GetComponent<SpriteParticleSystem>().emitting = true;


        }
	}
}
