/*
 * Places and toggles the level-select popup and the locked-level popup so at most one is shown;
 * the names of its two open methods match the event names LevelIcon assigns.
 */
using UnityEngine;

public class LevelSelectPopupManager : MonoBehaviour
{

    public GameObject Popup;
	public GameObject LockedPopup;
	
	public GameObject FirstLevel;
    public LevelSelectPopupManager()
    {
    }

	// Use this for initialization
	void Start () 
	{
	
	}

    public void OpenPopup(GameObject City)
    {
        // Both popups sit 2 units above this object and 4.5 units toward negative z.
        Popup.transform.position = transform.position + new Vector3(0, 2, -4.5f);
        Popup.SetActive(true);
        Popup.GetComponent<LevelSelectPopup>().LevelName = City.name;
        LockedPopup.SetActive(false);
    }
    
	
	public void OpenLockedPopup(GameObject City)
    {
		LockedPopup.transform.position = transform.position + new Vector3(0, 2, -4.5f);
        LockedPopup.SetActive(true);
        Popup.SetActive(false);
    }
	
    public void ClosePopup()
    {
        Popup.SetActive(false);
	
        LockedPopup.SetActive(false);
	}
}
