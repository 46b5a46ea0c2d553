/*
 * After a wait, counts a two-digit boost number up from zero at 10 per second toward 10 + 10 ×
 * GameManager boost, and shifts the effect's start colour from pinkish red toward blue as boost
 * rises.
 */
using UnityEngine;

[AddComponentMenu("Game/GUI/Boost Display(NGUI)")]
public class BoostDisplayNGUI : MonoBehaviour {
	public Digit[] digits = new Digit[2];
	
	public double boostf;
	int boostDisplay;
	
	public double waitTime = 5.0;
	
	public ParticleSystem boostEffect;
	
	// Use this for initialization
	void Start () {
		
		// Transparent until the first digit change sets a real colour.
		boostEffect.startColor = new Color (0, 0, 0, 0);
		
	}
	
	void Update () {
		if (waitTime > 0) {
			waitTime -= Time.deltaTime;
			return;
		}
		
		// Boost 3 gives a target of 40, reached after 4 seconds; a lower target snaps the counter
		// down at once.
		int targetBoost = (int) (10 + 10 * GameManager.Instance.boost);
		boostf += 10.0f * Time.deltaTime;
		int shownBoost = (int) boostf;
			
		if (shownBoost >= targetBoost) {
			shownBoost = targetBoost;
			boostf = targetBoost;
		}
		
		// Capped at 99 to fit two digits.
		if (shownBoost >= 100) shownBoost = 99;
		
		
		if (boostDisplay != shownBoost) {
			boostDisplay = shownBoost;
			
			int d1 = shownBoost / 10;
			int d2 = shownBoost - d1 * 10;
			
			digits[0].SetDigit (d2);
			digits[1].SetDigit (d1);
			
			// Blend factor is 0.1 × boost, so it reaches full blue at boost 10.
			boostEffect.startColor = Color.Lerp (new Color (1.0f, 0.5f, 0.5f, 1.0f), new Color (0.0f, 0.3f, 1.0f, 1.0f), (float) (0.1f * GameManager.Instance.boost) );
		}
		
	}
}
