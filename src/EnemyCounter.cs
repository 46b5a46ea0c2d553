/*
 * Fires a return shot at the player whenever a player attack enters or stays in this object's
 * trigger. Counter is throttled by a timer that Update counts down, and by a cap on how many
 * objects tagged Enemy Attack exist.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using Boo.Lang.Procedural;
using Boo.Lang.Serialization;
using Boo.Lang.Compiler;
using Boo.Lang.PatternMatching;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Game/AI/Enemy Counter")]
public class EnemyCounter : MonoBehaviour
{
	public GameObject generateShot;
	public float attackError = 0.1F;
	public float shotSpeed = 20F;
	public float generatePositionLength = 2F;
	public double generateInterval = 0.200000002980232;
	public int maxEnemyAttack = 10;
	private GameObject target;
	private Vector3 generatePosition;
	/// <summary>
	/// Seconds left until Counter may fire again. Update lowers it every frame, so it goes negative
	/// while idle.
	/// </summary>
	private float realodTime;
	public virtual new void Start()
	{
		target = GameObject.FindWithTag("Player");
	}

	public virtual new void OnDisable()
	{
		StopAllCoroutines();
	}

	public virtual new void Update()
	{
		realodTime -= Time.deltaTime;
	}

	public virtual new void Counter()
	{
		if (!(realodTime > 0))
		{
			// The timer resets even when the cap or a missing player stops the shot, so blocked
			// attempts also use up the interval.
			realodTime = ((float)generateInterval);
			GameObject[] shots;
			shots = GameObject.FindGameObjectsWithTag("Enemy Attack");
			if (target && ((shots.Length) < maxEnemyAttack))
			{
				Vector3 createPos;
				// The spawn point is generatePositionLength units from this object toward the
				// attack. With the default 2, an attack 5 units to the right gives a spawn 2 units
				// to the right.
				createPos = (generatePosition - transform.position);
				createPos.Normalize();
				createPos *= generatePositionLength;
				createPos += transform.position;
				Vector3 delta;
				delta = (target.transform.position - createPos);
				delta.Normalize();
				// Jitter of up to ±0.5×attackError in x and y is added after normalising, so the
				// direction, and thus the speed, varies slightly.
				delta += (new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0F) * attackError);
				GameObject shot;
				shot = InstanceManager.GetEntity().Inst(generateShot, createPos, Quaternion.identity);
				shot.rigidbody.velocity = (delta * shotSpeed);
				Quaternion shotRotation;
				shotRotation = shot.transform.rotation;
				// The shot is turned to face along its velocity.
				shotRotation.SetLookRotation(shot.rigidbody.velocity);
				shot.transform.rotation = shotRotation;
				print("counter fire!");
			}
		}
	}

	public virtual new void OnTriggerEnter(Collider Trigger)
	{
		if ((Trigger.tag == "Player Attack"))
		{
			generatePosition = Trigger.transform.position;
			Counter();
			print("counter enter");
		}
	}

	public virtual new void OnTriggerStay(Collider Trigger)
	{
		// Stay events from inactive attacks are skipped.
		if (Trigger.gameObject.active && (Trigger.tag == "Player Attack"))
		{
			generatePosition = Trigger.transform.position;
			Counter();
			print("counter stay");
		}
	}
}
