/*
 * Scrolls the main texture of this object's material, starting from the given offset and adding
 * speed times frame time each frame.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Effect/UV Animation")]
public class UVAnimation : MonoBehaviour
{
	public float xoffset;
	public float yoffset;
	public float XscrollSpeed = 0.25f;
	public float YscrollSpeed = 0.25f;

	public void Start()
	{
		renderer.material.SetTextureOffset("_MainTex", new Vector2(xoffset, yoffset)); 
	}

	public void Update()
	{
		Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
		
		// At a speed of 0.25 and 60 frames per second, each frame adds about 0.0042, which is one
		// texture width every four seconds.
		offset.x += Time.deltaTime * XscrollSpeed;
		offset.y += Time.deltaTime * YscrollSpeed;
		
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
