/*
 * Loads one scene at start, chosen from PlayerPrefs. It picks "Title" when the "Tutorial" flag is
 * 0 and "LevelSelectCity" when the current level is "LevelMessage". Otherwise it uses a one-time
 * jump target for a newly cleared level, or else the stored current level.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Level Select Hub")]
public class LevelSelectHub : MonoBehaviour {
	public string[] firstClearLevelJumpFrom ;
	public string[] firstClearLevelJumpTo ;
	public string[] currentLevelAfterJumpTo ;

	// Use this for initialization
	public void Start () 
	{
		int tutorial = PlayerPrefs.GetInt("Tutorial",0) ;

		if( tutorial == 0 )
		{
			Application.LoadLevel("Title");
		}
		else
		{
			print("check1");
			if( PlayerPrefs.GetString("CurrentLevel","LevelSelectCity") == "LevelMessage" )
			{
				PlayerPrefs.SetString("CurrentLevel","LevelSelectCity");
				PlayerPrefs.Save();
				Application.LoadLevel("LevelSelectCity");
			}
			else
			{
				print("check2");
				// The three arrays share one index, so JumpTo and currentLevelAfterJumpTo need at
				// least as many entries as JumpFrom. The first cleared level wins, and its
				// "_Jumped" key, set to 1, stops the jump from firing again.
				for( var i = 0 ; i < firstClearLevelJumpFrom.Length; i++)
				{
					var rank = PlayerPrefs.GetInt(firstClearLevelJumpFrom[i],-1);
					var key = firstClearLevelJumpFrom[i] + "_Jumped" ;
					var jumped = PlayerPrefs.GetInt(key,-1);
					if( rank >= 0 && jumped == -1 )
					{
						PlayerPrefs.SetInt(key,1);
						PlayerPrefs.SetString("CurrentLevel", currentLevelAfterJumpTo[i] );
						PlayerPrefs.Save();
						Application.LoadLevel(firstClearLevelJumpTo[i]);
						return ;
					}
				}
				print("check3");
				print(PlayerPrefs.GetString("CurrentLevel","LevelSelectCity"));
				var levelName = PlayerPrefs.GetString("CurrentLevel","LevelSelectCity");
				Application.LoadLevel(levelName);
			}
		}
	}
}
