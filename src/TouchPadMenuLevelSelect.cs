/*
 * Handles taps on the level select screen: on a left mouse press it casts a ray from this object's
 * camera and starts LevelSelected on any LevelSelector it hits. Start sets the touch zone to the
 * full screen, and each frame the tap counter is reset once its time window has run out.
 */
using System;
[UnityEngine.AddComponentMenu("Game/Level/Level Select/Touch Menu")]
[System.Serializable]
public class TouchPadMenuLevelSelect : UnityEngine.MonoBehaviour
{
	public UnityEngine.Rect touchZone;
	[System.NonSerialized]
	private static System.Single tapTimeDelta = 0.3f;
	public System.Int32 tapCount;
	public UnityEngine.Vector2 touchPosition;
	public UnityEngine.Vector2 lastTouchVelocity;
	/// <summary>
	/// -1 means no finger is tracked; IsFingerDown reports this and ResetJoystick restores it.
	/// </summary>
	private System.Int32 lastFingerId = -1;
	private System.Single tapTimeWindow;
	private System.Single fingerDownTime;
	private System.Single firstDeltaTime = 0.5f;
	private System.Boolean getFingerDown;

	public virtual void Start()
	{
		touchZone.x = 0;
		touchZone.y = 0;
		touchZone.width = UnityEngine.Screen.width;
		touchZone.height = UnityEngine.Screen.height;
	}

	public virtual void Disable()
	{
		this.gameObject.active = false;
	}

	public virtual void ResetJoystick()
	{
		lastFingerId = -1;
	}

	public virtual System.Boolean IsFingerDown()
	{
		return (lastFingerId != -1);
	}

	public virtual System.Boolean GetFingerDown()
	{
		return getFingerDown;
	}

	public virtual void Update()
	{
		UnityEngine.RaycastHit hit;
		getFingerDown = false;
		var count = UnityEngine.Input.touchCount;
		// tapCount drops to 0 only once tapTimeWindow has counted down to zero or below.
		if ((tapTimeWindow > 0))
		{
			tapTimeWindow -= UnityEngine.Time.deltaTime;
		}
		else
		{
			tapCount = 0;
		}
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			var ray = this.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
			if (UnityEngine.Physics.Raycast(ray, out hit, UnityEngine.Mathf.Infinity))
			{
				if ((hit.transform != null))
				{
					UnityEngine.MonoBehaviour.print(hit.collider.gameObject.name);
					var selector = (hit.collider.gameObject.GetComponent(typeof(LevelSelector)) as LevelSelector);
					if ((selector != null))
					{
						// The coroutine is started on the selector, so it runs under that object
						// rather than this one.
						selector.StartCoroutine_Auto(selector.LevelSelected());
					}
				}
			}
		}
	}
}
