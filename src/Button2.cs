/*
 * A press-and-release button driven by touch or the left mouse button. A new press clears
 * ClickedBool, and a raycast from cam sets it again only while the ray hits this object's own
 * collider, swapping in the Clicked sprite. On release with ClickedBool still set, the default
 * sprite returns and EventName is sent as a message to the root object. Start caches that default
 * sprite and can offset the button from its parent, scaled by screen shape.
 */
using UnityEngine;

//If you use this template for buttons, you can adapt it for other similar actions,
//or make a new class and copy a few parts into there.

public class Button2 : MonoBehaviour {
    
	public Camera cam;

	public string EventName;
	public Sprite Clicked;
	public bool Reposition;
	public float HeightPos;
	public float WidthPos;
	public float DepthPos;
    public bool ClickedBool;
    private Sprite def;

    void Start()
    {
        if (GetComponent<SpriteRenderer>())
        {
            def = GetComponent<SpriteRenderer>().sprite;
        }
        if (Reposition) {
			transform.position = transform.parent.position;
			// The factor is 1 when height/width equals 0.5625, as on a 1920x1080 screen. On a
			// 1080x1920 screen it falls to about 0.316, pulling WidthPos offsets inward, while
			// height and depth stay unscaled.
			float WidthPerPixel = 0.5625F / ((float)Screen.height / Screen.width);
			transform.position += new Vector3(WidthPos * WidthPerPixel, HeightPos, DepthPos);
		}
	}
			
    public virtual void Update() {
        RaycastHit hit = new RaycastHit();
        Ray ray= new Ray();
        if (Input.touchCount > 0) {
            foreach (Touch touch in Input.touches)
            {
                // With several touches, the raycast below uses only the last touch's ray.
                ray= cam.ScreenPointToRay(touch.position);
                if (touch.phase == TouchPhase.Began) ClickedBool = false;
                if (touch.phase == TouchPhase.Ended && ClickedBool) {
                    if (this.GetComponent<SpriteRenderer>())
                    {
                        this.GetComponent<SpriteRenderer>().sprite = def;
                    }
                    // DontRequireReceiver means a root object with no method of that name is
                    // ignored without error.
                    transform.root.SendMessage(EventName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            ray = cam.ScreenPointToRay(Input.mousePosition);
            ClickedBool = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (ClickedBool)
            {
                if (this.GetComponent<SpriteRenderer>())
                {
                    this.GetComponent<SpriteRenderer>().sprite = def;
                }
                transform.root.SendMessage(EventName, SendMessageOptions.DontRequireReceiver);
            }
        }
        // A new press clears ClickedBool; it is set again only when the ray hits this collider.
        if (Physics.Raycast(ray, out hit))
        {
            // A hit on any other collider clears the flag, so dragging off the button before
            // release cancels the click.
            if (hit.collider == this.gameObject.GetComponent<Collider>())
            {
                if (Clicked != null && this.GetComponent<SpriteRenderer>())
                {
                    this.GetComponent<SpriteRenderer>().sprite = Clicked;
                }
                ClickedBool = true;
            }
            else
            {
                if (Clicked != null && this.GetComponent<SpriteRenderer>())
                {
                    this.GetComponent<SpriteRenderer>().sprite = def;
                }
                ClickedBool = false;
            }
        }
    }
}
