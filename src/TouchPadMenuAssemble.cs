/*
 * Runs the pre-level equipment menu. Start reads saved choices from PlayerPrefs, builds a vertical
 * column of weapon icons from the Class Weapon prefab, gathers the owned skins and attaches the
 * saved slot-1 weapon to the mainBody model. Update turns clicks into actions: the two attack
 * buttons pick which slot is active, the skin button cycles owned skins, a raycast onto a
 * WeaponSelector icon assigns that weapon to the active slot, and the up and down buttons scroll
 * the menu object by six units. Every weapon change goes through the AttachWeapon coroutine, which
 * replaces the object held in attachingWeapon.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[UnityEngine.AddComponentMenu("Game/Level/Assemble/Touch Menu")]
[UnityEngine.RequireComponent(typeof(UnityEngine.AudioSource))]
public class TouchPadMenuAssemble : UnityEngine.MonoBehaviour {
    static TouchPadMenuAssemble() {
        // Stored in a static field, so the value is shared by every instance of the menu.
        tapTimeDelta = 0.3f;
    }

    public UnityEngine.GameObject mainBody;

    public UnityEngine.ParticleSystem regenerationParticle;

    public UnityEngine.GUITexture texButtonAttack1;

    public UnityEngine.GUITexture texButtonAttack2;

    public UnityEngine.GUITexture skinChangeButton;

    public UnityEngine.Texture2D[] texActiveAttack1;

    public UnityEngine.Texture2D[] texActiveAttack2;

    public UnityEngine.Texture2D[] weaponLVTex;

    public UnityEngine.Rect touchZone;

    public int tapCount;

    public UnityEngine.Vector2 touchPosition;

    public UnityEngine.Vector2 lastTouchVelocity;

    public UnityEngine.GUITexture upButton;

    public UnityEngine.GUITexture downButton;

    public UnityEngine.GUITexture[] priorityButtons;

    public int selectedSkinNum;

    public SkinCommon selectedSkin;

    public UnityEngine.GameObject attachingWeapon;

    /// <summary>
    /// A value of -1 means no finger is tracked; IsFingerDown and ResetJoystick rely on this
    /// sentinel.
    /// </summary>
    int lastFingerId;

    float tapTimeWindow;

    float fingerDownTime;

    float firstDeltaTime;

    [System.NonSerialized]
    static float tapTimeDelta;

    bool getFingerDown;

    /// <summary>
    /// Either 1 or 2. It decides which saved slot name a picked icon overwrites and which selection
    /// marker moves.
    /// </summary>
    int activeWeaponNum;

    UnityEngine.Texture2D texDeactiveAttack1;

    UnityEngine.Texture2D texDeactiveAttack2;

    UnityEngine.GameObject selectedWeapon1;

    UnityEngine.GameObject selectedWeapon2;

    System.Collections.Generic.List<SkinCommon> ownSkins;

    UnityEngine.AudioSource sound;

    int language;

    /// <summary>
    /// Counts only possessed weapons. It sets each icon's vertical offset and the lower scroll
    /// limit used in Update.
    /// </summary>
    int weaponCount;

    public TouchPadMenuAssemble() {
            lastFingerId = -1;
            firstDeltaTime = 0.5f;
            // Matches Start, which shows the slot-1 button as active and attaches the slot-1
            // weapon.
            activeWeaponNum = 1;
            ownSkins = new System.Collections.Generic.List<SkinCommon>();
        }

    public virtual void OnEnable() {
            // Resets the global time scale whenever the component is enabled, so scaled values
            // such as Time.deltaTime in the tap-window countdown run at normal speed.
            UnityEngine.Time.timeScale = 1;
        }

    public virtual void Start() {
            touchZone.x = 0;
            touchZone.y = 0;
            touchZone.width = UnityEngine.Screen.width;
            touchZone.height = UnityEngine.Screen.height;
            // The textures assigned in the inspector are kept as the inactive look, because both
            // buttons later swap between these and the language-indexed active textures.
            texDeactiveAttack1 = texButtonAttack1.texture as UnityEngine.Texture2D;
            texDeactiveAttack2 = texButtonAttack2.texture as UnityEngine.Texture2D;
            language = UnityEngine.PlayerPrefs.GetInt("Language", 0);
            // Language is used as an array index, so texActiveAttack1, texActiveAttack2 and each
            // weapon's nameTextures need an entry for every saved language value.
            texButtonAttack1.texture = texActiveAttack1[language];
            string weaponName1;
            weaponName1 = UnityEngine.PlayerPrefs.GetString("Weapon 1 Name", "Weapon Spear A");
            string weaponName2;
            weaponName2 = UnityEngine.PlayerPrefs.GetString("Weapon 2 Name", "Weapon Arrow A");
            StartCoroutine(AttachWeapon(weaponName1));
            selectedWeapon1 = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon Select 1")) as UnityEngine.GameObject;
            selectedWeapon2 = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon Select 2")) as UnityEngine.GameObject;
            // On a first run, when the spear's ownership flag is still 0, both default weapons are
            // marked as owned. This happens before the icon loop below reads ownership.
            if (UnityEngine.PlayerPrefs.GetInt("Weapon Spear A", 0) == 0) {
                UnityEngine.PlayerPrefs.SetInt("Weapon Spear A", 1);
                UnityEngine.PlayerPrefs.SetInt("Weapon Arrow A", 1);
            }

            int savedLanguage;
            savedLanguage = UnityEngine.PlayerPrefs.GetInt("Language", 0);
            regenerationParticle.emissionRate = 0;
            UnityEngine.GameObject prefabClassWeapon;
            prefabClassWeapon = UnityEngine.Resources.Load("Class Weapon") as UnityEngine.GameObject;
            var weapons = (prefabClassWeapon.GetComponent(typeof(ClassWeapon)) as ClassWeapon).weapons;
            int lastWeaponNum;
            lastWeaponNum = 0;
            // Finds the highest index of an owned weapon. With weapons owned at indices 0, 1 and
            // 4, lastWeaponNum ends as 4.
            for (var i = 0; (i < weapons.Length); ++i) {
                if ((UnityEngine.PlayerPrefs.GetInt(weapons[i].name, 0) > 0)) {
                    lastWeaponNum = i;
                }
            }

            // Creates an icon for every weapon up to the last owned one. The position uses
            // weaponCount, which rises only for owned weapons. For owned indices 0, 1 and 4, those
            // icons sit at y -0.1, -1.3 and -2.5, while the inactive icons for 2 and 3 share the y
            // -2.5 position with icon 4.
            for (var i = 0; (i <= lastWeaponNum); ++i) {
                UnityEngine.Vector3 clonePosition;
                clonePosition = new UnityEngine.Vector3(0, (-0.1f - (1.2f * weaponCount)), 0);
                UnityEngine.GameObject iconClone;
                iconClone = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon Selector")) as UnityEngine.GameObject;
                iconClone.transform.localPosition = clonePosition;
                iconClone.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, 0);
                iconClone.renderer.material.mainTexture = weapons[i].nameTextures[savedLanguage];
                var weaponSelector = iconClone.GetComponent(typeof(WeaponSelector)) as WeaponSelector;
                weaponSelector.weapon = weapons[i];
                if ((UnityEngine.PlayerPrefs.GetInt(weapons[i].name, 0) < 1)) {
                    weaponSelector.isPossessed = false;
                    weaponSelector.gameObject.active = false;
                }
                else {
                    weaponSelector.isPossessed = true;
                    UnityEngine.GameObject weaponLV;
                    weaponLV = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon Level")) as UnityEngine.GameObject;
                    weaponLV.transform.localPosition = (clonePosition + new UnityEngine.Vector3(3.5f, 0, -0.02f));
                    weaponLV.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, 0);
                    // The level badge texture is picked by the weapon's current level. At or above
                    // maxWeaponLevel it is replaced by the texture at index 7, so weaponLVTex
                    // needs at least eight entries.
                    weaponLV.renderer.material.mainTexture = weaponLVTex[weapons[i].GetWeaponLevel()];
                    if ((weapons[i].GetWeaponLevel() >= weapons[i].maxWeaponLevel)) {
                        weaponLV.renderer.material.mainTexture = weaponLVTex[7];
                    }

                    ++weaponCount;
                }

                // Each selection marker is placed 0.01 units nearer the camera than the icon of
                // the weapon saved in its slot, so it draws on top. A marker whose saved name
                // matches no icon keeps its instantiated position.
                if ((weapons[i].name == weaponName1)) {
                    selectedWeapon1.transform.position = (iconClone.transform.position + new UnityEngine.Vector3(0, 0, -0.01f));
                }

                if ((weapons[i].name == weaponName2)) {
                    selectedWeapon2.transform.position = (iconClone.transform.position + new UnityEngine.Vector3(0, 0, -0.01f));
                }
            }

            UnityEngine.GameObject prefabClassSkin;
            prefabClassSkin = UnityEngine.Resources.Load("Class Skin") as UnityEngine.GameObject;
            var skins = (prefabClassSkin.GetComponent(typeof(ClassSkin)) as ClassSkin).skins;
            // The first skin is always treated as owned. Later skins count only if their
            // PlayerPrefs flag is above 0, so ownSkins is never empty.
            ownSkins.Add(skins[0]);
            for (var i = 1; (i < skins.Length); ++i) {
                if ((UnityEngine.PlayerPrefs.GetInt(skins[i].skinName, 0) > 0)) {
                    ownSkins.Add(skins[i]);
                }
            }

            string lastSkinName;
            lastSkinName = UnityEngine.PlayerPrefs.GetString("Skin Name", "Skin Default");
            var newSkin = skins[0];
            // If the saved name matches no owned skin, newSkin stays skins[0] and selectedSkinNum
            // keeps its default of 0.
            for (var i = 0; (i < ownSkins.Count); ++i) {
                if ((ownSkins[i].skinName == lastSkinName)) {
                    newSkin = ownSkins[i];
                    selectedSkinNum = i;
                }
            }

            SetSkin(newSkin);
            // With a single owned skin there is nothing to cycle to, so the button is hidden.
            if ((ownSkins.Count < 2)) {
                skinChangeButton.gameObject.active = false;
            }

            sound = (this.gameObject.GetComponent(typeof(UnityEngine.AudioSource)) as UnityEngine.AudioSource);
        }

    public virtual void SetSkin(SkinCommon skin) {
            selectedSkin = skin;
            mainBody.transform.Find("Armature/orcaBody").renderer.material = skin.skinMaterial;

            // The default skin swaps to the skinHalfFallen material once a "Level5-1" value of 0
            // or more is stored. The -1 fallback makes this false when the key is absent.
            if (((skin.skinName == "Skin Default") && (UnityEngine.PlayerPrefs.GetInt("Level5-1", -1) >= 0))) {
                mainBody.transform.Find("Armature/orcaBody").renderer.material = UnityEngine.Resources.Load("skinHalfFallen") as UnityEngine.Material;
            }

            // Emission scales with the skin's regenerationRate. A rate of 0.5 gives 5 particles
            // per second, and a rate of 0 switches the effect off.
            regenerationParticle.emissionRate = (float)(skin.regenerationRate * 10);
        }

    public virtual void Disable() {
            this.gameObject.active = false;
        }

    public virtual void ResetJoystick() {
            lastFingerId = -1;
        }

    public virtual bool IsFingerDown() {
            return (lastFingerId != -1);
        }

    public virtual bool GetFingerDown() {
            return getFingerDown;
        }

    public virtual void Update() {
            // Cleared at the start of every frame, so GetFingerDown only reports the current
            // frame.
            getFingerDown = false;
            int fingerCount;
            fingerCount = UnityEngine.Input.touchCount;
            // While the window is positive it counts down by scaled frame time. Once it runs out,
            // tapCount returns to 0.
            if ((tapTimeWindow > 0)) {
                tapTimeWindow -= UnityEngine.Time.deltaTime;
            }
            else {
                tapCount = 0;
            }

            UnityEngine.Vector2 buttonPosition;
            // The attack buttons are hit-tested with a shifted mouse position. In portrait the
            // point moves down by 60% of the screen height: on 1080x1920, a click at (500,1500) is
            // tested as (500,348). In landscape the point moves left by a quarter of the width
            // instead: on 1920x1080, (600,300) becomes (120,300). The skin and priority buttons
            // use the raw position.
            buttonPosition = ((UnityEngine.Vector2)UnityEngine.Input.mousePosition + new UnityEngine.Vector2(0, (-UnityEngine.Screen.height * 0.6f)));
            if ((UnityEngine.Screen.width > UnityEngine.Screen.height)) {
                buttonPosition = new UnityEngine.Vector2((UnityEngine.Input.mousePosition.x - (UnityEngine.Screen.width * 0.25f)), UnityEngine.Input.mousePosition.y);
            }

            // This else-if chain handles at most one click action per frame. Clicking the already
            // active attack button does nothing.
            if ((UnityEngine.Input.GetMouseButtonDown(0) && texButtonAttack1.HitTest(buttonPosition))) {
                if ((activeWeaponNum != 1)) {
                    activeWeaponNum = 1;
                    texButtonAttack1.texture = texActiveAttack1[language];
                    texButtonAttack2.texture = texDeactiveAttack2;
                    string weaponName1;
                    weaponName1 = UnityEngine.PlayerPrefs.GetString("Weapon 1 Name", "Weapon Spear A");
                    StartCoroutine(AttachWeapon(weaponName1));
                    sound.Play();
                }
            }
            else if ((UnityEngine.Input.GetMouseButtonDown(0) && texButtonAttack2.HitTest(buttonPosition))) {
                if ((activeWeaponNum != 2)) {
                    activeWeaponNum = 2;
                    texButtonAttack1.texture = texDeactiveAttack1;
                    texButtonAttack2.texture = texActiveAttack2[language];
                    string weaponName2;
                    weaponName2 = UnityEngine.PlayerPrefs.GetString("Weapon 2 Name", "Weapon Arrow A");
                    StartCoroutine(AttachWeapon(weaponName2));
                    sound.Play();
                }
            }
            else if ((UnityEngine.Input.GetMouseButtonDown(0) && skinChangeButton.HitTest(UnityEngine.Input.mousePosition))) {
                ++selectedSkinNum;
                // Cycles through owned skins and wraps around. With 3 owned skins, index 2 goes
                // back to 0. The choice is saved at once under "Skin Name".
                if ((selectedSkinNum >= ownSkins.Count)) {
                    selectedSkinNum = 0;
                }

                SetSkin(ownSkins[selectedSkinNum]);
                UnityEngine.PlayerPrefs.SetString("Skin Name", ownSkins[selectedSkinNum].skinName);
                sound.Play();
            }
            else if (UnityEngine.Input.GetMouseButtonDown(0)) {
                bool touchedPriorityButton;
                touchedPriorityButton = false;
                // A click on any priority button blocks the raycast below, so icons lying behind
                // those buttons cannot be picked through them.
                foreach (var button in priorityButtons) {
                    if (button.HitTest(UnityEngine.Input.mousePosition)) {
                        touchedPriorityButton = true;
                    }
                }

                if (!touchedPriorityButton) {
                    UnityEngine.Ray ray;
                    ray = this.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
                    UnityEngine.RaycastHit hit;
                    if ((UnityEngine.Physics.Raycast(ray, out hit, UnityEngine.Mathf.Infinity) && (hit.transform != null))) {
                        var weaponSelector = (hit.collider.gameObject.GetComponent(typeof(WeaponSelector)) as WeaponSelector);
                        // Only possessed icons with a weapon react. The weapon is attached and its
                        // name saved into whichever slot is active.
                        if ((((weaponSelector != null) && (weaponSelector.weapon != null)) && weaponSelector.isPossessed)) {
                            StartCoroutine(AttachWeapon(weaponSelector.weapon.gameObject.name));
                            if ((activeWeaponNum == 1)) {
                                UnityEngine.PlayerPrefs.SetString("Weapon 1 Name", weaponSelector.weapon.gameObject.name);
                                selectedWeapon1.transform.position = (weaponSelector.transform.position + new UnityEngine.Vector3(0, 0, -0.01f));
                            }
                            else {
                                UnityEngine.PlayerPrefs.SetString("Weapon 2 Name", weaponSelector.weapon.gameObject.name);
                                selectedWeapon2.transform.position = (weaponSelector.transform.position + new UnityEngine.Vector3(0, 0, -0.01f));
                            }

                            sound.Play();
                        }
                    }
                }
            }

            int maxY;
            // The up button is shown only while the menu is at or below y -5, and the down button
            // only while y is at or above 2 minus weaponCount. With 10 owned weapons, that lower
            // limit is -8.
            maxY = -5;
            int minY;
            minY = (2 - weaponCount);
            if ((this.transform.position.y > maxY)) {
                upButton.gameObject.active = false;
            }
            else {
                upButton.gameObject.active = true;
            }

            if ((this.transform.position.y < minY)) {
                downButton.gameObject.active = false;
            }
            else {
                downButton.gameObject.active = true;
            }

            // Each accepted press moves the menu 6 world units over half a second. Hit tests use
            // this object's camera, and the y limits are checked at the moment of the press.
            if (UnityEngine.Input.GetButtonDown("Process")) {
                if (upButton.HitTest(UnityEngine.Input.mousePosition, this.gameObject.camera)) {
                    if ((this.transform.position.y <= maxY)) {
                        sound.Play();
                        iTween.MoveAdd(this.gameObject, new System.Collections.Hashtable { { "y", 6 }, { "time", 0.5f }, { "easetype", iTween.EaseType.linear }, { "space", "world" } });
                    }
                }

                if (downButton.HitTest(UnityEngine.Input.mousePosition, this.gameObject.camera)) {
                    if ((this.transform.position.y >= minY)) {
                        sound.Play();
                        iTween.MoveAdd(this.gameObject, new System.Collections.Hashtable { { "y", -6 }, { "time", 0.5f }, { "easetype", iTween.EaseType.linear }, { "space", "world" } });
                    }
                }
            }
        }

    public virtual System.Collections.IEnumerator AttachWeapon(string weaponName) {
            // Destroys the currently attached weapon before the new one is created.
            if (attachingWeapon != null) {
                UnityEngine.Object.Destroy(attachingWeapon);
            }

            var weapon = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(weaponName)) as UnityEngine.GameObject;
            // Instantiate appends "(Clone)" to the name. Restoring the resource name keeps the
            // object's name equal to the name the weapon was loaded with.
            weapon.name = weaponName;
            weapon.transform.parent = mainBody.transform.Find("Armature/root");
            weapon.transform.localPosition = UnityEngine.Vector3.zero;
            weapon.transform.localEulerAngles = new UnityEngine.Vector3(0, -90, 90);
            // Resuming one frame later means the new object's Start has already run when
            // TurnActivated is called.
            yield return null;
            (weapon.GetComponent(typeof(WeaponCommon)) as WeaponCommon).TurnActivated();
            // A weapon that an earlier swap attached while this one waited is destroyed too.
            if (attachingWeapon != null) {
                UnityEngine.Object.Destroy(attachingWeapon);
            }
            attachingWeapon = weapon;
        }

    public virtual void Main() {
        }
}
