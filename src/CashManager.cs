using UnityEngine;

public class CashManager : MonoBehaviour {

    public static CashManager instance;

    public int CurrentCash;
    // The level's target, set in the scene.
    public int CashGoal;

    public AudioClip Kaching;
    public GameObject Cashtext;

	void Start () 
    {
        instance = this;
        // The level's tallies begin afresh, so a failed level's grade and counts do not carry into
        // the next one's results.
        CurrentCash = 0;
        PlayerPrefs.SetInt("Money", 0);
        PlayerPrefs.SetInt("Peds", 0);
        PlayerPrefs.SetInt("TrashCans", 0);
        PlayerPrefs.SetInt("Mailboxes", 0);
        PlayerPrefs.SetString("GradeLetter", string.Empty);
        PlayerPrefs.SetString("PromotionText", string.Empty);
	}

    public void AddCash(int cash)
    {
        // The other way round from RepairButton.RemoveCash.
        AudioManagerScript.instance.PlayClip(Kaching, transform.position, 1 + Random.Range(-0.1f, 0.1f), 0.5f);
        Cashtext.GetComponent<TextMesh>().text = "+" + cash + "$";
        Cashtext.GetComponent<Animator>().SetTrigger("CashGet");
        CurrentCash += cash;
        PlayerPrefs.SetInt("Money", CurrentCash);
    }
}
