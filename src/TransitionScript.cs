using UnityEngine;

public class TransitionScript : MonoBehaviour {

    public static TransitionScript instance;

	void Start () 
    {
        instance = this;
	}

    /// <summary>
    /// Plays the scene's closing transition.
    /// </summary>
    public void ReverseTransition()
    {
        GetComponent<Animator>().SetTrigger("Reverse");
    }
}
