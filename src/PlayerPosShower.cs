/*
 * Shows the name of the car's current location, about ten times a second. Each pass asks
 * LevelParser for the car's location string, writes it to the child TextMesh only if it changed,
 * then restarts itself after 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosShower : MonoBehaviour {

    string location;
    TextMesh textmesh;
    string loc;
    bool set;
	// Use this for initialization
	void Start () 
    {
        textmesh = GetComponentInChildren<TextMesh>();
        StartCoroutine("CheckLoc");
	}

    IEnumerator CheckLoc()
    {
        yield return null;
        loc = LevelParser.instance.GetLocation(PlayerCar.instance.transform);
       if (textmesh.text != loc)
       {
           textmesh.text = loc;
       }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine("CheckLoc");
       
    }
}
