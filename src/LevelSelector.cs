/*
 * A level entry placed 40 units from the main camera and tinted by the stored rank of levelName.
 * LevelSelected runs as a coroutine: it plays the sound, spawns selectEffect, waits half a second,
 * then loads the level with itemBaseLevel.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Level/Level Select/Level Selector")]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ParticleSystem))]

public class LevelSelector : MonoBehaviour {

	public string levelName ;
	public int itemBaseLevel ;
	public GameObject selectEffect ;
	private bool isSelected ;

	public void Awake() 
	{
		var mainCamera = GameObject.FindWithTag("MainCamera");
		// Keeps the direction from the camera but fixes the distance. For example, an object 10
		// units ahead moves to 40 units ahead.
		var modifyPos = transform.position - mainCamera.transform.position ;
		modifyPos.Normalize() ;
		transform.position = mainCamera.transform.position + modifyPos * 40.0f ;

		var rank = PlayerPrefs.GetInt(levelName, -1);
		var particle = GetComponent(typeof(ParticleSystem)) as ParticleSystem ;
		// Ranks 0 to 3 each get their own color. A missing rank (-1) or any other value gives
		// grey.
		if( rank == 0 )
			particle.startColor = new Color( 1.0f, 0.5f, 0.0f ) ;
		else if( rank == 1 )
			particle.startColor = new Color( 1.0f, 0.0f, 0.0f ) ;
		else if( rank == 2 )
			particle.startColor = new Color( 0.0f, 0.2f, 1.0f ) ;
		else if( rank == 3 )
			particle.startColor = new Color( 0.0f, 1.0f, 0.2f ) ;
		else
			particle.startColor = new Color( 0.3f, 0.3f, 0.3f ) ;
	}
	
	public IEnumerator LevelSelected() 
	{
		// The first call sets the flag, so repeated selections are ignored.
		if( isSelected ) yield break ;
		isSelected = true ;

		(gameObject.GetComponent(typeof(AudioSource)) as AudioSource).Play() ;
		Instantiate(selectEffect , transform.position, Quaternion.identity);
		print("level select " + levelName);
		yield return new WaitForSeconds(0.5f) ;
		GameManager.Instance.ItemBaseLevel = itemBaseLevel ;
		GameManager.Instance.GoToNextScene(levelName);
	}
}
