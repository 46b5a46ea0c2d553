/*
 * Resets the time scale on enable and hides each selector whose paired condition level has no
 * stored rank. The "Back" button returns to "Title".
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Level Select Manager")]
public class LevelSelectManager : MonoBehaviour {

	public LevelSelector[] levelSelectors ;
	public string[] levelAppearCond ;

	// Use this for initialization
	public void OnEnable () {
		Time.timeScale = 1.0f ;
	}

	public void Start () {
 		
		for( var i = 0; i < levelSelectors.Length ; i++)
		{		
			// levelAppearCond is read at the same index, so it needs at least as many entries as
			// levelSelectors.
			var rank = PlayerPrefs.GetInt(levelAppearCond[i], -1) ;
			if( rank < 0 ) levelSelectors[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if( Input.GetButtonDown("Back"))
			GameManager.Instance.GoToNextScene("Title") ;
	}
}
