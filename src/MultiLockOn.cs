/*
 * Locks onto up to maxLockOnNum objects tagged Enemy that are within maxRange and within maxTheta
 * degrees of the line from a base transform to a lock-on area object, putting the most central
 * ones first. With a main camera, pressing Process moves the area to the mouse point 50 units
 * deep, locks on, and then sends Fire and Turn. Without a camera, a coroutine locks on and fires
 * every 0.3 seconds, using the area's fixed spot ahead of this object. Sight objects follow the
 * locked targets each frame, and GetTargets exposes the same array to Fire receivers.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Player Weapon/Multi Lockon")]
public class MultiLockOn : MonoBehaviour
{
	public double maxRange = 100.0f;
	public double maxTheta = 30.0f;
	public int maxLockOnNum = 5;

	private Camera mainCamera = null;
	private WeaponCommon common;
	private Transform lockonBase;
	private GameObject lockonArea;
	private GameObject[] lockonSights;
	public Transform[] lockonTargets;

	private double maxThetaC;

	public virtual void Start() {
		common = (WeaponCommon)GetComponent(typeof(WeaponCommon));
		// The cosine is cached so the cone test can compare dot products directly: 30 degrees
		// gives about 0.866, and any enemy direction whose dot with the aim is lower lies outside
		// the cone.
		maxThetaC = Mathf.Cos(Mathf.Deg2Rad * (float) maxTheta);
		
		lockonArea = (GameObject)Object.Instantiate(Resources.Load("Preload/LockOn Base"));
		lockonArea.transform.parent = this.transform;
		lockonArea.transform.localPosition = 50.0f * Vector3.forward;
		// This is the cone's half-width at 50 units, so the area's scale matches the cone where it
		// sits: 50 × tan 30° ≈ 28.9.
		double size = 50.0f * Mathf.Tan(Mathf.Deg2Rad * (float) maxTheta);
		lockonArea.transform.localScale = new Vector3((float) size, (float) size, 0);
		
		lockonSights = new GameObject[maxLockOnNum];
		for (int i = 0; i < maxLockOnNum; i++) {
			lockonSights[i] = (GameObject)Object.Instantiate(Resources.Load("Preload/LockOn Sight"));
		}
		lockonTargets = new Transform[maxLockOnNum];
		
		GameObject maincam = GameObject.FindWithTag("MainCamera");
		if (maincam) {
			mainCamera = (Camera)maincam.GetComponent(typeof(Camera));
			lockonBase = mainCamera.transform;
		}
		else {
			lockonBase = this.transform;
			StartCoroutine(this.LockOnLoop());
		}
	}
	
	public virtual void Update() {
		for (int i = 0; i < maxLockOnNum; i++) {
			// Slots whose target was destroyed or deactivated are cleared, so GetTargets returns
			// null entries rather than stale ones.
			if (lockonTargets[i] && lockonTargets[i].gameObject.active) {
				lockonSights[i].transform.position = lockonTargets[i].transform.position;
			}
			else {
				lockonTargets[i] = null;
			}
		}

		if (common.IsActivated() && common.IsReady() && Input.GetButtonDown("Process") && mainCamera) {
			Vector3 worldPos = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 50.0f));
			lockonArea.transform.position = worldPos;
			// Lockon runs before Fire so that receivers reading GetTargets see the targets from
			// this press.
			Lockon();
			
			this.SendMessage("Fire", null, SendMessageOptions.DontRequireReceiver);
			this.SendMessageUpwards("Turn", worldPos, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator LockOnLoop() {
		yield return null;
		while (true) {
			if (common.IsActivated() && common.IsReady()) {
				Lockon();
				this.SendMessage("Fire", null, SendMessageOptions.DontRequireReceiver);
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	public virtual void Lockon() {
		GlobalParticleManager.GetEntity().AddParticle((GameObject)Resources.Load("Preload/Global LockOn Area Large"),
				lockonArea.transform.position, Vector3.zero, 2.0f * lockonArea.transform.localScale.x);

		Vector3 nomVec = lockonArea.transform.position - lockonBase.position;
		nomVec.Normalize();
		GameObject[] targets = GameObject.FindGameObjectsWithTag("Enemy");
		Hashtable 			targetsByDot = new Hashtable();
		UnityScript.Lang.Array dots = new UnityScript.Lang.Array();

		foreach (GameObject go in targets) {
			Vector3 diff = go.transform.position - lockonBase.position;
			float mag = diff.magnitude;
			if (mag > maxRange) continue;
			diff.Normalize();
			float dotp = Vector3.Dot(nomVec, diff);
			if (dotp < maxThetaC) continue;
			
			// The dot value is the table key, so when two enemies sit at exactly the same angle
			// only the first one found is kept.
			if (targetsByDot.ContainsKey(dotp) == false) {
				targetsByDot.Add(dotp, go.transform);
				dots.Add(dotp);
			}
		}
		
		// Sorting in descending order puts the enemies nearest the aim line first, so they fill
		// the lowest slots.
		dots.Sort();
		dots.Reverse();
		
		int i = 0;
		for (; i < maxLockOnNum; i++) {
			if (i >= dots.length) break;
			lockonTargets[i] = targetsByDot[dots[i]] as Transform;
			lockonSights[i].transform.position = lockonTargets[i].transform.position;
		}
		// The remaining slots are cleared, so finding fewer enemies than maxLockOnNum leaves no
		// old targets behind.
		for (; i < maxLockOnNum; i++) lockonTargets[i] = null;

		StartCoroutine(this.DisplayLockonMarker());
	}

	public virtual IEnumerator DisplayLockonMarker() {
		// One marker is shown per occupied slot, 0.1 seconds apart, and empty slots still take
		// their wait.
		for (int i = 0; i < maxLockOnNum; i++) {
			if (lockonTargets[i])
			GlobalParticleManager.GetEntity().AddParticle((GameObject)Resources.Load("Preload/Global LockOn Area Sight"),
					lockonTargets[i].transform.position, Vector3.zero);
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void WeaponActivatChanged(bool atc) {
		if (common == null) return;
	}
	
	public virtual Transform[] GetTargets() {
		return lockonTargets;
	}
	
	public virtual void OnDestroy() {
		// The sights and the area are separate instantiated objects, so they are destroyed here
		// with the weapon.
		for (int i = 0; i < maxLockOnNum; i++) Object.Destroy(lockonSights[i]);
		Object.Destroy(lockonArea);
	}
}
