/*
 * Scales resizeDisplayObject to the screen height and toggles the scoreModeActivateObjects on
 * Process presses. A press on button turns score mode on and shows them; a press elsewhere hides
 * them once score mode has been turned on.
 */
using System;
[UnityEngine.AddComponentMenu("Game/Level/Level Select/Score Mode Manager")]
[System.Serializable]
public class ScoreModeManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUITexture button;
	public UnityEngine.GameObject[] scoreModeActivateObjects;
	public System.Int32 displayHeight = 800;
	public UnityEngine.GameObject resizeDisplayObject;
	/// <summary>
	/// Never cleared, so after the first press on button every press elsewhere hides the objects.
	/// </summary>
	private System.Boolean scoreMode;

	public virtual void Start()
	{
		// Example: a 1200-pixel-high screen with displayHeight 800 gives a scale of 1.5.
		var headghtRate = ((1f * UnityEngine.Screen.height) / (1f * displayHeight));
		resizeDisplayObject.transform.localScale = (UnityEngine.Vector3.one * headghtRate);
		UnityEngine.MonoBehaviour.print(headghtRate);
	}

	public virtual void Update()
	{
		if (UnityEngine.Input.GetButtonDown("Process"))
		{
			if (button.HitTest(UnityEngine.Input.mousePosition))
			{
				scoreMode = true;
				var i = 0;
				while (i < scoreModeActivateObjects.Length)
				{
					scoreModeActivateObjects[i].active = true;
					i++;
				}
			}
			else
			{
				if (scoreMode)
				{
					var j = 0;
					while (j < scoreModeActivateObjects.Length)
					{
						scoreModeActivateObjects[j].active = false;
						j++;
					}
				}
			}
		}
	}
}
