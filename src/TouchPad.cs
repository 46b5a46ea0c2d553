/*
 * Tracks one finger inside a pixel touch zone and classifies its gesture each frame. It records
 * position and velocity, and marks dragging once the finger strays beyond tapMaxTouchMoveDistance
 * from where it landed. It reports a tap either on a quick, short release or when a second finger
 * lands on the pad while the first is held. Because tapped is cleared at the start of every
 * Update, it is true for one frame only.
 */
using System;
using UnityEngine;

[AddComponentMenu("Input/TouchPad")]
[Serializable]
public class TouchPad : MonoBehaviour
{
	public double tapMaxTouchTime = 0.2f;

	public double tapMaxTouchMoveDistance = 3f;

	public Rect touchZone;

	public Vector2 touchPosition;

	public Vector2 lastTouchVelocity;

	private int touchingFingerId = -1;

	private float fingerDownTime;

	private float firstDeltaTime = 0.5f;

	private bool dragging;

	private bool tapped;

	private Vector2 tappedPosition;

	private Vector2 touchStartPosition;

	private int tappedFingerId = -1;

	public virtual void Start()
	{

	}

	public virtual void Disable()
	{
		this.gameObject.active = false;
	}

	public virtual bool IsFingerDown()
	{
		return this.touchingFingerId != -1;
	}

	public virtual int GetLastFingerId()
	{
		return this.touchingFingerId;
	}

	public virtual bool IsDragging()
	{
		return this.dragging;
	}

	public virtual bool IsTapped()
	{
		return this.tapped;
	}

	public virtual Vector2 GetTappedPosition()
	{
		return this.tappedPosition;
	}

	public virtual void Update()
	{
		this.tapped = false;
		int touchCount = Input.touchCount;

		if (touchCount == 0)
		{
			this.touchingFingerId = -1;
			this.dragging = false;
			this.touchPosition = new Vector2(0f, 0f);
		}
		else
		{
			for (int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				bool fingerIsTouchingPad = false;

				if (this.touchZone.Contains(touch.position))
				{
					fingerIsTouchingPad = true;
				}

				if (fingerIsTouchingPad)
				{
					// A finger is captured in any phase, as long as it is inside the zone and no
					// finger is being tracked.
					if (this.touchingFingerId == -1)
					{
						this.touchingFingerId = touch.fingerId;
						this.fingerDownTime = Time.time;
						this.touchPosition = touch.position;
						this.touchStartPosition = touch.position;
						this.lastTouchVelocity = new Vector2(0f, 0f);
					}
					else if (this.touchingFingerId != touch.fingerId && this.tappedFingerId == -1)
					{
						this.tapped = true;
						this.tappedPosition = touch.position;
						this.tappedFingerId = touch.fingerId;
					}
				}

				if (this.tappedFingerId == touch.fingerId)
				{
					if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
					{
						// needed for fast tapping
						this.tappedFingerId = -1;
					}
				}

				if (this.touchingFingerId == touch.fingerId)
				{
					this.touchPosition = touch.position;
					// Very short deltas are skipped so velocity doesn't spike. For example, a
					// 6-pixel move over 0.02 s gives 300 pixels per second.
					if (touch.deltaTime > ((float)0.001) * Time.timeScale)
					{
						this.lastTouchVelocity = touch.deltaPosition / touch.deltaTime;
					}

					// the distance of the finger from the starting position
					double distanceToStart = Vector2.Distance(this.touchStartPosition, touch.position);
					if (distanceToStart > this.tapMaxTouchMoveDistance)
					{
						this.dragging = true;
					}

					// Sliding out of the zone ends tracking just as lifting the finger does.
					if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended || !fingerIsTouchingPad)
					{
						this.touchingFingerId = -1;
						this.dragging = false;
						this.touchPosition = new Vector2(0f, 0f);

						// The time limit scales with timeScale. At scale 1, a release after 0.15 s
						// within 3 pixels is a tap, while a 5-pixel move is not.
						if (Time.time - this.fingerDownTime <= this.tapMaxTouchTime * Time.timeScale && (distanceToStart <= this.tapMaxTouchMoveDistance))
						{
							// finger was let up in the same spot as it was pressed down, that's a tap
							this.tapped = true;
							this.tappedPosition = touch.position;
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
