/*
 * Scrolls the _MulTex texture offset of this renderer's material at a per-second speed, restarting
 * from the configured offset whenever the component is enabled; ApplyDamage adjusts XscrollSpeed.
 */
using UnityEngine;

[AddComponentMenu ("Game/Effect/Mul UV Animation")]
public class MulUVAnimation : MonoBehaviour {

	public float xoffset;
	public float yoffset;
	public float XscrollSpeed = 0.25f;
	public float YscrollSpeed = 0.25f;
	
	
	public void OnEnable () {
		renderer.material.SetTextureOffset ("_MulTex", new Vector2(xoffset, yoffset));
	}
	
	public void Update () {
		Vector2 offset = renderer.material.GetTextureOffset ("_MulTex");
		offset.x += Time.deltaTime * XscrollSpeed;
		offset.y += Time.deltaTime * YscrollSpeed;
		renderer.material.SetTextureOffset ("_MulTex", offset);
	}
}
