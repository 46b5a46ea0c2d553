/// <summary>
/// Launches one homing projectile per entry in hominglasers, spreading them over the targets from
/// MultiLockOn. It also drives the idle and activate animations and a charge-complete glow from
/// WeaponCommon's state. Fire only proceeds when the first target slot is filled, and it starts the
/// reload through Fired only after launching.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(WeaponCommon))]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Weapon Homing Laser 4")]
[UnityEngine.RequireComponent(typeof(MultiLockOn))]
public class WeaponArrow : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject[] hominglasers;
    public UnityEngine.ParticleSystem chargeCompleteEffect;
    private WeaponCommon common;
    private MultiLockOn lockon;
    private double readyLeftTime;
    private double reloadLeftTime;

    public virtual void Start() {
        this.common = (WeaponCommon)this.GetComponent(typeof(WeaponCommon));
        this.lockon = (MultiLockOn)this.GetComponent(typeof(MultiLockOn));
    }

    public virtual void Update() {
        if (!this.common.IsActivated()) {
            if (this.chargeCompleteEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
            if (!this.animation.IsPlaying("WpnHMIdle")) this.animation.CrossFade("WpnHMIdle");
        } else {
            if (!this.animation.IsPlaying("WpnHMActivate")) this.animation.CrossFade("WpnHMActivate");
            // The glow shows only while activated and ready; the next line turns it off during
            // reload.
            if (this.common.IsActivated() && this.common.IsReady() && !this.chargeCompleteEffect.enableEmission) this.chargeCompleteEffect.enableEmission = true;
            if (this.common.IsActivated() && !this.common.IsReady() && this.chargeCompleteEffect.enableEmission) this.chargeCompleteEffect.enableEmission = false;
        }
    }

    public virtual void Fire() {
        UnityEngine.Transform[] targets = this.lockon.GetTargets();
        if (targets.Length > 0 && targets[0] != null) {
            int targetIndex = 0;
            for (int i = 0; i < this.hominglasers.Length; i++) {
                // The prefab's own world position is added as an offset to this object's position.
                UnityEngine.Vector3 position = this.transform.position + this.hominglasers[i].transform.position;
                UnityEngine.Quaternion rotation = this.hominglasers[i].transform.rotation;
                UnityEngine.GameObject laser = InstanceManager.GetEntity().Inst(this.hominglasers[i], position, rotation);
                ShotHomingLaser homingLaser = (ShotHomingLaser)laser.GetComponent(typeof(ShotHomingLaser));
                // Prefabs without ShotHomingLaser are treated as ShotHomingBom.
                if (homingLaser) {
                    homingLaser.SetTarget(targets[targetIndex]);
                    homingLaser.SetDamageRate(this.common.GetDamageRate());
                } else {
                    ShotHomingBom homingBomb = (ShotHomingBom)laser.GetComponent(typeof(ShotHomingBom));
                    homingBomb.SetTarget(targets[targetIndex]);
                    homingBomb.SetDamageRate(this.common.GetDamageRate());
                }
                targetIndex++;
                // Round robin that wraps at the array end or at the first empty slot: four prefabs
                // with targets [A, B, null] aim at A, B, A, B.
                if (targetIndex >= targets.Length || !targets[targetIndex]) targetIndex = 0;
            }
            this.common.Fired();
        }
    }
}
