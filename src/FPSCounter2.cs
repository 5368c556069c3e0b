using UnityEngine;
using System;

public class FPSCounter2 : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum   = 0f; // FPS accumulated over the interval
	private int   frames  = 0;  // Frames drawn over the interval
	private float timeleft;     // Left time for current interval

	void Start()
	{
		if( !guiText )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}

		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale, e.g. deltaTime 0.02 at timeScale 1 adds 50.
		// Dividing by frames below gives the average.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			// Height is shown before width.
			string format = System.String.Format("{0:F2} FPS " + Screen.height + "x" + Screen.width,fps);
            guiText.text = format;

            
            // Below 10 shows red, 10 up to 30 yellow, 30 or more blue.
            if(fps < 10)
                guiText.material.color = Color.red;
            else 
            if(fps < 30)
                guiText.material.color = Color.yellow;
            else
                guiText.material.color = Color.blue;

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

}
