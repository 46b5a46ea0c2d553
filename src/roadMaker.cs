/*
 * Start finds the InstanceManager by tag, pre-fills road pieces, then spawns one every
 * makeInterval seconds forever, each parented under this object with its rotation reset and every
 * animation state set to animationSpeed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/City/Road Maker")]
public class roadMaker : MonoBehaviour
{
	// エディタからゲーム開始20秒前に小道を再生したように進める
	public double makeInterval = 0.5f;
	public double preMakeTime = 20f;
	public GameObject roadPrefab;
	public double animationSpeed = 1f;
	
	InstanceManager IM;
	
	public void Start()
	{
		IM = (InstanceManager)GameObject.FindWithTag("Instance Manager").GetComponent(typeof(InstanceManager));
		MakePreRoad();
		StartCoroutine(MakeRoadLoop());
	}
	
	public void MakePreRoad()
	{
		double age = makeInterval;
		// Pre-made pieces get ages makeInterval, twice that and so on below preMakeTime, and each
		// animation jumps to age times speed; with 0.5 and 20 that is 39 pieces aged 0.5 to 19.5,
		// as if spawning had already run 20 seconds.
		while(age < preMakeTime)
		{
			GameObject road = IM.Inst(roadPrefab);
			road.transform.parent = transform;
			road.transform.localRotation = Quaternion.identity;
			foreach(AnimationState state in road.animation)
			{
				state.speed = (float)animationSpeed;
				state.time = (float)(age * animationSpeed);
			}
			age += makeInterval;
		}
	}
	
	public IEnumerator MakeRoadLoop()
	{
		for(;;)
		{
			GameObject road = IM.Inst(roadPrefab);
			road.transform.parent = transform;
			road.transform.localRotation = Quaternion.identity;
			foreach(AnimationState state in road.animation)
			{
				state.speed = (float)animationSpeed;
			}
			yield return new WaitForSeconds((float)makeInterval);
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, 1f);
	}
}
