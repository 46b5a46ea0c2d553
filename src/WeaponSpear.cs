/// <summary>
/// Fires a burst of burstNum shots from 3 units ahead of the weapon, one every burstInterval
/// seconds, toward the target SingleLockOn gives. Update only swaps the idle and activate
/// animations.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(SingleLockOn))]
[UnityEngine.RequireComponent(typeof(WeaponCommon))]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Weapon Spear")]
public class WeaponSpear : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject shot;
    public int burstNum = 3;
    public double burstInterval = 0.2f;
    private WeaponCommon common;
    private SingleLockOn lockon;
    public UnityEngine.GameObject fireEffect;

    public virtual void Start() {
        this.common = (WeaponCommon)this.GetComponent(typeof(WeaponCommon));
        this.lockon = (SingleLockOn)this.GetComponent(typeof(SingleLockOn));
    }

    public virtual void Update() {
        if (!this.common.IsActivated()) {
            if (!this.animation.IsPlaying("WpnDefIdle")) this.animation.CrossFade("WpnDefIdle");
        } else if (!this.animation.IsPlaying("WpnDefActivate")) this.animation.CrossFade("WpnDefActivate");
    }

    /// <summary>
    /// The defaults give shots at 0, 0.2 and 0.4 seconds.
    /// </summary>
    public virtual System.Collections.IEnumerator Fire() {
        UnityEngine.Transform target = this.lockon.GetTarget();
        UnityEngine.Vector3 firePos = this.transform.position + this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, 3));
        UnityEngine.Vector3 targetPos = target.transform.position;
        // The direction is taken once, so later shots of the burst keep it even if the target or
        // the weapon moves.
        UnityEngine.Vector3 shotDir = targetPos - firePos;
        // Reload starts with the first shot, not after the burst.
        this.common.Fired();
        for (int i = 0; i < this.burstNum; i++) {
            // The muzzle is recomputed for each shot so it follows the weapon.
            firePos = this.transform.position + this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, 3));
            // A random roll about the flight axis gives each shot a different orientation around
            // its direction.
            UnityEngine.GameObject ishot = InstanceManager.GetEntity().Inst(this.shot, firePos, UnityEngine.Quaternion.LookRotation(shotDir) * UnityEngine.Quaternion.AngleAxis(UnityEngine.Random.value * 360, UnityEngine.Vector3.forward));
            ishot.SendMessage("SetDamageRate", this.common.GetDamageRate());
            UnityEngine.GameObject effect = InstanceManager.GetEntity().Inst(this.fireEffect, firePos, UnityEngine.Quaternion.LookRotation(shotDir));
            effect.transform.parent = this.transform;
            yield return new UnityEngine.WaitForSeconds((float)this.burstInterval);
        }
    }
}
