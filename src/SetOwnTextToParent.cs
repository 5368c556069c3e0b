using UnityEngine;

public class SetOwnTextToParent : MonoBehaviour {
    TextMesh parent;
    TextMesh self;
	// Use this for initialization
	void Start () {

        parent = transform.parent.GetComponent<TextMesh>();
        self = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the parent's text every frame; the parent must have a TextMesh.
        self.text = parent.text;
	}
}
