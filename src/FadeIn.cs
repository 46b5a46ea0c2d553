using UnityEngine;

[AddComponentMenu("Game/GUI/Fade In")]
[RequireComponent (typeof (GUITexture))]
public class FadeIn : MonoBehaviour {
	
	public double fadeinRate = 1.0;
	public double wait;
	public double maxAlpha = 1.0;
	
	bool fadeCompleteFlag;
	GUITexture fadeInTexture;
	
	// Start is called once before update is called.
	void Start () {
		fadeInTexture = GetComponent<GUITexture>();
		
		//First we set texture alpha value to 0, for a clear screen.
		Color color = fadeInTexture.color;
		color.a = 0.0f;
		fadeInTexture.color = color;
	}
	
	//This is called every frame of FadeIn mode executes.
	void Update () {
		// The wait keeps counting down after the fade is finished, but it is only read as a start
		// delay.
		wait -= Time.deltaTime;
		if (wait > 0) return;
		
		//Guard Clause.
		if (!fadeCompleteFlag) {

			//We increase the alpha value of our texture slowly.
			Color color = fadeInTexture.color;
			color.a += (float) (fadeinRate * Time.deltaTime);
			fadeInTexture.color = color;
			
			//If our alpha exceeds maxAlpha, we clamp it and consider the fade completed.
			if (fadeInTexture.color.a > maxAlpha) {
				color = fadeInTexture.color;
				color.a = (float) maxAlpha;
				fadeInTexture.color = color;
				fadeCompleteFlag = true;
			}
		}
	}
}
