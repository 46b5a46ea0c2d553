/*
 * Plays the door's default animation once at Start when a door is assigned.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Level/City/OpenDoor")]
public class cityOpenDoor : MonoBehaviour
{
	public GameObject door;
	
	public void Start()
	{
		if(door)
			door.animation.Play();
	}
}
