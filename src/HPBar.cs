/*
 * Holds the car's health, shows it as text and on a slider every frame, and zeroes the timer once
 * health reaches 0 or below; other scripts reach it through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class HPBar : MonoBehaviour 
{
	public int MaxHP;

	public int CurrentHP;
	
	Vector3 offset;
	public TextMesh HPText;

    public static HPBar instance;

    public List<GameObject> HPBarSlices = new List<GameObject>();

	// Use this for initialization
	void Start () 
	{
        instance = this;
		CurrentHP = MaxHP;
	}

    public UnityEngine.UI.Slider HPBarSlider;

	// Update is called once per frame
	void Update () 
	{

		HPText.text = "Car: " + CurrentHP + "%";
        HPBarSlider.value = CurrentHP;

        if(CurrentHP <= 0)
            TimerController.instance.timeinMS = 0;
	}
}
