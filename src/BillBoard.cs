/*
 * Turns this object every frame to face the object tagged MainCamera, which is looked up once at
 * start; if none is found, nothing turns.
 */
using System;
using UnityEngine;

[Serializable]
public class BillBoard : MonoBehaviour
{
    private Transform target;

	public void Start()
	{
		GameObject cameraObj = GameObject.FindWithTag("MainCamera");
		if(cameraObj)
            target = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
	}

	public void Update()
	{
        if(target)
		    transform.LookAt(target);
	}
}
