/*
 * Every 0.1 seconds it asks LevelParser where the car in PlayerCarMP.instance is and writes that
 * into the child TextMesh, only when the text changed.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosShowerMP : MonoBehaviour {

	string location;
	TextMesh textmesh;
	string loc;
	bool set;

	// Use this for initialization
	void Start () {
		textmesh = GetComponentInChildren<TextMesh>();
		StartCoroutine("CheckLoc");
	}

	IEnumerator CheckLoc(){
		// Waiting one frame lets PlayerCarMP.Start set instance before it is read.
		yield return null;

		loc = LevelParser.instance.GetLocation(PlayerCarMP.instance.transform);

		if(textmesh.text != loc){
			textmesh.text = loc;
		}

		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CheckLoc");
	}
	
}
