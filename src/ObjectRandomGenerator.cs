/*
 * Schedules its own object for destruction after livingTime seconds and, if generateRate is
 * positive, spawns @object through InstanceManager at random points in a box of size generateRange
 * centered on itself until then; a rate of 4 spawns every 0.25 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Object Random Generator")]
public class ObjectRandomGenerator : MonoBehaviour
{
	/*
	指定範囲内に指定したオブジェクトをランダムな位置に配置し続けるスクリプト
	*/
	public GameObject @object;
	public Vector3 generateRange;
	public double generateRate;
	public double livingTime = 3;
	
	public IEnumerator Start()
	{
		Destroy(gameObject, (float)livingTime);
		if(generateRate > 0)
		{
			for(;;)
			{
				Vector3 position = this.transform.position;
				// Random.value - 0.5 lies in [-0.5, 0.5], so a range of 10 gives offsets from -5
				// to 5.
				position.x += generateRange.x * (Random.value-0.5f);
				position.y += generateRange.y * (Random.value-0.5f);
				position.z += generateRange.z * (Random.value-0.5f);
				InstanceManager.GetEntity().Inst(@object, position, Quaternion.identity);
				yield return new WaitForSeconds((float)(1.0f / generateRate));
			}
		}
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = new Color(0.8f, 0, 0, 0.5f);
		Gizmos.DrawCube(transform.position, generateRange);
	}
}
