/*
 * Fills the level details popup every frame from PlayerPrefs for the current LevelName, and
 * forwards play and leaderboard requests for that level to BGMusicManager.
 */
using UnityEngine;

public class LevelSelectPopup : MonoBehaviour {

    public string LevelName;
    public TextMesh TitleText;
    public TextMesh HighscoreText;
    public TextMesh GradeText;


    public static LevelSelectPopup instance;

	// Use this for initialization
	void Start () 
    {
        instance = this;

	}

    void OnDisable()
    {
        TitleText.text = string.Empty;
    
    }

    public void PlayLevel()    
    {
        BGMusicManager.instance.LevelSelected(LevelName);
    }

    public void ShowLeaderboard()
    {
        BGMusicManager.instance.ShowLeaderboard(LevelName); 
    } 
	
	// Update is called once per frame
	void Update () 
    {
        TitleText.text = LevelName;
        // A level never scored shows 0 here, since a missing int key comes back as 0.
        HighscoreText.text = PlayerPrefs.GetInt(LevelName + "HS") + "$";
        
        // A missing grade key returns an empty string, which is shown as a dash.
        if(PlayerPrefs.GetString(LevelName + "BestGrade") != string.Empty)
            GradeText.text = PlayerPrefs.GetString(LevelName + "BestGrade");
        else
            GradeText.text = "-";
	}
}
