/*
 * Shows this level entry only once intervalSec seconds have passed since it was last chosen,
 * counting whole seconds from a fixed reference date. Start activates the object and
 * activateObjects, or hides it. A click on its collider stores the new count, plays the sound,
 * shows selectEffect and, a second later, loads levelName with itemBaseLevel.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Level/Level Select/Level Selector Date Interval")]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SphereCollider))]
public class LevelSelecterDateInterval : MonoBehaviour 
{
	public string eventName ;
	public int intervalSec ;

	public string changeIntervalEvent ;
	public int intervalSec2 ;
	public int itemBaseLevel ;
	public string levelName ;
	public GameObject [] activateObjects ;
	public GameObject selectEffect ;
	private bool isSelected ;

	public LevelSelecterDateInterval()
	{
		intervalSec = 86400 ;
		intervalSec2 = 86400 ;
	}

	public void Awake() 
	{
		int changeFlag = PlayerPrefs.GetInt(changeIntervalEvent,0);
		// Awake runs before Start, so Start checks the swapped-in intervalSec2.
		if( changeFlag > 0 )
		{
			intervalSec = intervalSec2 ;
			Debug.Log( "DateInterval Changed by " + changeIntervalEvent );
		}
	}

	// Use this for initialization
	public void Start() 
	{
		// Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. A missing stored
		// time reads as 0, so the difference normally exceeds the interval.
		int currentTime = (int)((System.DateTime.Now.Ticks - new System.DateTime(2012, 11, 02).Ticks) / 10000000);

		int lastTime = PlayerPrefs.GetInt(eventName, 0);
		if( currentTime - lastTime >= intervalSec )
		{
			gameObject.active = true ;
			foreach( GameObject go  in  activateObjects )
				go.active = true ;
		}
		else
		{
			gameObject.active = false ;
		}

		Debug.Log("ut:"+currentTime + "   last:"+lastTime + "  interval:" + intervalSec);
	}
	
	// Update is called once per frame
	public void Update() 
	{
		if( isSelected ) return ;

		if ( Input.GetMouseButtonDown(0) )
		{
			Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			if ( Physics.Raycast(myRay, out hit ) )
			{
				// The check compares names, so a hit on any object with this object's name also
				// selects it.
				if( hit.transform != null && hit.collider.gameObject.name == gameObject.name ) 
				{
					isSelected = true ;
					StartCoroutine( LevelSelected() ) ;
				}
			}
		}
	}
	
	
	public IEnumerator LevelSelected()
	{
		System.DateTime dt = System.DateTime.Now;
		int ut = (int)((dt.Ticks - new System.DateTime(2012, 11, 02).Ticks) / 10000000);

		PlayerPrefs.SetInt(eventName,ut);
		PlayerPrefs.Save();

		(gameObject.GetComponent(typeof(AudioSource)) as AudioSource).Play() ;
		selectEffect.active = true ;
		yield return new WaitForSeconds(1.0f) ;
		GameManager.Instance.ItemBaseLevel = itemBaseLevel ;
		GameManager.Instance.GoToNextScene(levelName);
	}
}
