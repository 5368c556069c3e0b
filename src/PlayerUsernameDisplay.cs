using UnityEngine;
using UnityEngine.UI;

public class PlayerUsernameDisplay : MonoBehaviour {

	/// <summary>
	/// Unity creates components itself, so any constructor must stay parameterless.
	/// </summary>
	public PlayerUsernameDisplay()
	{

	}

	void Start () {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
