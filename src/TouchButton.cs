/*
 * Turns a screen-space GUITexture into a touch button. Start converts its pixel inset and viewport
 * position into a pixel touch zone, and each Update scans the touches for one beginning inside
 * that zone. GetFingerDown reports such a press only on that frame, while IsFingerDown stays true
 * until no touches remain. SetActivate swaps between the default and activated textures.
 */
using System;
using UnityEngine;

[AddComponentMenu("Input/TouchButton")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class TouchButton : MonoBehaviour
{
	public Rect touchZone;

	public int tapCount;

	public Texture2D activatedTexture;

	private Texture2D defaultTexture;

	private int lastFingerId = -1;

	private float tapTimeWindow;

	private float fingerDownTime;

	private float firstDeltaTime = 0.5f;

	private GUITexture gui;

	private bool isFingerDown;

	private bool isActivated;

	private TouchPad touchPad;

	private AudioSource sound;

	public virtual void Awake()
	{
		// The button starts hidden until its GameObject is activated again.
		this.gameObject.active = false;
	}

	public virtual void Start()
	{
		this.gui = this.GetComponent<GUITexture>();
		this.defaultTexture = (Texture2D)this.gui.texture;
		this.touchZone = this.gui.pixelInset;
		// The position is a viewport fraction, so x 0.5 on an 800-pixel-wide screen shifts an
		// inset x of -32 to 368.
		this.touchZone.x = this.touchZone.x + this.transform.position.x * (float)Screen.width;
		this.touchZone.y = this.touchZone.y + this.transform.position.y * (float)Screen.height;
		this.touchPad = UnityEngine.Object.FindObjectOfType(typeof(TouchPad)) as TouchPad;
		this.sound = (AudioSource)this.gameObject.GetComponent(typeof(AudioSource));
	}

	public virtual void Disable()
	{
		this.gameObject.active = false;
	}

	public virtual void ResetJoystick()
	{
		this.lastFingerId = -1;
	}

	public virtual bool GetFingerDown()
	{
		return this.isFingerDown;
	}

	public virtual void SetActivate(bool atc)
	{
		this.isActivated = atc;

		if (atc == true)
			this.gui.texture = this.activatedTexture;
		else
			this.gui.texture = this.defaultTexture;
	}

	public virtual void PlaySound()
	{
		if (this.sound)
			this.sound.Play();
	}

	public virtual bool IsFingerDown()
	{
		return this.lastFingerId != -1;
	}

	public virtual bool IsActivated()
	{
		return this.isActivated;
	}

	public virtual void Update()
	{
		this.isFingerDown = false;
		int touchCount = Input.touchCount;

		if (this.tapTimeWindow > 0f)
		{
			this.tapTimeWindow -= Time.deltaTime;
		}
		else
		{
			this.tapCount = 0;
		}

		if (touchCount == 0)
		{
			// Any finger still down keeps lastFingerId set, so IsFingerDown holds across frames
			// until every touch lifts.
			ResetJoystick();
		}
		else
		{
			for (int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began && this.touchZone.Contains(touch.position))
				{
					this.lastFingerId = touch.fingerId;
					this.isFingerDown = true;
					this.fingerDownTime = Time.time;
					// This copies the platform's tap count, so a quick double tap gives 2.
					this.tapCount = touch.tapCount;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
