/*
 * At start, reads the stored rank of each listed selector's level and deactivates this object tree
 * when the highest rank exceeds requiredRank. A level with no stored rank counts as 100.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Level Activate Condition")]
public class LevelActivateCondition : MonoBehaviour {
	public LevelSelector[] requiredLevel ;
	public int requiredRank ;
	
	// Use this for initialization
	public void Start () 
	{
		int maxRank = 0;
		for( var i = 0;  i < requiredLevel.Length; i++)
		{
			int rank = PlayerPrefs.GetInt(requiredLevel[i].levelName,-1);
			// A missing rank forces 100. For example, with requiredRank 2, one unplayed level
			// hides the object.
			if( rank < 0 ) maxRank = 100;
			else if( rank > maxRank ) maxRank = rank  ;
		}
		 if( maxRank > requiredRank )
			gameObject.SetActiveRecursively( false ) ;
	}
}
