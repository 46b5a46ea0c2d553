/// <summary>
/// Holds the shared state of one weapon: activation, a ready and reload timer, a level read from
/// saved progress, and the reload bar in the UI. SetActivate or TurnActivated start a readyTime
/// wait, Fired starts a reloadTime wait, and Update sets isReady true only once both have run out.
/// Weapon scripts poll IsActivated and IsReady, and call GetDamageRate and Fired when shooting.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Game/Player Weapon/Weapon Common")]
public class WeaponCommon : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture2D[] nameTextures;
    public double readyTime = 0.5f;
    public double reloadTime = 0.1f;
    public int maxWeaponLevel = 2;
    public int weaponLevel;
    /// <summary>
    /// Minimum saved count for each level index; the level is capped at maxWeaponLevel.
    /// </summary>
    public int[] expForLevel = {0, 3, 6, 10, 15};
    private bool isActivated;
    private bool isReady;
    /// <summary>
    /// Set by the first Fired; until then the reload UI is never faded out.
    /// </summary>
    private bool isfired;
    private double readyLeftTime;
    private double reloadLeftTime;
    private double basicDamageRate = 1f;
    private UnityEngine.GameObject reloadBaseNGUI;
    private UIFilledSprite reloadBarNGUI;
    private TouchPad touchpad;

    public virtual void Start() {
        UnityEngine.GameObject touchPadObject = UnityEngine.GameObject.FindWithTag("Touch Pad");
        if (touchPadObject) this.touchpad = (TouchPad)touchPadObject.GetComponent(typeof(TouchPad));
        this.reloadBaseNGUI = UnityEngine.GameObject.FindWithTag("Reload Base");
        UnityEngine.GameObject reloadBarObject = UnityEngine.GameObject.FindWithTag("Reload Bar");
        if (reloadBarObject) this.reloadBarNGUI = (UIFilledSprite)reloadBarObject.GetComponent(typeof(UIFilledSprite));
        this.weaponLevel = this.GetWeaponLevel();
    }

    public virtual int GetWeaponLevel() {
        // The saved count is keyed by this GameObject's name, so a renamed object starts from
        // zero.
        int gotNum = UnityEngine.PlayerPrefs.GetInt(this.gameObject.name, 0);
        int level = this.CheckWeaponLevel(gotNum);
        UnityEngine.MonoBehaviour.print(this.gameObject.name + " got:" + gotNum + " lv:" + level);
        return level;
    }

    public virtual int CheckWeaponLevel(int gotNum) {
        int level = 0;
        // Keeps the highest index whose threshold is met: 7 passes 0, 3 and 6 for level 2, while
        // 12 reaches index 3 and is capped to 2.
        for (int i = 0; i < this.expForLevel.Length; i++) if (gotNum >= this.expForLevel[i]) level = i;
        if (level > this.maxWeaponLevel) level = this.maxWeaponLevel;
        return level;
    }

    public virtual int GetExpForLevelUp() {
        int gotNum = UnityEngine.PlayerPrefs.GetInt(this.gameObject.name, 0);
        int level = this.CheckWeaponLevel(gotNum);
        int result;
        // Zero at the cap or past the table's end; otherwise the remainder, e.g. 4 gives level 1
        // and 6 - 4 = 2 still to go.
        if (level >= this.maxWeaponLevel || level + 1 >= this.expForLevel.Length) {
            result = 0;
        } else {
            int nextLevel = level + 1;
            UnityEngine.MonoBehaviour.print(this.gameObject.name + " got:" + gotNum + " lv:" + level + " next lv exp:" + this.expForLevel[nextLevel]);
            result = this.expForLevel[nextLevel] - gotNum;
        }
        return result;
    }

    public virtual void SetActivate(bool act) {
        this.isActivated = act;
        this.gameObject.SendMessage("WeaponActivatChanged", this.isActivated);
        this.readyLeftTime = this.readyTime;
        this.reloadLeftTime = 0;
    }

    public virtual void Update() {
        if (0 < this.readyLeftTime || 0 < this.reloadLeftTime) {
            if (0 < this.readyLeftTime) this.readyLeftTime -= UnityEngine.Time.deltaTime;
            if (0 < this.reloadLeftTime) this.reloadLeftTime -= UnityEngine.Time.deltaTime;
            // Clamped so the bar fraction below tops out at exactly 1.
            if (0 >= this.reloadLeftTime) this.reloadLeftTime = 0;
            this.isReady = false;
        } else {
            if (!this.isReady && this.reloadBaseNGUI && this.isfired) {
                // Fades the reload UI out over half a second when a reload completes.
                TweenColor.Begin(this.reloadBaseNGUI, 0.5f, new UnityEngine.Color(0f, 0f, 0.5f, 0f));
                TweenColor.Begin(this.reloadBarNGUI.gameObject, 0.5f, new UnityEngine.Color(0f, 0f, 0.5f, 0f));
            }
            this.isReady = true;
        }
        // With reloadTime 0.1 and 0.05 s left, the bar is half full.
        if (this.isActivated && this.reloadBaseNGUI) this.reloadBarNGUI.fillAmount = (float)(1f - this.reloadLeftTime / this.reloadTime);
    }

    public virtual TouchPad GetTouchPad() {
        return this.touchpad;
    }

    public virtual void Fired() {
        this.isReady = false;
        this.isfired = true;
        this.reloadLeftTime = this.reloadTime;
        if (this.reloadBaseNGUI) {
            TweenColor.Begin(this.reloadBaseNGUI, 0.1f, new UnityEngine.Color(1f, 1f, 1f, 1f));
            TweenColor.Begin(this.reloadBarNGUI.gameObject, 0.1f, new UnityEngine.Color(1f, 1f, 1f, 1f));
        }
    }

    public virtual void SetBasicDamageRate(double dr) {
        this.basicDamageRate = dr;
    }

    public virtual double GetDamageRate() {
        // Each level adds a quarter: level 2 on a base of 1 gives 1.5.
        return this.basicDamageRate + 0.25f * this.weaponLevel;
    }

    public virtual bool IsActivated() {
        return this.isActivated;
    }

    public virtual bool IsReady() {
        return this.isReady;
    }

    public virtual void TurnActivated() {
        this.isActivated = !this.isActivated;
        // Unlike SetActivate, readiness is cleared at once rather than on the next Update.
        this.isReady = false;
        this.gameObject.SendMessage("WeaponActivatChanged", this.isActivated);
        this.readyLeftTime = this.readyTime;
        this.reloadLeftTime = 0;
    }
}
