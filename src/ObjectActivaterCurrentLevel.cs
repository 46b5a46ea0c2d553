/*
 * Each time the component is enabled, it activates conditionMatches and deactivates
 * conditionNoMatches when the stored current level contains conditionString, and does the reverse
 * otherwise.
 */
using UnityEngine;

public class ObjectActivaterCurrentLevel : MonoBehaviour 
{
	public string conditionString ;
	public GameObject [] conditionMatches;
	public GameObject [] conditionNoMatches;

	public ObjectActivaterCurrentLevel() { conditionString = "Ending" ; }

	public void OnEnable() 
	{
		string currentLevel = PlayerPrefs.GetString("CurrentLevel","LevelSelectCity");
		var matches = false ;

		// This is a substring test, so "LevelEnding2" matches "Ending".
		if( currentLevel.IndexOf(conditionString) > -1 ) matches = true ;

		foreach( GameObject go in conditionMatches )
			go.SetActiveRecursively(matches);

		foreach( GameObject go in conditionNoMatches )
			go.SetActiveRecursively(!matches);
	}
	
	public void Update () {
	
	}
}
