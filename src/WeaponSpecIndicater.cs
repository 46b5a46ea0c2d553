/*
 * Shows gauges for the weapon and skin chosen in the assemble menu and recomputes them only when
 * either changes and both are set. Power comes from a first-match check on the weapon's component
 * type, then on its shot prefab's component type. Every weapon reduces to a damage estimate, which
 * is scaled to a 0 to 1 fill amount. The experience needed to level up is split into two digits.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Assemble/Weapon Spec Indicater")]
public class WeaponSpecIndicater : MonoBehaviour 
{
	public TouchPadMenuAssemble assemble ;
	public UIFilledSprite powerNGUI ;
	public UIFilledSprite powerAddNGUI ;
	public UIFilledSprite fireRateNGUI ;
	public UIFilledSprite totalPowerNGUI ;
	public UIFilledSprite totalPowerAddNGUI ;
	public UIFilledSprite RangeNGUI ;

	public Digit lvupExp1 ;
	public Digit lvupExp10 ;

	public GameObject weapon ;
	public SkinCommon skin ;

	// Use this for initialization
	public void Start () 
	{
		powerNGUI.fillAmount = 0 ;
		powerAddNGUI.fillAmount = 0 ;
		fireRateNGUI.fillAmount = 0 ;
		totalPowerNGUI.fillAmount = 0 ;
		totalPowerAddNGUI.fillAmount = 0 ;
		RangeNGUI.fillAmount = 0 ;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Caching both references limits the recalculation to frames where the selection changes.
		if( weapon != assemble.attachingWeapon ||  skin != assemble.selectedSkin )
		{
			weapon = assemble.attachingWeapon ;
			skin = assemble.selectedSkin ;
			
			if( weapon != null && skin != null )
				UpdateWeaponSpec() ;
			else
			{
				print(weapon) ;
				print(skin) ;
			}
		}
	}

	public void UpdateWeaponSpec()
	{
		WeaponCommon common = weapon.GetComponent (typeof (WeaponCommon)) as WeaponCommon ;
		double power 		= GetPowerWeapon( weapon ) ;
		// Applies the weapon's damage rate and the skin's power rate to base power. For example,
		// 100 × 1.2 × 1.5 = 180.
		double totalPower	= power * common.GetDamageRate() * skin.powerRate;
		// Gives shots per second. For example, a reloadTime of 0.5 gives 2, and a zero reloadTime
		// yields infinity.
		double fireRate		= 1.0f / common.reloadTime 	;
		double range		= GetRangeWeapon( weapon ) ;

		WeaponSummon summon = weapon.GetComponent (typeof(WeaponSummon)) as WeaponSummon ;
		// Summon weapons take their rate from burstInterval instead of reload time.
		if( summon )
		{
			fireRate = 1.0f / summon.burstInterval ;
		}

		double totalPowerOverTime = power * fireRate ;
		double totalPowerOverTimeAdd 	= totalPower * fireRate ;


		// Each gauge divides by a fixed full-scale value: 300 for the power figures, 10 for fire
		// rate and 1000 for range. For example, power 150 fills half.
		powerNGUI.fillAmount 		= (float)(power / 300.0f) ;
		powerAddNGUI.fillAmount 	= (float)(totalPower / 300.0f) ;
		fireRateNGUI.fillAmount 	= (float)(fireRate / 10.0f) ;
		totalPowerNGUI.fillAmount 	= (float)(totalPowerOverTime / 300.0f) ;
		totalPowerAddNGUI.fillAmount = (float)(totalPowerOverTimeAdd / 300.0f) ;
		RangeNGUI.fillAmount	 	= (float)(range / 1000.0f) ;


		int exp = common.GetExpForLevelUp() ;
		// Splits the count into tens and ones, so 37 gives 3 and 7. Values of 100 or more put a
		// number above 9 in the tens digit.
		int exp10 = exp / 10 ;
		int exp1 = exp - ( exp10 * 10 );
		lvupExp10.SetDigit(exp10) ;
		lvupExp1.SetDigit(exp1) ;


		print( weapon.name + " power:" + power + " fireRate:" + fireRate + " range:" + range ) ;
	}


	public double GetRangeWeapon( GameObject wpn )
	{
		// Only lock-on components supply a range, with SingleLockOn checked first. A weapon with
		// neither shows 0.
		SingleLockOn singleWpn = wpn.GetComponent(typeof(SingleLockOn)) as SingleLockOn ;
		if( singleWpn )
			return singleWpn.maxRange ;

		MultiLockOn multiWpn = wpn.GetComponent(typeof(MultiLockOn)) as MultiLockOn ;
		if( multiWpn )
			return multiWpn.maxRange ;

		return 0 ;
	}


	public double GetPowerWeapon( GameObject wpn )
	{
		// The first matching component in this order decides. A weapon with none reports 0 power.
		var spear = wpn.GetComponent(typeof(WeaponSpear)) as WeaponSpear ;
		if( spear )
			return GetPowerSpear(spear) ;

		var arrow = wpn.GetComponent(typeof(WeaponArrow))as WeaponArrow ;
		if( arrow )
			return GetPowerArrow(arrow) ;

		var morningStar = wpn.GetComponent(typeof(WeaponMorningStar))as WeaponMorningStar ;
		if( morningStar )
			return GetPowerMorningStar(morningStar);

		var whip = wpn.GetComponent(typeof(WeaponWhip))as WeaponWhip ;
		if( whip )
			return GetPowerWhip(whip);

		var sword = wpn.GetComponent(typeof(WeaponSword))as WeaponSword ;
		if( sword )
			return GetPowerSword(sword) ;

		var catapult = wpn.GetComponent(typeof(WeaponCatapult))as WeaponCatapult ;
		if( catapult )
			return GetPowerCatapult(catapult) ;

		var summon = wpn.GetComponent(typeof(WeaponSummon))as WeaponSummon ;
		if( summon )
			return GetPowerSummon(summon) ;

		return 0 ;
	}


	public double GetPowerSpear( WeaponSpear wpn )
	{
		double power = GetPowerShot( wpn.shot ) ;
		
		// Multiplies per-shot damage by shots per burst. For example, 20 × 3 = 60.
		return power * wpn.burstNum ;
	}

	public double GetPowerArrow( WeaponArrow wpn )
	{
		float power = 0 ;
		foreach( GameObject shot in wpn.hominglasers )
		{
			power = (float)( power + GetPowerShot( shot ) ) ;
		}
		return power ;
	}

	public double GetPowerMorningStar( WeaponMorningStar wpn)
	{
		return GetPowerShot( wpn.shot ) ;
	}

	public double GetPowerWhip( WeaponWhip wpn)
	{
		double power = GetPowerShot( wpn.shotWhip ) ;

		return power * 2.0f ; // apper twice to a enemy at once. 
	}

	public double GetPowerSword( WeaponSword wpn )
	{
		return GetPowerShot( wpn.shot ) ;
	}

	public double GetPowerCatapult( WeaponCatapult wpn )
	{
		return GetPowerShot( wpn.shot ) ;
	}

	public double GetPowerSummon( WeaponSummon wpn )
	{
		// Uses the homing laser's object as the shot and scales by burstNum, as the spear does.
		double power = GetPowerShot( wpn.hominglaser.gameObject ) ;
		return power * wpn.burstNum ;
	}





	public double GetPowerShot( GameObject shot )
	{
		// Uses the same first-match order as the weapon check, but over shot components. An
		// unknown shot counts as 0.
		var shotDefault = shot.GetComponent(typeof(ShotDefault)) as ShotDefault ;
		if( shotDefault )
			return GetPowerShotDefault( shotDefault );

		var homingLaser = shot.GetComponent(typeof(ShotHomingLaser))as ShotHomingLaser ;
		if( homingLaser )
			return GetPowerShotHomingLaser( homingLaser );
	
		var shotWhip = shot.GetComponent(typeof(ShotWhip))as ShotWhip ;
		if( shotWhip )
			return GetPowerShotWhip( shotWhip );
		
		var pillar = shot.GetComponent(typeof(ShotPillar))as ShotPillar ;
		if( pillar )
			return GetPowerShotPillar( pillar );

		var shotSword = shot.GetComponent(typeof(ShotSword))as ShotSword ;
		if( shotSword )
			return GetPowerShotSword( shotSword );

		var shockwave = shot.GetComponent(typeof(ShotShockwave))as ShotShockwave ;
		if( shockwave )
			return GetPowerShotShockwave( shockwave );
		
		var bom = shot.GetComponent(typeof(ShotBom))as ShotBom ;
		if( bom )
			return GetPowerShotBom( bom );

		var homingBom = shot.GetComponent(typeof(ShotHomingBom))as ShotHomingBom ;
		if( homingBom )
			return GetPowerShotHomingBom( homingBom );

		return 0 ;
	}



	public double GetPowerShotDefault( ShotDefault shot )
	{
		return shot.damage ;
	}
	
	public double GetPowerShotHomingLaser( ShotHomingLaser shot )
	{
		return shot.damage ;
	}
	
	public double GetPowerShotWhip( ShotWhip shot )
	{
		return shot.damage ;
	}
	
	public double GetPowerShotPillar( ShotPillar shot )
	{
		// Continuous damage is totalled over the shot's lifetime. For example, damageOverTime 10
		// and livingTime 3 give 30.
		return shot.damageOverTime  * shot.livingTime ;
	}
	
	public double GetPowerShotSword( ShotSword shot )
	{
		// Scales by 0.7 and divides by speed in hundreds. For example, damageOverTime 50 at speed
		// 200 gives 50 × 0.7 / 2 = 17.5. A zero velocity yields infinity.
		return shot.damageOverTime * 0.7f / (shot.initialVelocity.magnitude / 100.0f ) ;
	}
	
	public double GetPowerShotShockwave( ShotShockwave shot )
	{
		return shot.damageOverTime * shot.livingTime ;
	}
	
	public double GetPowerShotBom( ShotBom shot )
	{
		// Bomb power is the ShotShockwave on the object referenced by shot.shot, counted like any
		// shockwave.
		var cntrl = shot.shot.gameObject.GetComponent(typeof(ShotShockwave)) as ShotShockwave ;
		return GetPowerShotShockwave( cntrl ) ;
	}
	
	public double GetPowerShotHomingBom( ShotHomingBom shot )
	{
		ShotShockwave cntrl = shot.shot.gameObject.GetComponent(typeof(ShotShockwave)) as ShotShockwave ;
		return GetPowerShotShockwave( cntrl) ;
	}
}
