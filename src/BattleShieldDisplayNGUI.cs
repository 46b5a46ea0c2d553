/*
 * Drives a three-digit shield readout, a three-digit maximum readout and a fill bar from the
 * player's shield values. After an initial wait, each frame eases the floating value shldf toward
 * the player's current shield. At most once per updateInterval it writes that value into digit
 * sprites, tints them by its ratio to the maximum, and refreshes the bar. The particle effect
 * plays when the maximum readout changes, but only once effectOffTime has run down.
 */
using UnityEngine;

[AddComponentMenu("Game/GUI/Battle Shield Display(NGUI)")]
public class BattleShieldDisplayNGUI : MonoBehaviour {
	public Digit[] shldDigits = new Digit[3];
	public Digit[] maxShldDigits = new Digit[3];
	
	public int shldDisplay;
	public int maxShldDisplay;
	public double shldf;
	public double updateInterval = 0.05;
	public double lastUpdateTime;
	
	public double waitTime = 5.0;
	public double effectOffTime = 2.0;
	
	public ParticleSystem shieldEffect;
	
	public UIFilledSprite shieldBar;
	
	private MainCharacterControll player;
	
	// Use this for initialization
	void Start () {
		// The player is looked up once by tag; Update reads shieldPoint and maxShieldPoint from it
		// every frame.
		player = (MainCharacterControll) GameObject.FindWithTag ("Player").GetComponent (typeof (MainCharacterControll));
		shieldBar.fillAmount = 0;
	}
	
	// Update
	void Update () {
		// Nothing is read or drawn until this countdown ends, and effectOffTime only starts
		// counting after it.
		if (waitTime > 0) {
			waitTime -= Time.deltaTime;
			return;
		}
		
		int shp = (int) player.shieldPoint;
		int maxShp = player.maxShieldPoint;
		
		// Values are clamped to 0..999 because only three digits exist.
		if (shp < 0) shp = 0;
		if (shp > 999) shp = 999;
		if (maxShp > 999) maxShp = 999;
		// The displayed value rises at a rate equal to the current shield value per second, so it
		// always takes about one second to reach the target from zero, and falls by the maximum per
		// second, down to the target. There is a 1-point dead zone above the target.
		if (shldf < shp) {
			shldf += Time.deltaTime * shp;
			if (shldf > shp) shldf = shp;
		} else if (shldf > shp + 1) {
			shldf -= Time.deltaTime * maxShp;
			if (shldf < shp) shldf = shp;
		}
		
		shp = (int) shldf;
		
		// Keeps the shown value from exceeding the real shield, e.g. shieldPoint 40.7 with shldf
		// at 41 inside the dead zone would show 41, so it is cut to 40.
		if (shp > player.shieldPoint) shp = (int) player.shieldPoint;
		
		bool maxShpChanged = false;
		if ( (Time.time - lastUpdateTime) > updateInterval) {
			if (shldDisplay != shp) {
				shldDisplay = shp;
				
				// For example, 347 gives d1 = 3, d2 = 4 and d3 = 7; index 0 holds the ones digit.
				int d1 = shp / 100;
				int d2 = (shp - d1 * 100) / 10;
				int d3 = shp - d1 * 100 - d2 * 10;
				
				shldDigits[0].SetDigit (d3);
				shldDigits[1].SetDigit (d2);
				shldDigits[2].SetDigit (d1);

				// Above 0.75 the colour is white, from 0.25 to 0.75 yellow blends to white, below
				// 0.25 red blends to yellow; 50 of 100 gives t = 0.5, halfway between yellow and
				// white.
				float rate = (1.0f * shp / maxShp) ;
				Color col = new Color();
				if (rate > 0.75f) col = Color.white;
				else if (rate > 0.25f) col = Color.Lerp (Color.yellow, Color.white, ((rate - 0.25f) / 0.5f) );
				else col = Color.Lerp (Color.red, Color.yellow, ((rate) / 0.25f) );
				
				// All ten sprites of every digit get the colour.
				for (int i = 0; i < 3; i++) {
					for (int j = 0; j < 10; j++) {
						((UISprite) shldDigits[i].digits[j].GetComponent (typeof (UISprite))).color = col;
					}
				}
			}
			
			if ( maxShldDisplay != maxShp) {
				maxShldDisplay = maxShp;
				
				int d1 = maxShp / 100;
				int d2 = (maxShp - d1 * 100) / 10;
				int d3 = maxShp - d1 * 100 - d2 * 10;
				
				maxShldDigits[0].SetDigit (d3);
				maxShldDigits[1].SetDigit (d2);
				maxShldDigits[2].SetDigit (d1);
				
				maxShpChanged = true;
			}
			
			// The bar uses the unclamped shldf and maxShieldPoint, not the 999 caps.
			shieldBar.fillAmount = (float) ((1.0 * shldf) / (1.0 * player.maxShieldPoint));
			lastUpdateTime = Time.time;
		}
		
		// With the defaults, the first write of the maximum happens while this countdown is still
		// running, so that initial change does not trigger the effect.
		if (effectOffTime > 0) {
			effectOffTime -= Time.deltaTime;
		} else {
			if (maxShpChanged) shieldEffect.Play ();
		}
		
	}
}
