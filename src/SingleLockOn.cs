/// <summary>
/// Aims a weapon by picking one object tagged "Enemy" inside a cone and range, then asks sibling
/// components to fire and parent objects to turn. With a camera tagged "MainCamera", pressing the
/// "Process" button moves the aim area under the pointer and fires. Without one, a coroutine
/// auto-fires straight ahead every 0.3 s while the weapon is activated and ready. Start must run
/// before Update or the coroutine, since it builds the area and sight objects and the cosine
/// threshold they use. Lockon writes lockonTarget, which Update keeps the sight on and GetTarget
/// hands to the weapon scripts.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Single Lockon")]
public class SingleLockOn : UnityEngine.MonoBehaviour {
    public double maxRange = 100f;
    /// <summary>
    /// Half-angle of the aiming cone in degrees; Start turns it into maxThetaC and the area scale,
    /// so changing it later has no effect.
    /// </summary>
    public double maxTheta = 15f;
    /// <summary>
    /// Seconds a tap made while the weapon is not ready stays queued; it fires on the first frame
    /// within that window that the weapon is activated and ready.
    /// </summary>
    public double maxPreserveTapTime = 0.1f;
    private double preserveTapTime;
    private UnityEngine.Vector2 preserveTap;
    private UnityEngine.Camera mainCamera;
    private WeaponCommon common;
    private UnityEngine.Transform lockonBase;
    private UnityEngine.GameObject lockonArea;
    private UnityEngine.GameObject lockonSight;
    private UnityEngine.Transform lockonTarget;
    /// <summary>
    /// Cosine of maxTheta; with 15 degrees it is about 0.966, and an enemy passes when the dot
    /// product of the unit directions is at least this.
    /// </summary>
    private double maxThetaC;
    public virtual void Start() {
        this.common = (WeaponCommon)this.GetComponent(typeof(WeaponCommon));
        this.maxThetaC = UnityEngine.Mathf.Cos((float)(UnityEngine.Mathf.Deg2Rad * this.maxTheta));
        this.lockonArea = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Preload/LockOn Base"));
        this.lockonArea.transform.parent = this.transform;
        this.lockonArea.transform.localPosition = 50f * UnityEngine.Vector3.forward;
        // Radius of the cone at depth 50, so the area marker matches what can be locked: 50 *
        // tan(15°) ≈ 13.4.
        double areaScale = 50f * UnityEngine.Mathf.Tan((float)(UnityEngine.Mathf.Deg2Rad * this.maxTheta));
        this.lockonArea.transform.localScale = new UnityEngine.Vector3((float)areaScale, (float)areaScale, 0f);
        this.lockonSight = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Preload/LockOn Sight"));
        this.lockonSight.transform.parent = this.transform;
        this.lockonSight.transform.localPosition = 50f * UnityEngine.Vector3.forward;
        UnityEngine.GameObject cameraObject = UnityEngine.GameObject.FindWithTag("MainCamera");
        if (cameraObject) {
            this.mainCamera = (UnityEngine.Camera)cameraObject.GetComponent(typeof(UnityEngine.Camera));
            this.lockonBase = this.mainCamera.transform;
        } else {
            // Without a camera the cone points from this object straight to the area 50 units
            // ahead, and firing is left to LockOnLoop, since LockOnAndFire does nothing without a
            // camera.
            this.lockonBase = this.transform;
            this.StartCoroutine(this.LockOnLoop());
        }
    }
    public virtual void Update() {
        // A destroyed transform compares false, so a dead or deactivated target is dropped here.
        if (this.lockonTarget && this.lockonTarget.gameObject.active) {
            this.lockonSight.transform.position = this.lockonTarget.transform.position;
        } else {
            this.lockonTarget = null;
        }
        if (UnityEngine.Input.GetButtonDown("Process")) {
            if (this.common.IsActivated() && this.common.IsReady()) {
                this.LockOnAndFire(UnityEngine.Input.mousePosition);
            } else {
                // Queue the tap; the else branch below fires it on a later frame if readiness
                // comes before the timer runs out.
                this.preserveTapTime = this.maxPreserveTapTime;
                this.preserveTap = UnityEngine.Input.mousePosition;
            }
        } else {
            if (this.preserveTapTime > 0 && this.common.IsActivated() && this.common.IsReady()) {
                this.preserveTapTime = 0;
                this.LockOnAndFire(this.preserveTap);
            }
        }
        // Runs every frame, so the timer goes negative and a stale tap never fires.
        this.preserveTapTime -= UnityEngine.Time.deltaTime;
    }
    public virtual void LockOnAndFire(UnityEngine.Vector2 position) {
        if (this.mainCamera) {
            // Depth 50 matches the area's local distance, keeping its scaled radius consistent
            // with the cone.
            UnityEngine.Vector3 worldPos = this.mainCamera.ScreenToWorldPoint(new UnityEngine.Vector3(position.x, position.y, 50f));
            this.lockonArea.transform.position = worldPos;
            this.Lockon();
            // Fire reaches each component on this object that defines it, such as the weapon
            // scripts; Turn goes to this object and its parents, toward the locked enemy or else
            // the tapped point.
            this.SendMessage("Fire", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            if (this.lockonTarget == null) {
                this.SendMessageUpwards("Turn", worldPos, UnityEngine.SendMessageOptions.DontRequireReceiver);
            } else {
                this.SendMessageUpwards("Turn", this.lockonTarget.transform.position, UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public virtual System.Collections.IEnumerator LockOnLoop() {
        // Waits one frame before the first check.
        yield return null;
        while (true) {
            if (this.common.IsActivated() && this.common.IsReady()) {
                this.Lockon();
                this.SendMessage("Fire", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
            yield return new UnityEngine.WaitForSeconds(0.3f);
        }
    }
    public virtual void Lockon() {
        // Marker sized to the area's diameter, twice its scale.
        GlobalParticleManager.GetEntity().AddParticle((UnityEngine.GameObject)UnityEngine.Resources.Load("Preload/Global LockOn Area Small"), this.lockonArea.transform.position, UnityEngine.Vector3.zero, 2f * this.lockonArea.transform.localScale.x);
        // Cone axis runs from the camera, or this object, through the area's centre.
        UnityEngine.Vector3 lockonDir = this.lockonArea.transform.position - this.lockonBase.position;
        lockonDir.Normalize();
        UnityEngine.GameObject[] enemies = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
        System.Collections.Hashtable targetsByDot = new System.Collections.Hashtable();
        UnityScript.Lang.Array dots = new UnityScript.Lang.Array();
        {
            UnityEngine.GameObject[] enemyList = enemies;
            for (int index = 0; index < enemyList.Length; index++) {
                UnityEngine.GameObject enemy = enemyList[index];
                UnityEngine.Vector3 toEnemy = enemy.transform.position - this.lockonBase.position;
                float distance = toEnemy.magnitude;
                if (distance <= this.maxRange) {
                    toEnemy.Normalize();
                    float dot = UnityEngine.Vector3.Dot(lockonDir, toEnemy);
                    if (dot >= this.maxThetaC) {
                        // Enemies with exactly the same dot collide as keys; only the first one
                        // found is kept.
                        if (!targetsByDot.ContainsKey(dot)) {
                            targetsByDot.Add(dot, enemy.transform);
                            dots.Add(dot);
                        }
                    }
                }
            }
        }
        if (dots.length > 0) {
            // An ascending sort then a reverse puts the largest dot, the smallest angle from the
            // axis, first: an enemy at 5 degrees (dot ≈ 0.996) beats one at 10 degrees (≈ 0.985).
            dots.Sort();
            dots.Reverse();
            this.lockonTarget = targetsByDot[dots[0]] as UnityEngine.Transform;
            this.lockonSight.transform.position = this.lockonTarget.transform.position;
            GlobalParticleManager.GetEntity().AddParticle((UnityEngine.GameObject)UnityEngine.Resources.Load("Preload/Global LockOn Area Sight"), this.lockonSight.transform.position, UnityEngine.Vector3.zero);
        } else {
            this.lockonTarget = null;
            // With no candidate the sight rests on the area centre.
            this.lockonSight.transform.position = this.lockonArea.transform.position;
        }
    }
    public virtual void WeaponActivatChanged(bool atc) {
        if (this.common == null) {
        }
    }
    public virtual UnityEngine.Transform GetTarget() {
        // Falls back to the area so weapons always get an aim point, even with nothing locked.
        return this.lockonTarget && this.lockonTarget.gameObject.active ? this.lockonTarget : this.lockonArea.transform;
    }
    public virtual void OnDestroy() {
        // The area and sight are separate instances, destroyed here together with this component.
        UnityEngine.Object.Destroy(this.lockonArea);
        UnityEngine.Object.Destroy(this.lockonSight);
    }
}
