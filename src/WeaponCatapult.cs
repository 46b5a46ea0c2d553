/// <summary>
/// Fires one shot at SingleLockOn's target from a launch point offset left of and ahead of the
/// weapon, tilted so it still heads at the target. The shot and the muzzle effect are parented to
/// the weapon so they follow it, and WeaponCommon's Fired starts the reload. Update swaps the idle
/// and activate animations and switches the charge effects as readiness changes.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(SingleLockOn))]
[UnityEngine.RequireComponent(typeof(WeaponCommon))]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Weapon Catapult")]
public class WeaponCatapult : UnityEngine.MonoBehaviour {
    private WeaponCommon common;
    private SingleLockOn lockon;
    public UnityEngine.GameObject shot;
    public UnityEngine.GameObject fireEffect;
    public UnityEngine.ParticleSystem chargeEffect;
    public UnityEngine.ParticleSystem chargeCompleteEffect;

    public virtual void Start() {
        this.common = (WeaponCommon)this.GetComponent(typeof(WeaponCommon));
        this.lockon = (SingleLockOn)this.GetComponent(typeof(SingleLockOn));
    }

    public virtual void Update() {
        if (!this.common.IsActivated()) {
            if (this.chargeEffect.enableEmission) this.chargeEffect.enableEmission = false;
            if (this.chargeCompleteEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
            if (!this.animation.IsPlaying("WpnCptIdle")) this.animation.CrossFade("WpnCptIdle");
        } else {
            if (!this.animation.IsPlaying("WpnCptActivate")) this.animation.CrossFade("WpnCptActivate");
            if (this.common.IsActivated() && !this.common.IsReady() && !this.chargeEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
            // On reaching ready, the charge-complete effect replaces the charging one; Fire
            // restarts charging.
            if (this.common.IsActivated() && this.common.IsReady() && !this.chargeCompleteEffect.enableEmission) {
                this.chargeCompleteEffect.enableEmission = true;
                this.chargeEffect.enableEmission = false;
            }
        }
    }

    public virtual void Fire() {
        // Never null, since SingleLockOn falls back to its aim area.
        UnityEngine.Transform target = this.lockon.GetTarget();
        UnityEngine.Vector3 offset = new UnityEngine.Vector3(-1f, 0, 2.5f);
        UnityEngine.Vector3 toTarget = target.transform.position - this.transform.position;
        UnityEngine.Quaternion lookRotation;
        lookRotation = new UnityEngine.Quaternion();
        lookRotation.SetLookRotation(toTarget);
        // Where the offset lands when its frame faces the target.
        UnityEngine.Vector3 launchPos = this.transform.position + lookRotation * offset;
        UnityEngine.Vector3 launchToTarget = target.transform.position - launchPos;
        UnityEngine.Quaternion correction;
        correction = new UnityEngine.Quaternion();
        // Rotation from the centre-to-target line to the launch-point-to-target line; used as the
        // shot's local rotation, it turns the shot inward by the angle the sideways offset
        // creates.
        correction.SetFromToRotation(toTarget, launchToTarget);
        UnityEngine.Vector3 firePos = this.transform.position + this.transform.TransformDirection(offset);
        UnityEngine.GameObject shotObject = InstanceManager.GetEntity().Inst(this.shot, firePos, UnityEngine.Quaternion.identity);
        shotObject.SendMessage("SetDamageRate", this.common.GetDamageRate());
        shotObject.transform.parent = this.transform;
        // Applied after parenting so the correction is relative to the weapon's facing.
        shotObject.transform.localRotation = correction;
        UnityEngine.GameObject effect = InstanceManager.GetEntity().Inst(this.fireEffect, this.transform.position + this.transform.TransformDirection(new UnityEngine.Vector3(-1f, 0, 4f)), correction);
        effect.transform.parent = this.transform;
        this.chargeEffect.Clear();
        this.chargeEffect.Play();
        this.common.Fired();
    }
}
