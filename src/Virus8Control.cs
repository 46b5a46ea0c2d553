/*
 * Drives an enemy that grows in, roams between random waypoints and fires at the player in a loop
 * until killed, with its hp held in EnemyCommon. Init, run on each enable, resets state and starts
 * Appear, whose scale tween calls Move on completion. Move's path tween calls Attack, and Attack
 * ends in ActionSelect, which randomly picks another Attack or a Move. ApplyDamage flashes the rim
 * colour on hits and, on the killing hit, stops all tweens and coroutines and starts Disapper,
 * which sinks the body and deactivates it.
 */
using System;using System.Collections;using Boo.Lang.Runtime;using UnityEngine;using Random = UnityEngine.Random;

[Serializable]
[AddComponentMenu("Game/AI/Virus8")]
[RequireComponent(typeof(EnemyCommon))]
public class Virus8Control : MonoBehaviour
{
	public double speed = 20f;
	public double attackCommandRate = 0.5f;
	public int randomMoveMaxNum = 3;
	public Vector3 moveCenter = new Vector3(0, 0, 30);
	public Vector3 moveRange = new Vector3(10, 10, 30);
	public double multiShotRate = 0.5f;
	public GameObject generateShot;
	public double shotSpeed = 20f;
	public double shotNum = 3f;
	public double shotInterval = 0.3f;
	public bool refocus = true;
	public GameObject[] generateMultiShot;
	public Vector3[] multiShotInitVelocity;
	public GameObject meshObject;
	public string changedColorName = "_RimColor";
	private int moveCount;
	private GameObject target;
	private Material material;
	private Color defaultColor;
	private EnemyCommon common;
	private bool damaging;
	public virtual void OnEnable()
	{
		Init();
	}

	public virtual void OnDisable()
	{
		StopAllCoroutines();
		// The true argument also stops tweens on child objects.
		iTween.Stop(gameObject, true);
	}

	public virtual void Init(){
		common = (EnemyCommon)this.GetComponent(typeof(EnemyCommon));
		common.hp = common.maxHP;
		damaging = false;
		this.collider.enabled = true;
		material = meshObject.renderer.material;
		// Read fresh on every enable, so the colour must be restored before deactivation or a
		// flash colour would become the new default.
		defaultColor = material.GetColor(changedColorName);
		this.transform.localScale = new Vector3(0, 0, 0);
		target = GameObject.FindWithTag("Player");
		// Clamping holds the last frame of the death animation while the body sinks.
		this.animation["OrcaDead"].wrapMode = WrapMode.ClampForever;
		StartCoroutine_Auto(Appear());
	}

	public virtual IEnumerator Appear()
	{
		yield return null;
		GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Enemy Appear Effect1"), -1, this.transform.position, Quaternion.identity);
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(1f, 1f, 1f), "onComplete", "Move"));
	}

	public virtual void ActionSelect()
	{
		double actionRV = Random.value;
		if ((actionRV < attackCommandRate))
		{
			StartCoroutine_Auto(Attack());
		}
		else
		{
			Move();
		}
	}

	public virtual void Move()
	{
		this.animation.CrossFade("OrcaIdle");
		// Truncates 2 + r·(randomMoveMaxNum - 1); with the default of 3 this usually gives 2 or 3
		// waypoints.
		int waypointCount = ((int)(2 + (Random.value * (randomMoveMaxNum - 1))));
		Vector3[] path = new Vector3[waypointCount];
		for (int i = 0; (i < waypointCount); i++)
		{
			Vector3 waypoint = new Vector3();
			waypoint = moveCenter;
			// Each axis is uniform across moveRange, centred on moveCenter: with the defaults, x
			// and y lie in -5..5 and z in 15..45.
			waypoint.x += ((Random.value * moveRange.x) - (0.5f * moveRange.x));
			waypoint.y += ((Random.value * moveRange.y) - (0.5f * moveRange.y));
			waypoint.z += ((Random.value * moveRange.z) - (0.5f * moveRange.z));
			path[i] = waypoint;
		}
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "speed", speed, "easetype", iTween.EaseType.easeInOutQuad, "space", "world", "orienttopath", true, "looktime", 1f, "lookahead", 0.1f, "onComplete", "Attack"));
	}

	public virtual IEnumerator Attack()
	{
		material.SetColor("_BaseColor", new Color(1, 1, 1, 1));
		if (target)
		{
			Vector3 delta = target.transform.position - this.transform.position;
			Quaternion rot = Quaternion.LookRotation(delta);
			Vector3 rotTo = rot.eulerAngles;
			iTween.RotateTo(gameObject, iTween.Hash("rotation", rotTo, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds(0.5f);
			double rv = Random.value;
			if ((rv < multiShotRate))
			{
				for (int i = 0; (i < generateMultiShot.Length); i++)
				{
					GameObject ashot = generateMultiShot[i];
					// The prefab's own stored position serves as an unrotated offset from this
					// enemy.
					Vector3 mshotPos = (this.transform.position + ashot.transform.position);
					GameObject mshot = InstanceManager.GetEntity().Inst(ashot, mshotPos, rot);
					if ((multiShotInitVelocity.Length > i))
					{
						Vector3 vel = multiShotInitVelocity[i];
						// Rotates the preset velocity into the facing direction, so (0,0,10) sends
						// the shot 10 units per second toward where the target was.
						mshot.rigidbody.velocity = rot * vel;
					}
				}
			}
			else
			{
				delta.Normalize();
				// shotNum is a double, so a value of 2.5 still fires three shots.
				for (int i = 0; (i < shotNum); i++)
				{
					Vector3 shotPos = this.transform.position;
					GameObject shot = InstanceManager.GetEntity().Inst(generateShot, shotPos, rot);
					shot.rigidbody.velocity = delta * ((float)shotSpeed);
					if (refocus && target)
					{
						// Re-aims after each shot, so the next one tracks where the player has
						// moved.
						delta = target.transform.position - this.transform.position;
						delta.Normalize();
						rot = Quaternion.LookRotation(delta);
						rotTo = rot.eulerAngles;
						iTween.RotateTo(gameObject, iTween.Hash("rotation", rotTo, "time", shotInterval, "easetype", iTween.EaseType.easeInOutQuad));
					}
					yield return new WaitForSeconds((float)shotInterval);
				}
			}
		}
		// Runs even when there is no target, so the action loop continues.
		ActionSelect();
	}

	public virtual IEnumerator Disapper()
	{
		this.animation.CrossFade("OrcaDead");
		GameObject deadEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"), Vector3.zero, Quaternion.identity);
		// Parented to the root bone so the explosion follows the sinking, animated body.
		deadEffect.transform.parent = this.transform.Find("Armature/root");
		deadEffect.transform.position = this.transform.position;
		iTween.MoveAdd(gameObject, iTween.Hash("y", -30, "time", 10f, "easetype", iTween.EaseType.easeInCubic));
		yield return new WaitForSeconds(10f);
		material.SetColor(changedColorName, defaultColor);
		this.gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator ApplyDamage(Hashtable info)
	{
		// Hits after death are ignored, which also keeps Defeated and Disapper from starting
		// twice.
		if ((common.hp > 0))
		{
			double damage = (RuntimeServices.UnboxDouble(info["damage"]));
			common.hp -= damage;
			if ((common.hp <= 0))
			{
				this.collider.enabled = false;
				StopAllCoroutines();
				// The stop halts a running flash, so its colour is restored here.
				material.SetColor(changedColorName, defaultColor);
				iTween.Stop(gameObject, true);
				((EnemyCommon)this.gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
				StartCoroutine_Auto(Disapper());
			}
			// A flash already in progress is not restarted; the 0.05 s gap keeps rapid hits as
			// separate flashes. A killing hit does not flash.
			if (!damaging && common.hp > 0)
			{
				damaging = true;
				material.SetColor(changedColorName, new Color(1f, 1f, 0, 0.5f));
				yield return new WaitForSeconds(0.1f);
				material.SetColor(changedColorName, defaultColor);
				yield return new WaitForSeconds(0.05f);
				damaging = false;
			}
		}
	}

	public virtual void OnDrawGizmos()
	{
	}

	public virtual void Main()
	{
	}

}
