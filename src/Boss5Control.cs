/*
 * Drives a boss enemy through a chain of iTween moves and coroutine attacks picked by chance, with
 * health thresholds switching on later phases. Init runs on every enable: it resets health, phase
 * flags and speed, shrinks the boss to zero scale and starts Appear, whose scale tween hands
 * control to Move. Move's path tween calls Attack, Attack and Phase2Action both end in
 * ActionSelect, and ActionSelect starts an attack, a move or a retreat that ends in Phase2Action.
 * ApplyDamage lowers the health held in the shared EnemyCommon, and a killing hit stops the
 * running coroutines and tweens and starts Disapper.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
[AddComponentMenu("Game/AI/Boss5")]
[RequireComponent(typeof(EnemyCommon))]
public class Boss5Control : MonoBehaviour
{
	public Camera cam;
	public double speed;
	public double attackCommandRate;
	public int randomMoveNum;
	public Vector3 moveCenter;
	public Vector3 moveRange;
	public double multiShotRate;
	public double multiShotRate2;
	public double rotationSpeed;
	public GameObject generateShot;
	public double shotSpeed;
	public double shotNum;
	public double shotInterval;
	public GameObject[] generateMultiShot;
	public Vector3[] multiShotInitVelocity;
	public GameObject[] generateMultiShot2;
	public Vector3[] multiShotInitVelocity2;
	public GameObject phaseTransShot;
	public Vector3 phaseTransShotVelocity;
	public GameObject meshObject;
	public string changedColorName;
	public ParticleSystem headParticle;
	public ParticleSystem wingParitcle;
	private int moveCount;
	private bool phase2;
	private bool phase3;
	private bool phase4;
	private GameObject target;
	private Material material;
	private Color defaultColor;
	private EnemyCommon common;
	private bool damaging;

	/// <summary>
	/// These are only defaults, because Unity overwrites public fields with any values serialized
	/// on the component after construction.
	/// </summary>
	public Boss5Control()
	{
		speed = 20f;
		attackCommandRate = 0.5f;
		randomMoveNum = 3;
		moveCenter = new Vector3(0f, 0f, 30f);
		moveRange = new Vector3(10f, 10f, 30f);
		multiShotRate = 0.5f;
		multiShotRate2 = 0.5f;
		rotationSpeed = 1f;
		shotSpeed = 20f;
		shotNum = 3f;
		shotInterval = 0.3f;
		phaseTransShotVelocity = new Vector3(0f, 0f, -0.1f);
		changedColorName = "_RimColor";
	}

	public virtual void OnEnable()
	{
		Init();
		return;
	}

	public virtual void OnDisable()
	{
		StopAllCoroutines();
		iTween.Stop(gameObject, true);
		return;
	}

	public virtual void Init()
	{
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		common.hp = common.maxHP;
		material = meshObject.renderer.material;
		defaultColor = material.GetColor(changedColorName);
		// A boss reused after its defeat starts again hittable, at its first phase and speed.
		collider.enabled = true;
		// This undoes the phase-three boost, so a speed of 20 that became 30 returns to 20 before
		// the flag is cleared.
		if (phase3) speed /= 1.5f;
		phase2 = phase3 = phase4 = damaging = false;
		transform.localScale = new Vector3(0f, 0f, 0f);
		target = GameObject.FindWithTag("Player");
		animation["Boss5Idle"].wrapMode = WrapMode.Loop;
		StartCoroutine(Appear());
		return;
	}

	public virtual IEnumerator Appear()
	{
		yield return null;
		// The onComplete entry names the method that iTween calls on this object when the
		// three-second growth ends, and that call starts the action loop.
		iTween.ScaleTo(gameObject, new Hash { { "time", 3f }, { "scale", new Vector3(1f, 1f, 1f) }, { "onComplete", "Move" } });
		yield return new WaitForSeconds(2.5f);
		animation.CrossFade("Boss5Idle", 0.5f);
	}

	public virtual void ActionSelect()
	{
		// Thresholds are tested from highest to lowest, and at most one phase starts per call.
		// With maxHP 100 and hp falling from 80 to 20 in one hit, this call starts phase two. The
		// next call starts phase three and then still rolls an action, and phase four waits for
		// the call after that.
		if (!phase2 && !(common.hp > common.maxHP * 0.75f))
		{
			phase2 = true;
			Vector3[] retreatPath = new[] { new Vector3(0f, 0f, 70f), new Vector3(0f, 0f, 60f) };
			iTween.MoveTo(gameObject, new Hash { { "path", retreatPath }, { "speed", speed }, { "easetype", iTween.EaseType.easeInOutQuad }, { "space", "world" }, { "orienttopath", true }, { "looktime", 1f }, { "lookahead", 0.1f }, { "onComplete", "Phase2Action" } });
			return;
		}
		else
		{
			if (!phase3 && !(common.hp > common.maxHP * 0.5f))
			{
				phase3 = true;
				wingParitcle.Play();
				// The faster speed applies only to tweens built after this point, such as later
				// moves and the phase-four retreat.
				speed *= 1.5f;
			}
			else if (!phase4 && !(common.hp > common.maxHP * 0.25f))
			{
				phase4 = true;
				Vector3[] retreatPath = new[] { new Vector3(0f, 0f, 50f), new Vector3(0f, 0f, 40f) };
				iTween.MoveTo(gameObject, new Hash { { "path", retreatPath }, { "speed", speed }, { "easetype", iTween.EaseType.easeInOutQuad }, { "space", "world" }, { "orienttopath", true }, { "looktime", 1f }, { "lookahead", 0.1f }, { "onComplete", "Phase2Action" } });
				return;
			}
			// With attackCommandRate 0.5, a roll of 0.3 attacks at once and a roll of 0.7 moves
			// first.
			double roll = Random.value;
			if (!(roll >= attackCommandRate))
			{
				StartCoroutine(Attack());
				return;
			}
			else
			{
				Move();
				return;
			}
		}
	}

	public virtual void Move()
	{
		animation.CrossFade("Boss5Idle", 1f);
		int pointCount = randomMoveNum;
		var path = new Vector3[pointCount];
		Vector3 position = transform.position;
		// Every point except the last is 20 units from the current position in a random direction,
		// with only its height clamped to the full band of moveCenter.y plus or minus moveRange.y.
		for (int i = 0; i < pointCount - 1; i++)
		{
			path[i] = position + Random.onUnitSphere * 20f;
			if (path[i].y > moveCenter.y + moveRange.y)
			{
				path[i].y = moveCenter.y + moveRange.y;
			}
			if (path[i].y < moveCenter.y - moveRange.y)
			{
				path[i].y = moveCenter.y - moveRange.y;
			}
		}
		// The end point stays within half the range on each axis. With the default centre (0, 0,
		// 30) and range (10, 10, 30), x and y fall in [-5, 5) and z falls in [15, 45).
		Vector3 endPoint = moveCenter;
		endPoint.x += Random.value * moveRange.x - 0.5f * moveRange.x;
		endPoint.y += Random.value * moveRange.y - 0.5f * moveRange.y;
		endPoint.z += Random.value * moveRange.z - 0.5f * moveRange.z;
		// randomMoveNum must be at least 1. With 1 the path holds only this end point, and with 0
		// this write would index -1.
		path[pointCount - 1] = endPoint;
		iTween.MoveTo(gameObject, new Hash { { "path", path }, { "speed", speed }, { "easetype", iTween.EaseType.easeInOutQuad }, { "space", "world" }, { "orienttopath", true }, { "looktime", 2f }, { "lookahead", 0.1f }, { "onComplete", "Attack" } });
		return;
	}

	public virtual IEnumerator Attack()
	{
		material.SetColor("_BaseColor", new Color(1f, 1f, 1f, 1f));
		if (target)
		{
			double roll = Random.value;
			if (!(roll >= multiShotRate))
			{
				roll = Random.value;
				// The spinning volley can only be chosen after phase three has started. Before
				// that, every multi-shot roll takes the tail-raise volley.
				if (phase3 && !(roll >= multiShotRate2))
				{
					animation.CrossFade("Boss5Rotation");
					yield return new WaitForSeconds(2f);
					int i = 0;
					while (i < generateMultiShot2.Length)
					{
						GameObject prefab = generateMultiShot2[i];
						// Each prefab's own stored position acts as an offset in the boss's local
						// frame, so the volley keeps its layout as the boss turns.
						Vector3 spawnPos = transform.position + transform.rotation * prefab.transform.position;
						GameObject multiShot2 = InstanceManager.GetEntity().Inst(prefab, spawnPos, transform.rotation);
						// Velocities are matched to prefabs by index, so when the velocity array
						// is shorter, the later shots spawn without a velocity set here.
						if (multiShotInitVelocity2.Length > i)
						{
							multiShot2.rigidbody.velocity = transform.rotation * multiShotInitVelocity2[i];
						}
						i++;
					}
				}
				else
				{
					animation.CrossFade("Boss5TailRaise");
					yield return new WaitForSeconds(1f);
					int i = 0;
					while (i < generateMultiShot.Length)
					{
						GameObject prefab = generateMultiShot[i];
						Vector3 spawnPos = transform.position + transform.rotation * prefab.transform.position;
						GameObject multiShot = InstanceManager.GetEntity().Inst(prefab, spawnPos, transform.rotation);
						if (multiShotInitVelocity.Length > i)
						{
							multiShot.rigidbody.velocity = transform.rotation * multiShotInitVelocity[i];
						}
						i++;
					}
				}
			}
			else
			{
				headParticle.Play();
				iTween.LookTo(gameObject, target.transform.position, 2f);
				yield return new WaitForSeconds(2f);
				int i = 0;
				// shotNum is a double, so a value of 2.5 still fires three shots (i = 0, 1, 2).
				while (i < shotNum)
				{
					Vector3 toTarget = target.transform.position - transform.position;
					Vector3 eulerAngles = Quaternion.LookRotation(toTarget).eulerAngles;
					iTween.RotateTo(gameObject, new Hash { { "name", "Attack1Rotation" }, { "rotation", eulerAngles }, { "time", shotInterval }, { "easetype", iTween.EaseType.easeInOutQuad } });
					// The direction comes from the rotation at this moment, before this step's
					// RotateTo has turned the boss, so each shot flies where the boss already
					// faced.
					Vector3 shotDirection = transform.rotation * Vector3.forward;
					animation.Stop("Boss5Bite");
					animation.CrossFade("Boss5Bite");
					Vector3 shotPos = transform.position + transform.rotation * new Vector3(0f, 0f, 18f);
					GameObject shot = InstanceManager.GetEntity().Inst(generateShot, shotPos, transform.rotation);
					shot.rigidbody.velocity = shotDirection * (float)shotSpeed;
					// Because the shot is parented to the boss, it is also carried along by the
					// boss's later motion and turning.
					shot.transform.parent = transform;
					yield return new WaitForSeconds((float)shotInterval);
					i++;
				}
				// Only the tween named here is stopped, which ends the last aim step without
				// touching other tweens on the boss.
				iTween.StopByName(gameObject, "Attack1Rotation");
			}
			animation.CrossFade("Boss5Idle");
			yield return new WaitForSeconds(1f);
		}
		// This runs even when no player was found, so the boss goes straight to its next choice.
		ActionSelect();
		yield break;
	}

	public virtual IEnumerator Phase2Action()
	{
		animation.CrossFade("Boss5Bark");
		yield return new WaitForSeconds(2f);
		iTween.ShakePosition(cam.gameObject, new Hash { { "amount", new Vector3(0.2f, 0.5f, 0.2f) }, { "time", 1f }, { "ignoretimescale", false } });
		Vector3 shotPos = transform.position + new Vector3(0f, 0f, -20f);
		GameObject shot = InstanceManager.GetEntity().Inst(phaseTransShot, shotPos, transform.rotation);
		shot.rigidbody.velocity = phaseTransShotVelocity;
		// The long wait gives the phase-change shot time to play out before the normal action
		// choice resumes.
		yield return new WaitForSeconds(15f);
		animation.CrossFade("Boss5Idle");
		ActionSelect();
		yield break;
	}

	public virtual IEnumerator Disapper()
	{
		animation.CrossFade("Boss5Dead");
		GameObject deadEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"), Vector3.zero, Quaternion.identity);
		// The explosion is attached to the armature root so it follows the sinking body. Its
		// position is then set in world space to the boss's position.
		deadEffect.transform.parent = transform.Find("Armature/root");
		deadEffect.transform.position = transform.position;
		iTween.MoveAdd(gameObject, new Hash { { "y", -50 }, { "time", 10f }, { "easetype", iTween.EaseType.easeInCubic } });
		yield return new WaitForSeconds((float)10);
		// Restoring the colour before deactivation matters because Init reads defaultColor from
		// this material on the next enable.
		material.SetColor(changedColorName, defaultColor);
		// Deactivating the object triggers OnDisable, which stops the remaining coroutines and
		// tweens.
		transform.gameObject.SetActiveRecursively(false);
		yield break;
	}

	public virtual IEnumerator ApplyDamage(Hashtable info)
	{
		if (common.hp > 0)
		{
			// With maxHP 100, hp 10 and a damage of 15, health drops to -5, so the death branch
			// runs and no flash follows. Once health is at or below zero, later hits are ignored
			// by the outer check.
			double damage = RuntimeServices.UnboxDouble(info["damage"]);
			common.hp -= damage;
			if (!(common.hp > 0))
			{
				collider.enabled = false;
				StopAllCoroutines();
				// The stop halts a running flash, so its colour is restored here.
				material.SetColor(changedColorName, defaultColor);
				iTween.Stop(gameObject, true);
				((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
				StartCoroutine(Disapper());
			}
			// The damaging flag keeps overlapping hits from starting a second flash, which would
			// otherwise capture and restore the flash color. A killing hit does not flash.
			if (!damaging && common.hp > 0)
			{
				damaging = true;
				material.SetColor(changedColorName, new Color(1f, 1f, 0f, 0.5f));
				yield return new WaitForSeconds(0.1f);
				material.SetColor(changedColorName, defaultColor);
				yield return new WaitForSeconds(0.05f);
				damaging = false;
			}
		}
		yield break;
	}

	public virtual void OnDrawGizmos()
	{
		return;
	}
	public virtual void Main()
	{
		return;
	}
}
