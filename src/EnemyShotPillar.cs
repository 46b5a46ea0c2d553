/*
 * Pooled pillar attack. On enable it starts at zero x/y scale; one frame later it grows to full
 * size over 0.2 seconds with iTween and starts placing warning markers where its forward axis
 * meets z = 0. It damages the player once. Expiry, or a hit without liveAfterHit, shrinks it over
 * 0.2 seconds and deactivates it.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[AddComponentMenu("Game/Player Attack/Enemy Shot Pillar")]
[RequireComponent (typeof (Rigidbody))]
public class EnemyShotPillar : MonoBehaviour {
	
	public double damage = 15.0;
	public double livingTime = 1.0;
	public double warningSize = 3.0;
	public bool liveAfterHit;
	public GlobalParticleSystem hitGlobalParticleSystem;
	
	double livingLeftTime;
	bool finished;
	
	void OnEnable () {
		StartCoroutine (Init ());
	}
	
	void OnDisable () {
		StopAllCoroutines ();
		
		// Stopping tweens keeps a re-enabled pillar from being scaled by a leftover tween.
		iTween.Stop (gameObject, true);
	}
	
	IEnumerator Init () {
		finished = false;
		
		livingLeftTime = livingTime;
		transform.localScale = new Vector3 (0, 0, 1);
		
		// The grow tween and warnings begin on the next frame.
		yield return null;

		iTween.ScaleTo (gameObject, new Hash { { "x", 1 }, { "y", 1 }, { "delay", 0.0f }, { "time", 0.2f }, { "easetype", iTween.EaseType.linear } });
		StartCoroutine (Warning ());
	}
	
	void Update () {
		livingLeftTime -= Time.deltaTime;
		
		if (livingLeftTime < 0) {
			StartCoroutine (Disappear ());
		}
	}
	
	IEnumerator Warning () {
		yield return new WaitForSeconds (0.1f);
		
		while (true) {
			// Only the direction matters: the speed 10 cancels out in dt × velocity.
			Vector3 velocity = transform.rotation * Vector3.forward * 10f;
			if (velocity.z < 0) {
				double dz = 0 - transform.position.z;
				double dt = dz / velocity.z;
				if (dt > 0) {
					Vector3 impact = transform.position + (float)dt * velocity;
					// With dz = -z, alpha is 1 + dz/30 clamped: z = 15 gives 0.5, and z ≥ 30 gives
					// 0.
					Color color = new Color (1, 0, 0, Mathf.Lerp (0, 1, (float) (1 + dz / 30) ) );
					GlobalParticleManager.GetEntity ().AddParticle (
						(GameObject) Resources.Load ("Global Warning Plane"),
						impact,
						Vector3.zero,
						color, (float) warningSize
					);
				}
			}
			yield return new WaitForSeconds (0.1f);
		}		
	}
	
	void OnTriggerEnter (Collider Trigger) {
		// finished blocks repeat damage; with liveAfterHit the pillar stays until its lifetime
		// ends.
		if ((Trigger.tag == "Player") && !finished) {
			Trigger.SendMessage ("ApplyDamage", new Hash { { "damage", damage }, { "hit", transform.position } });
			Vector3 visualDir = transform.position - Trigger.transform.position;
			visualDir.Normalize ();
			GlobalParticleManager.GetEntity ().Emit (
				hitGlobalParticleSystem.gameObject,
				-1,
				Trigger.transform.position,
				Quaternion.LookRotation ( visualDir )
			);
			
			if (liveAfterHit) {
				finished = true;
			}else {
				StartCoroutine (Disappear ());
			}
		}
	}
	
	IEnumerator Disappear () {
		finished = true;
		
		iTween.ScaleTo (gameObject, new Hash { { "x", 0 }, { "y", 0 }, { "delay", 0.0f }, { "time", 0.2f }, { "easetype", iTween.EaseType.linear } });
		
		yield return new WaitForSeconds(0.2f);
		
		gameObject.SetActiveRecursively (false);
	}
	
}
