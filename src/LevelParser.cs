/*
 * Splits a square level into a three by three grid of named regions and reports which region a
 * transform is in. Start builds the nine rectangles from LevelWidth and sets the static instance,
 * so GetLocation only gives results after Start has run.
 */
using UnityEngine;

using System;

using System.Collections.Generic;



public class LevelParser : MonoBehaviour 
{

	//Lines sent
	public string[] textfile;
	string[] strings;
	string[] levelness;

	//Sprite template
	public GameObject spriteTemplate;

	//Containers inside the resource dir
	public string TilesFileName = "TaxiTiles";
	public string LevelFileName;

	public int LevelWidth;

    //Singleton reference
    public static LevelParser instance;

	//Start Location of player
    public GameObject SpawnPoint;

	//Car hittables that get randomised in pos
	public GameObject[] hittables;
    public int HittablesCount;
	public List<GameObject> ActiveHittables = new List<GameObject>();

	//GameObject containers
	GameObject container;
	GameObject container2;

    //Location finding
    Rect NWRect;
    Rect NRect;
    Rect NERect;
    Rect WRect;
    Rect CenterRect;
    Rect ERect;
    Rect SWRect;
    Rect SRect;
    Rect SERect;

    //On Start create them
	void Start () 
	{
        instance = this;

        NWRect = new Rect();
        NWRect.min = new Vector2(0, 0);
        // LevelWidth / 3 is integer division. With 30 the cuts fall at 10, 20 and 30; with 31 they
        // still fall at 10, 20 and 30, which leaves the last unit outside every region.
        NWRect.max = new Vector2(LevelWidth / 3,LevelWidth / 3);

        NRect = new Rect();
        NRect.min = new Vector2(LevelWidth / 3, 0);
        NRect.max = new Vector2(LevelWidth / 3  * 2, LevelWidth / 3 );

        NERect = new Rect();
        NERect.min = new Vector2(LevelWidth / 3 * 2, 0);
        NERect.max = new Vector2(LevelWidth / 3 * 3, LevelWidth / 3 );
        
        WRect = new Rect();
        WRect.min = new Vector2(0, LevelWidth / 3);
        WRect.max = new Vector2(LevelWidth / 3, LevelWidth / 3 * 2);

        CenterRect = new Rect();
        CenterRect.min = new Vector2(LevelWidth / 3 ,LevelWidth / 3);
        CenterRect.max = new Vector2(LevelWidth / 3 * 2, LevelWidth / 3 * 2);

        ERect = new Rect();
        ERect.min = new Vector2(LevelWidth / 3 * 2, LevelWidth / 3);
        ERect.max = new Vector2(LevelWidth / 3 * 3, LevelWidth / 3 * 2);

        SWRect = new Rect();
        SWRect.min =  new Vector2(0 , LevelWidth / 3 * 2);
        SWRect.max = new Vector2(LevelWidth / 3, LevelWidth / 3 * 3);

        SRect = new Rect();
        SRect.min =  new Vector2(LevelWidth / 3 ,LevelWidth / 3 * 2);
        SRect.max = new Vector2(LevelWidth / 3 * 2, LevelWidth / 3 * 3);

        SERect = new Rect();
        SERect.min =new Vector2(LevelWidth / 3 * 2 , LevelWidth / 3 * 2);
        SERect.max = new Vector2(LevelWidth / 3 * 3, LevelWidth / 3 * 3);
  
	}
	
    //On Update do nothing
	void Update () 
	{

	}

    public Vector2 transloc;

    //Note this changes with the scaling of textures in the resource file.
    public string GetLocation(Transform trans)
    {
        string location = string.Empty;

        // World units are divided by 3.2 to get grid units, and y is negated so rows grow downward
        // and the first row is North.
        transloc = new Vector2(trans.position.x / 3.2f, -trans.position.y / 3.2f);
	
        // Rect.Contains includes the min edge and excludes the max edge, so neighbouring regions
        // never both match. With LevelWidth 30, position (40, -10) becomes (12.5, 3.125), inside x
        // 10 to 20 and y 0 to 10, giving "North".
        if(NWRect.Contains(transloc))
            location = "NorthWest";
        if(NRect.Contains(transloc))
            location = "North";
        if(NERect.Contains(transloc))
            location = "NorthEast";
        if(WRect.Contains(transloc))
            location = "West";
        if(CenterRect.Contains(transloc))
             location = "Center";
        if(ERect.Contains(transloc))
            location = "East";
        if(SWRect.Contains(transloc))
            location = "SouthWest";
        if(SRect.Contains(transloc))
            location = "South";
        if(SERect.Contains(transloc))
            location = "SouthEast";
    
        // Stays empty when the point lies outside all nine regions, such as left of or above the
        // origin.
        return location;
    }

}
