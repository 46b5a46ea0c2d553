// Cache frequently used components 
// There is a pitfall when using chached component in combination with prefab instantiation: When switching the character and using ".transform" for exemple your MyTransform variable might still be cached from the prefab.
// It´s best to always cache in Awake or Start:

using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the player character inside a level's rectangle from keyboard axes, with double-tap
/// bursts, coasting and turn poses, and tracks its shield, weapons, item pickups and death. Awake
/// reads saved settings, spawns both weapons under the armature, applies the chosen skin's
/// multipliers and prepares additive turn animations. Start then launches the velocity sampler and
/// arms the first weapon after a delay. Update uses lastVelocity from CalcVelocity for coasting,
/// turn poses and particles, and FixedUpdate clamps the position again. ApplyDamage and GetItem are
/// called by other objects with Hashtable payloads and write their results into
/// GameManager.Instance. Once shieldPoint reaches zero, Update, Turn and Swing stop responding.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu ("Game/Main Character Controll")]

public class MainCharacterControll : MonoBehaviour 
{
	/// <summary>
	/// Upper bound for shieldPoint; Awake overwrites it from saved prefs (default 30), the skin can
	/// scale it, and shield items raise it.
	/// </summary>
	public int maxShieldPoint;
	/// <summary>
	/// Current shield; zero or below means dead, which halts Update and makes
	/// MainCharacterDefeatedEvent fire its events.
	/// </summary>
	public double shieldPoint;
	/// <summary>
	/// Shield points regained per second in Update; Awake adds the matched skin's own rate to it.
	/// </summary>
	public double regenerationRate = 0;

	/// <summary>
	/// When false, Awake keeps the inspector skin and applies no skin material or stats.
	/// </summary>
	public bool changeSkin = true;

	// keyBoadInputRate what our value should be multiplied by.
	// In keyBoadInputRate per second.
	public double keyBoadInputRate = 10.0;
	public double touchpadInputRate;

	public TouchPad touchpad;

	// How fast does the player come to a stop after letting go?
	public double coastTime = 0.5;
	
	// if animation btw left and right is used, animation speed multiplier
	public double turnAnimRate = 3.0;
	
	// Wait weapon activate time when the game started
	public double weaponActivateWaitTime = 3;
	
	/// <summary>
	/// If left empty in the inspector, Awake loads a weapon by its saved name; either way the field
	/// ends up pointing at a spawned instance, not the prefab.
	/// </summary>
	public WeaponCommon weapon1;
	public WeaponCommon weapon2;
	
	public SkinCommon skin;
	
	/// <summary>
	/// Emits bursts on dash and pop, and streams continuously while GameManager boost is above 0.5.
	/// </summary>
	public ParticleSystem boostWingPS;
	/// <summary>
	/// Update turns this on above speed 20 and off below 10; in between it keeps its last state, so
	/// it does not flicker around a single threshold.
	/// </summary>
	public ParticleSystem dashPS;
	
	/// <summary>
	/// World x/y rectangle that RestrictPosition clamps the character to, copied from the object
	/// tagged Level Attribute.
	/// </summary>
	private Rect controllArea;
	private CharacterController controller;
	/// <summary>
	/// Cleared by Hurry; nothing in this class sets it back, so input, Turn and Swing stay off
	/// afterwards.
	/// </summary>
	private bool isControlable = true;
	
	private Vector2 preTouchPosition;
	
	/// <summary>
	/// True while there is movement input or a dash or pop runs; a new dash or pop can only start
	/// after a frame with no input set this false.
	/// </summary>
	private bool wasFingerDown = false;
	private int touchFingerID = -1;

	/// <summary>
	/// World units per second, remeasured every 0.1 s by CalcVelocity.
	/// </summary>
	private Vector3 lastVelocity;
	/// <summary>
	/// Seconds since input stopped; drives the coasting fade.
	/// </summary>
	private double timeFromFingerUp;

	/// <summary>
	/// Additive turn poses whose normalizedTime Update writes directly, since their playback speed
	/// is zero.
	/// </summary>
	private AnimationState animLeft;
	private AnimationState animRight;

	private Material bodyMaterial;
	/// <summary>
	/// ApplyDamage ties its XscrollSpeed to the shield ratio.
	/// </summary>
	private MulUVAnimation bodyLineAnimation;

	/// <summary>
	/// Pickup count per weapon level; GetItem hands this same table to GameManager after every
	/// pickup.
	/// </summary>
	private Hashtable acqItemWeapon;
	private int acqItemShield;

	/// <summary>
	/// Seconds since horizontal input last pointed right or left; a new press within 0.2 s of the
	/// previous one in the same direction starts a dash.
	/// </summary>
	private double timeFromRightUp;
	private double timeFromLeftUp;
	/// <summary>
	/// Remaining dash duration, current signed dash speed (decaying by 100 per second) and
	/// cooldown; the pop fields below mirror these on the vertical axis.
	/// </summary>
	private double dashLeftTime;
	private double dashPower;
	private double dashReloadTime;

	private double timeFromUpUp;
	private double timeFromDownUp;
	private double popLeftTime;
	private double popPower;
	private double popReloadTime;

	// Called after the GameObject is created
	public void Awake () 
	{
		// Accumurated Items 
		GameManager.Instance.acqItemWeapon = new Hashtable();
		// These GameManager run totals are reset here and later overwritten by GetItem with this
		// object's own counters.
		GameManager.Instance.acqItemShield = 0;
		GameManager.Instance.acqDecidedWeapon = new System.Collections.Generic.List<GameObject>();

		// Cache the character controller 
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		
		LevelAttribute levelAttribute;
		// Throws if no object carries the tag, so the scene needs a Level Attribute object before
		// this character wakes.
		levelAttribute = GameObject.FindWithTag("Level Attribute").GetComponent(typeof(LevelAttribute)) as LevelAttribute;
		controllArea = levelAttribute.controllArea;
		
		// Saved base shield, default 30; the skin loop below may rescale it.
		maxShieldPoint = PlayerPrefs.GetInt("ShieldPoint", 30);
		shieldPoint = maxShieldPoint;
		if(weapon1 == null)
		{
			string weaponName1 = PlayerPrefs.GetString("Weapon 1 Name", "Weapon Spear A");
			// Loaded by the saved resource name; renaming drops the (Clone) suffix Instantiate
			// adds.
			GameObject keepWeapon1 = Instantiate(Resources.Load(weaponName1), transform.position, Quaternion.identity) as GameObject;
			keepWeapon1.name = weaponName1;
			weapon1 = keepWeapon1.GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		}else{
			// An inspector weapon is a prefab reference, so it is replaced by a spawned copy at
			// the character's position.
			weapon1 = ((WeaponCommon)Instantiate(weapon1, transform.position, Quaternion.identity)).GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		}
		// Parenting to the armature root makes the weapon move with the character.
		weapon1.transform.parent = transform.Find("Armature/root");
		
		if(weapon2 == null)
		{
			string weaponName2 = PlayerPrefs.GetString("Weapon 2 Name", "Weapon Arrow A");
			GameObject keepWeapon2 = Instantiate(Resources.Load(weaponName2), transform.position, Quaternion.identity) as GameObject;
			keepWeapon2.name = weaponName2;
			weapon2 = keepWeapon2.GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		}else{
			weapon2 = ((WeaponCommon)Instantiate(weapon2, transform.position, Quaternion.identity)).GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		}
		weapon2.transform.parent = transform.Find("Armature/root");
		
		
		if(changeSkin)
		{
			GameObject classSkinPrefab = Resources.Load("Class Skin") as GameObject;
			SkinCommon[] skins = ((classSkinPrefab.GetComponent(typeof(ClassSkin)) as ClassSkin)).skins;
			
			string skinName = PlayerPrefs.GetString("Skin Name", "Skin Default");
			// Falls back to the first skin when no saved name matches; then no material, shield,
			// power or regeneration change is applied.
			skin = skins[0];
			for(int i = 0 ; i < skins.Length ; i++)
			{
				if(skins[i].skinName == skinName)
				{
					skin = skins[i];
					transform.Find("Armature/orcaBody").renderer.material = skin.skinMaterial;
					// Example: base 30 with shieldRate 1.5 gives 45; the cast drops fractions.
					maxShieldPoint = (int)(maxShieldPoint * skin.shieldRate);
					shieldPoint = maxShieldPoint;
					weapon1.SetBasicDamageRate(skin.powerRate);
					weapon2.SetBasicDamageRate(skin.powerRate);
					regenerationRate += skin.regenerationRate;
				}
			}
			
			// The default skin gets an alternate material once the saved key Level5-1 holds zero
			// or more; -1 is the value for a missing key.
			if(skin.skinName == "Skin Default" && PlayerPrefs.GetInt("Level5-1", -1) >= 0)
				transform.Find("Armature/orcaBody").renderer.material = Resources.Load("skinHalfFallen") as Material;
		}
		
		animLeft = animation["OrcaLeft"];
		animRight = animation["OrcaRight"];

		// A high layer with additive blending lets the turn poses sit on top of whatever base
		// animation plays.
		animLeft.layer = 10;
		animRight.layer = 10;

		animLeft.blendMode = AnimationBlendMode.Additive;
		animRight.blendMode = AnimationBlendMode.Additive;

		// ClampForever holds the clip end, and speed 0 stops playback, so only Update's
		// normalizedTime writes move these poses.
		animRight.wrapMode = WrapMode.ClampForever;
		animLeft.wrapMode = WrapMode.ClampForever; 

		animRight.enabled = true;
		animLeft.enabled = true;
		animRight.weight = 1.0f;
		animLeft.weight = 1.0f; 
		animRight.speed = 0;
		animLeft.speed = 0;
		
		// Death and hurry poses hold their last frame; boost and swing play once before the queued
		// idle takes over.
		animation["OrcaDead"].wrapMode = WrapMode.ClampForever; 
		animation["OrcaHurry"].wrapMode = WrapMode.ClampForever; 
		animation["OrcaBoost"].wrapMode = WrapMode.Once; 
		animation["OrcaSwing"].wrapMode = WrapMode.Once; 
		
		acqItemWeapon = new Hashtable();
		
		// Reading .material gives this renderer its own material instance, so later colour changes
		// affect only this character.
		bodyMaterial = transform.Find("Armature/orcaBody").renderer.material;
		bodyLineAnimation = transform.Find("Armature/orcaBody").GetComponent(typeof(MulUVAnimation)) as MulUVAnimation;
		
		
		// The trail starts off; Update switches it by speed.
		dashPS.enableEmission = false;
		
		
	}

	/// <summary>
	/// Starts the velocity sampler, then after weaponActivateWaitTime seconds activates weapon1
	/// only; weapon2 stays as created until SwitchWeapon toggles both.
	/// </summary>
	public IEnumerator Start(){
		StartCoroutine(CalcVelocity());
		yield return new WaitForSeconds((float)weaponActivateWaitTime);
		weapon1.SetActivate(true);
	}
	
	// Called once per frame
	public void Update () 
	{
		// A dead character ignores input and stops coasting and regenerating.
		if(shieldPoint <= 0){
			return;
		}
		
		if(!isControlable)
			return;

		double xMove;
		double yMove;
		
		// Raw key axes are -1, 0 or 1, so these are per-frame distances; rate 10 over a 0.02 s
		// frame gives 0.2 units.
		xMove = Input.GetAxisRaw("Horizontal") * keyBoadInputRate * Time.deltaTime;
		yMove = Input.GetAxisRaw("Vertical") * keyBoadInputRate * Time.deltaTime;
		
		
		
		// ダッシュ
		if(dashReloadTime < 0f && !wasFingerDown && ((xMove > 0f && timeFromRightUp < 0.2f) || (xMove < 0f && timeFromLeftUp < 0.2f)))
		{
			// Dash starts at speed 35 and decays by 100 per second over 0.3 s, ending near 5 and
			// covering about 10.5 − 4.5 = 6 units; the same 0.3 s serves as cooldown.
			dashLeftTime = 0.3f;
			dashPower = 35f;
			if(xMove < 0f)
				dashPower *= -1f;
			dashReloadTime = 0.3f;
			
			
			boostWingPS.startLifetime = 1.0f;
			boostWingPS.Emit(20);
		}else{
			// The cooldown only counts down on frames where no dash starts.
			dashReloadTime -= Time.deltaTime;
		}
			
		// These timers update after the check, so the check sees the time since the previous
		// press.
		if(xMove > 0)
			timeFromRightUp = 0f;
		else
			timeFromRightUp += Time.deltaTime;
			
		if(xMove < 0)
			timeFromLeftUp = 0f;
		else
			timeFromLeftUp += Time.deltaTime;
		
		
		// ポップ
		if(popReloadTime < 0f && !wasFingerDown && ((yMove > 0f && timeFromUpUp < 0.2f) || (yMove < 0f && timeFromDownUp < 0.2f)))
		{
			// Pop: 0.2 s at speed 25 decaying by 100 per second, about 5 − 2 = 3 units vertically.
			popLeftTime = 0.2f;
			popPower = 25f;
			if(yMove < 0f)
				popPower *= -1f;
			popReloadTime = 0.2f;
			
			
			boostWingPS.startLifetime = 1.0f;
			boostWingPS.Emit(20);
		}else{
			popReloadTime -= Time.deltaTime;
		}
			
		if(yMove > 0)
			timeFromUpUp = 0f;
		else
			timeFromUpUp += Time.deltaTime;
			
		if(yMove < 0)
			timeFromDownUp = 0f;
		else
			timeFromDownUp += Time.deltaTime;
		
		
		
		// A running dash replaces horizontal input while vertical input still applies, and a pop
		// runs only when no dash is active; both keep wasFingerDown true so no burst restarts
		// mid-burst.
		if(dashLeftTime > 0f)
		{
			xMove = dashPower * Time.deltaTime;
			if(dashPower > 0)
				dashPower -= 100 * Time.deltaTime;
			if(dashPower < 0)
				dashPower += 100 * Time.deltaTime;
			dashLeftTime -= Time.deltaTime;
			wasFingerDown = true;
		}
		else if(popLeftTime > 0f)
		{
			yMove = popPower * Time.deltaTime;
			if(popPower > 0)
				popPower -= 100 * Time.deltaTime;
			if(popPower < 0)
				popPower += 100 * Time.deltaTime;
			popLeftTime -= Time.deltaTime;
			wasFingerDown = true;
		}
		else if(xMove != 0 || yMove != 0)
		{
			wasFingerDown = true;
			timeFromFingerUp = 0;
		}
		else
		{
			// Coasting fades the per-frame step linearly from the last measured velocity to zero
			// over coastTime; with 0.5 s, a frame 0.25 s after release moves half of lastVelocity
			// times deltaTime. Because lastVelocity is remeasured from this slower motion, the
			// fade compounds.
			wasFingerDown = false;
			timeFromFingerUp += Time.deltaTime;
			double t = timeFromFingerUp / coastTime;
			if(t > 1.0)t = 1.0;
			xMove = Mathf.Lerp(lastVelocity.x * Time.deltaTime, 0, (float)t);
			yMove = Mathf.Lerp(lastVelocity.y * Time.deltaTime, 0, (float)t);
		}
		
		
		Vector3 moveDirection = new Vector3((float)xMove, (float)yMove, 0f);
		if(Time.timeScale > 0)
		{
			// Each frame keeps 95% of the old pose and moves 5% toward turnAnimRate times
			// horizontal velocity; velocity 0.2 with rate 3 aims right at 0.6 and left at -0.6,
			// which the clamp turns into 0. Skipped while time is paused.
			animRight.normalizedTime = Mathf.Lerp((float)(turnAnimRate * lastVelocity.x), animRight.normalizedTime, 0.95f);
			animLeft.normalizedTime = Mathf.Lerp((float)(-turnAnimRate * lastVelocity.x), animLeft.normalizedTime, 0.95f);
		}
		
		
		
		// Keeps both poses within the 0 to 1 clip range.
		if(animRight.normalizedTime < 0f)
			animRight.normalizedTime = 0f;
		if(animRight.normalizedTime > 1f)
			animRight.normalizedTime = 1f;
		if(animLeft.normalizedTime < 0f)
			animLeft.normalizedTime = 0f;
		if(animLeft.normalizedTime > 1f)
			animLeft.normalizedTime = 1f;
		
		
		// Move resolves collisions; the clamp after it pulls back anything that left the area.
		CollisionFlags flags = controller.Move(moveDirection);
		
		
		RestrictPosition();
		if(lastVelocity.magnitude > 20f)
		{
			dashPS.enableEmission = true;
		}
		else if(lastVelocity.magnitude < 10f)
		{
			dashPS.enableEmission = false;
		}
		
		if(Input.GetButtonDown("Switch Weapon"))SwitchWeapon();
		
		
		// Example: boost 1 gives 0.8 s particle lifetime and 25 particles per second.
		if(GameManager.Instance.boost > 0.5)
		{
			if(boostWingPS.enableEmission == false)
			{
				boostWingPS.enableEmission = true;
			}
			boostWingPS.startLifetime = (float)(0.4 + 0.4*GameManager.Instance.boost);
			boostWingPS.emissionRate = (float)(10 + 15*GameManager.Instance.boost);
		}
		else
		{
			if(boostWingPS.enableEmission == true)
			{
				boostWingPS.enableEmission = false;
			}
		}
		
		// Capped at maxShieldPoint, which also trims any overshoot left by shield items in
		// GetItem.
		this.shieldPoint += this.regenerationRate * Time.deltaTime;
		if(this.shieldPoint > maxShieldPoint)
			this.shieldPoint = maxShieldPoint;
	}
	
	// Called every Physics steps
	public void FixedUpdate()
	{
		// Clamping at the physics step too keeps the character inside the area on steps between
		// Update calls.
		RestrictPosition();
	}
	
	public IEnumerator CalcVelocity()
	{
		Vector3 prePosition = transform.position;
		while(true)
		{
			// Divides by the nominal 0.1 s rather than measured elapsed time; the first sample is
			// zero. The loop runs until Unity stops the object's coroutines.
			lastVelocity = (transform.position - prePosition) / 0.1f;
			prePosition = transform.position;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void RestrictPosition()
	{
		// Each axis is clamped separately and z is untouched; the position must be reassigned
		// because Vector3 is a copied struct.
		if(transform.position.x >= controllArea.xMax)
		{
			Vector3 position = transform.position;
			position.x = controllArea.xMax;
			transform.position = position;
		}
		if(transform.position.y >= controllArea.yMax){
			Vector3 position = transform.position;
			position.y = controllArea.yMax;
			transform.position = position;
		}
		
		if(transform.position.x <= controllArea.xMin)
		{
			Vector3 position = transform.position;
			position.x = controllArea.xMin;
			transform.position = position;
		}
		if(transform.position.y <= controllArea.yMin){
			Vector3 position = transform.position;
			position.y = controllArea.yMin;
			transform.position = position;
		}
	}
	
	
	public void SwitchWeapon()
	{
		// Does nothing until some weapon is active, so it needs Start to have armed weapon1; with
		// one active, both flip and the other takes over.
		if(weapon1.IsActivated() || weapon2.IsActivated())
		{
			weapon1.TurnActivated();
			weapon2.TurnActivated();
		}
	}
	
	public IEnumerator ApplyDamage(Hashtable info){
		// Hits after the shield is gone are ignored, so the death plays once.
		if(shieldPoint <= 0)yield break;
		
		// info must hold a Vector3 under hit and a numeric damage; the shield effect is centred on
		// the character and faces the hit point.
		Vector3 hitPosition = (Vector3)info["hit"];
		Vector3 shieldOri = hitPosition - transform.position;
		GameObject shieldEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Shield"),Vector3.zero, Quaternion.LookRotation(shieldOri));
		shieldEffect.transform.parent = transform;
		shieldEffect.transform.position = transform.position;


		double damage = Convert.ToDouble(info["damage"]);
		// Clamped at zero so the ratio below stays within 0 to 1.
		shieldPoint -= damage;
		if(shieldPoint < 0) shieldPoint = 0;
		
		// Example: 3 damage against a max of 30 removes 0.2 boost.
		GameManager.Instance.boost -= 2.0 * (damage / maxShieldPoint);
		
		double shieldRate = 1.0 * shieldPoint / maxShieldPoint;
		
		// The body lines scroll at -1 when empty and -0.5 when full.
		bodyLineAnimation.XscrollSpeed = Mathf.Lerp(-1.0f, -0.5f, (float)shieldRate);
		
		// Cyan at full, yellow at half, red at empty: a ratio of 0.75 lands midway between yellow
		// and cyan, 0.25 midway between red and yellow.
		if(shieldRate > 0.5)
			bodyMaterial.color = Color.Lerp(Color.yellow, Color.cyan, (float)((shieldRate*2)-1));
		else
			bodyMaterial.color = Color.Lerp(Color.red, Color.yellow, (float)(shieldRate*2));
		
		shieldEffect.transform.Find("shield").renderer.material.color = Color.Lerp(Color.red, Color.white, (float)shieldRate);
			
		// Weapons are disabled before the 3 s wait, then LevelSelect loads; Update has already
		// halted, so the character only plays OrcaDead meanwhile.
		if(shieldPoint <= 0)
		{
			// Dead
			animation.CrossFade("OrcaDead");
			GameObject deadEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Dead Effect"),Vector3.zero, Quaternion.identity);
			deadEffect.transform.parent = transform.Find("Armature/root");
			deadEffect.transform.position = transform.position;
			if(weapon1)weapon1.SetActivate(false);
			if(weapon2)weapon2.SetActivate(false);
			yield return new WaitForSeconds(3.0f);
			GameManager.Instance.GoToNextScene("LevelSelect");
		}
	}
	
	public void GetItem(Hashtable info)
	{
		// Dispatches on info[type]; an unknown type only republishes the counters at the end.
		string type = (string)info["type"];
		if(type == "WEAPON")
		{
			int level = Convert.ToInt32(info["level"]);
			// Counts are boxed ints, hence the Convert reads; a level seen for the first time goes
			// from 0 to 1.
			if(! acqItemWeapon.ContainsKey(level))
				acqItemWeapon[level] = 0;
			int pickupCount = Convert.ToInt32(acqItemWeapon[level]);
			pickupCount++;
			acqItemWeapon[level] = pickupCount;
			GameObject itemWeaponEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Item Weapon Effect"),Vector3.zero, Quaternion.identity);
			itemWeaponEffect.transform.parent = transform;
			itemWeaponEffect.transform.position = transform.position;
		}
		else if(type == "DECIDED WEAPON")
		{
			GameObject weapon = (GameObject)info["weapon"];
			
			// Decided weapons go straight into GameManager's list instead of a local counter.
			GameManager.Instance.acqDecidedWeapon.Add(weapon);
			GameObject decidedWeaponEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Item Weapon Effect"),Vector3.zero, Quaternion.identity);
			decidedWeaponEffect.transform.parent = transform;
			decidedWeaponEffect.transform.position = transform.position;
		}
		else if(type == "ITEM")
		{
			int shieldValue = Convert.ToInt32(info["shieldValue"]);
			acqItemShield += shieldValue;
			// The shield grows by 20% of its current value, not by shieldValue; shield 20, max 30
			// and value 5 give shield 24, max 35.
			shieldPoint += shieldPoint * 0.2;
			maxShieldPoint += shieldValue;
			GameObject itemShieldEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Item Shield Effect"),Vector3.zero, Quaternion.identity);
			itemShieldEffect.transform.parent = transform;
			itemShieldEffect.transform.position = transform.position;
		}
		else if(type == "GATE")
		{
			GameObject gateEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Item Gate Effect"),Vector3.zero, Quaternion.identity);
			gateEffect.transform.parent = transform;
			gateEffect.transform.position = transform.position;
			
			animation.CrossFade("OrcaBoost");
			animation.CrossFadeQueued("OrcaIdle");
		}
		else if(type == "BOOST")
		{
			double boostBoost = Convert.ToDouble(info["boostValue"]);
			GameManager.Instance.boost += boostBoost;
			GameObject boostEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Item Boost Effect"),Vector3.zero, Quaternion.identity);
			// The boost effect follows the wing particle system rather than the body.
			boostEffect.transform.parent = boostWingPS.gameObject.transform;
			boostEffect.transform.position = transform.position;
			
			animation.CrossFade("OrcaBoost");
			animation.CrossFadeQueued("OrcaIdle");
		}
		
		
		
		
		// The same Hashtable reference is passed on, so GameManager also sees later counts.
		GameManager.Instance.acqItemWeapon = acqItemWeapon;
		GameManager.Instance.acqItemShield = acqItemShield;
	}
	
	public IEnumerator Turn(Vector3 target)
	{
		if(shieldPoint <= 0)yield break;
		if(!isControlable)yield break;

		// Stop iTween calclation
		iTween.Stop(gameObject);
		// Waits one frame after stopping any running tween before starting the new one.
		yield return null;

		// Faces the target within 0.1 s; iTween then calls TurnFinished on this object, which
		// eases the rotation back to zero over 1 s.
		Vector3 delta = target - transform.position;
		Vector3 rotTo = Quaternion.LookRotation(delta).eulerAngles;
		Hashtable args = new Hashtable();
		args.Add("rotation", rotTo);
		args.Add("time", 0.1f);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("oncomplete", "TurnFinished");
		iTween.RotateTo ( gameObject , args );
	}
	
	public void TurnFinished()
	{
		Hashtable args = new Hashtable();
		// Zero Euler angles are the rest orientation; easeInCubic starts slow and speeds up.
		args.Add("rotation", new Vector3(0.0f , 0.0f , 0.0f ));
		args.Add("time", 1f);
		args.Add("easetype", iTween.EaseType.easeInCubic);
		iTween.RotateTo ( gameObject , args );
	}
	
	public void Hurry()
	{
		animation.CrossFade("OrcaHurry");
		// OrcaHurry holds its last frame, and input stays off from here on.
		isControlable = false;
	}
	
	public void Swing()
	{
		if(shieldPoint <= 0)return;
		if(!isControlable)return;
		// Blends into the swing over 0.1 s and queues idle after it; ignored while dead or
		// uncontrollable.
		animation.CrossFade("OrcaSwing", 0.1f);
		animation.CrossFadeQueued("OrcaIdle");
	}
}
