/*
 * Switches the screen to landscape-left at start when the saved Orientation setting is 1.
 */
using System;
using UnityEngine;

[Serializable]
public class StartOrientation : MonoBehaviour
{
	public void Start()
	{
	    if(PlayerPrefs.GetInt("Orientation",0)==1){
            Screen.orientation = ScreenOrientation.LandscapeLeft;
	    }
	}

	public void Update()
	{
	
	}
}
