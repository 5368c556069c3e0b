/*
 * Shows or hides a passenger silhouette on this object. Start clears it, and SetRandomSkin picks a
 * random sprite from Resources and clears the car's Hit flag.
 */
using UnityEngine;

public class Passenger : MonoBehaviour {

    public static Passenger instance;

	// Use this for initialization
	void Start () {
        LeaveCar();
        instance = this;
	}

    public void SetRandomSkin()
    {
       Sprite[] spritelist =  Resources.LoadAll<Sprite>("PassengerSilhouettes");
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        // The integer Random.Range excludes its upper bound, so the suffix runs from 0 to
        // Length-1. If no sprite has that name, the renderer keeps its current sprite.
        string selectSprName = "PassengerSilhouettes_" + Random.Range(0,spritelist.Length);
        Sprite sprt = System.Array.Find(spritelist, (Sprite item) => item.name == selectSprName);
        if (sprt)
        {
            rend.sprite = sprt;
        }
        PlayerCar.instance.Hit = false;
    }

    public void LeaveCar()
    {
        GetComponent<SpriteRenderer>().sprite = null;
    }

}
