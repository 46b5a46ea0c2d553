/*
 * Polls the referenced character every frame and, once its shield is zero or below, activates
 * every object in events.
 */
using UnityEngine;

[AddComponentMenu ("Game/Main Character Defeated Event")]
public class MainCharacterDefeatedEvent : MonoBehaviour {

	public MainCharacterControll mychara;
	public GameObject[] events;
	
	public void Start () {

	}
	
	public void Update () {
		if(mychara.shieldPoint <= 0)
		{
			foreach(GameObject eve in events)
			{
				eve.active = true;
			}
		}
	}
}
