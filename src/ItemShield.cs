/*
 * Drives a shield pickup. On enable it launches along negative z, clamps itself into the level's
 * control area, and starts a coroutine that drops a green marker at its spot every half second.
 * While in front of z 0 it is drawn toward the player. It deactivates past z -10, when its
 * lifetime ends, or on touching the player, which sends an ITEM message with shieldValue.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[AddComponentMenu("Game/Item/Item Shield")]
[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class ItemShield : MonoBehaviour
{
	public double shieldValue = 1;

	public float absorbRange = 10;
	public float absorbForce = 20;
	public double livingTime = 20;

	Transform target;
	float sqrAbsRange;
	double livingLeftTime;
	double pSize;

	void OnEnable()
	{
		rigidbody.velocity = new Vector3 (0, 0, -10);
		target = GameObject.FindWithTag ("Player").transform;
		sqrAbsRange = absorbRange * absorbRange;
		livingLeftTime = livingTime;

		// The marker size is the collider diameter plus 2, so a radius of 1 gives 4.
		pSize = (GetComponent (typeof(SphereCollider)) as SphereCollider).radius * 2 + 2;

		// Set Control Area
		var spareBoarder = 1f;
		var att = GameObject.FindWithTag ("Level Attribute").GetComponent (typeof(LevelAttribute)) as LevelAttribute;
		var area = att.controllArea;

		// This pulls the item back to 1 unit inside each edge of the control area. For example,
		// with yMin at 0, a y of -3 becomes 1.
		if (transform.position.x > area.xMax - spareBoarder) {
			transform.position = (new Vector3 (area.xMax - spareBoarder, transform.position.y, transform.position.z));
		}
		if (transform.position.x < area.xMin + spareBoarder) {
			transform.position = (new Vector3 (area.xMin + spareBoarder, transform.position.y, transform.position.z));
		}
		if (transform.position.y > area.yMax - spareBoarder) {
			transform.position = (new Vector3 (transform.position.x, area.yMax - spareBoarder, transform.position.z));
		}
		if (transform.position.y < area.yMin + spareBoarder) {
			transform.position = (new Vector3 (transform.position.x, area.yMin + spareBoarder, transform.position.z));
		}

		// Display
		StartCoroutine (Display ());
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	void FixedUpdate()
	{
		// Moving
		Vector3 dir = target.transform.position - transform.position;

		float sqrDist = dir.sqrMagnitude;

		if (transform.position.z > 0 && sqrDist <= sqrAbsRange && sqrDist != 0) {
			// After this division the vector's length is 1/distance, so closer items are pulled
			// harder. At distance 4 the force is 20 * 4/16 = 5. The zero check avoids dividing by
			// zero.
			dir /= sqrDist;
			rigidbody.AddForce (dir * absorbForce);
		}
			
		// Dying
		if (transform.position.z < -10)		gameObject.SetActiveRecursively (false);
		livingLeftTime -= Time.fixedDeltaTime;
		if (livingLeftTime < 0)				gameObject.SetActiveRecursively (false);
	}

	IEnumerator Display()
	{
		yield return null;
		while (true) {
		
			// Draw
			var impact = transform.position;
			// Alpha fades from 0.8 at z 0 to 0.2 at z 50, with Lerp clamping outside that range.
			// The marker itself is placed on the z 0 plane.
			var color = new Color(0, 1, 0.5f, Mathf.Lerp(0.2f, 0.8f, 1-impact.z/50));
			impact.z = 0;
			GlobalParticleManager.GetEntity ().AddParticle (Resources.Load ("Global Gate Square") as GameObject, impact, Vector3.zero, color, (float)pSize);
			
			yield return new WaitForSeconds (0.5f);
		}
	}

	void OnTriggerEnter (Collider Trigger)
	{
		if(Trigger.gameObject.tag == "Player")
		{
			Trigger.gameObject.SendMessage("GetItem", new Hash {	{"type", "ITEM"}, 
																		{"shieldValue", shieldValue}});
			gameObject.SetActiveRecursively (false);
		}
	}
}
