/*
 * Resets the GameManager score on Awake and, in the editor, draws controllArea's width and height
 * as a wire box reaching 300 units forward in z.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Level/Attribute")]
public class LevelAttribute : MonoBehaviour
{
	//フィールドに画面上では見えないが、操作可能な場所を設定できる
	//主に爆弾等で表す。
	public Rect controllArea; // コントロールできるエリア = 位置×サイズ
	
	public void Awake()
	{
		GameManager.Instance.score = 0;
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = new Color(0.2f, 0.74f, 0.27f, 0.5f);
		
		Gizmos.DrawWireCube(transform.position + new Vector3(0,0,150),new Vector3(controllArea.width, controllArea.height, 300));
	}
}
