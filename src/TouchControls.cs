using UnityEngine;

public class TouchControls : MonoBehaviour {

    public static TouchControls instance;

    // True while a touch is held on that half of the screen.
    public bool Left;
    public bool Right;

	void Start () 
    {
        instance = this;
	}

	void Update () 
    {
        Left = false;
        Right = false;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
                continue;
            if (touch.position.x < Screen.width / 2f)
                Left = true;
            else
                Right = true;
        }
	}
}
