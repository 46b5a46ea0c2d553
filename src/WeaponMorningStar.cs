/// <summary>
/// Fires one shot and a muzzle effect 4 units ahead of the weapon, aimed along the line from the
/// weapon's centre to SingleLockOn's target, and restarts the charging effect. Update mirrors
/// WeaponCommon's state into the idle and activate animations and the charge effects. The activate
/// animation's speed is set once in Start and rewound on each shot.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(WeaponCommon))]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Weapon MorningStar")]
[UnityEngine.RequireComponent(typeof(SingleLockOn))]
public class WeaponMorningStar : UnityEngine.MonoBehaviour {
    private WeaponCommon common;
    private SingleLockOn lockon;
    public float activateAnimationSpeedRate = 1f;
    public UnityEngine.GameObject shot;
    public UnityEngine.GameObject fireEffect;
    public UnityEngine.ParticleSystem chargeEffect;
    public UnityEngine.ParticleSystem chargeCompleteEffect;

    public virtual void Start() {
        this.common = (WeaponCommon)this.GetComponent(typeof(WeaponCommon));
        this.lockon = (SingleLockOn)this.GetComponent(typeof(SingleLockOn));
        // Applies only to the activate clip, and only at Start.
        this.animation["WpnMsActivate"].speed = this.activateAnimationSpeedRate;
    }

    public virtual void Update() {
        if (!this.common.IsActivated()) {
            if (this.chargeEffect.enableEmission) this.chargeEffect.enableEmission = false;
            if (this.chargeCompleteEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
            if (!this.animation.IsPlaying("WpnMsIdle")) this.animation.CrossFade("WpnMsIdle");
        } else {
            if (!this.animation.IsPlaying("WpnMsActivate")) this.animation.CrossFade("WpnMsActivate");
            if (this.common.IsActivated() && !this.common.IsReady() && !this.chargeEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
            // When ready, the charge-complete effect replaces the charging one.
            if (this.common.IsActivated() && this.common.IsReady() && !this.chargeCompleteEffect.enableEmission) {
                this.chargeCompleteEffect.enableEmission = true;
                this.chargeEffect.enableEmission = false;
            }
        }
    }

    public virtual void Fire() {
        UnityEngine.Transform target = this.lockon.GetTarget();
        // Measured from the weapon's centre, not the muzzle, so the shot flies parallel to that
        // line.
        UnityEngine.Vector3 shotDir = target.transform.position - this.transform.position;
        UnityEngine.GameObject shotObject = InstanceManager.GetEntity().Inst(this.shot, this.transform.position + this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, 4)), UnityEngine.Quaternion.LookRotation(shotDir));
        shotObject.SendMessage("SetDamageRate", this.common.GetDamageRate());
        UnityEngine.GameObject effect = InstanceManager.GetEntity().Inst(this.fireEffect, this.transform.position + this.transform.TransformDirection(new UnityEngine.Vector3(0, 0, 4)), UnityEngine.Quaternion.LookRotation(shotDir));
        // Only the effect is parented; the shot flies free.
        effect.transform.parent = this.transform;
        this.chargeEffect.Clear();
        this.chargeEffect.Play();
        // Rewinds the activate animation so it replays with each shot.
        this.animation["WpnMsActivate"].time = 0;
        this.common.Fired();
    }
}
