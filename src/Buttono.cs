/*
 * Turns a collider-backed sprite into a press-and-release button for touch or mouse. A press whose
 * ray hits this collider sets ClickedBool and shows the Clicked sprite. A later release while the
 * flag is still set restores the default sprite and broadcasts EventName from the root object.
 */
using UnityEngine;

public class Buttono : MonoBehaviour {
	public Camera cam;

	public string EventName;
	public Sprite Clicked;
	public bool Reposition = false;
	public float HeightPos = 0f;
	public float WidthPos = 0f;
	public float DepthPos;

	public bool ClickedBool = false;
	/// <summary>
	/// Sprite shown at Start; it is restored on release, or when a ray hits another collider while
	/// Clicked is set.
	/// </summary>
	private Sprite def;

	// Use this for initialization
	void Start () {
		if(GetComponent<SpriteRenderer>())
			def = GetComponent<SpriteRenderer>().sprite;

		if(Reposition)
		{
			// The offsets below are applied from the parent's position, not the button's own.
			transform.position = transform.parent.position;
			//negate black bars effect
			float extraWidth = 0.5625f/((float)Screen.height/Screen.width);
			transform.position += new Vector3(WidthPos*extraWidth,HeightPos,DepthPos);
		}




	}
	
	public virtual void Update () {
		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray();

		if(Input.touchCount>0 )
		{
			foreach(Touch touch in Input.touches)
			{
				ray = cam.ScreenPointToRay(touch.position);
				if(touch.phase==TouchPhase.Began) ClickedBool = false;
				if(touch.phase==TouchPhase.Ended && ClickedBool)
				{
					if(GetComponent<SpriteRenderer>())
						GetComponent<SpriteRenderer>().sprite = def;
					//if the touch is on me
					Send();
				}
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			ClickedBool = false;
		}
		else if(Input.GetMouseButtonUp(0) && ClickedBool)
		{
			if(GetComponent<SpriteRenderer>())
				GetComponent<SpriteRenderer>().sprite = def;
			//if the touch is on me
			Send();
		}

		// Hitting this collider marks the button pressed. Hitting any other collider, or a new press, clears it.
		if(Physics.Raycast(ray,out hit))
		{
			if(hit.collider == gameObject.GetComponent<Collider>())
			{

				if(Clicked!=null)
					if(GetComponent<SpriteRenderer>())
						GetComponent<SpriteRenderer>().sprite = Clicked;
				ClickedBool = true;
			}
			else
			{
				if(Clicked!=null)
					if(GetComponent<SpriteRenderer>())
						GetComponent<SpriteRenderer>().sprite = def;
				ClickedBool = false;
			}
		}
	}

	protected virtual void Send()
	{
		// Subclasses may override this; DontRequireReceiver means a missing handler raises no
		// error.
		transform.root.SendMessage(EventName,SendMessageOptions.DontRequireReceiver);
	}
}
