// A tutorial gate that the ally flies to and the player passes through.
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
[AddComponentMenu("Game/Level/Tutorial/Through Gate")]
public class ThroughGate : MonoBehaviour
{
	public double speed;
	public double appearZ;

	public ThroughGate()
	{
		speed = 10.0f;
		appearZ = 20.0f;
	}

	public virtual void Start()
	{
		// Both ally controller types, when present, are told about the gate as it starts.
		SupportCharacterControllTutorial ally = (SupportCharacterControllTutorial)FindObjectOfType(typeof(SupportCharacterControllTutorial));
		if (ally) ally.NotifyPreGate(this);
		SupportCharacterControllold oldAlly = (SupportCharacterControllold)FindObjectOfType(typeof(SupportCharacterControllold));
		if (oldAlly) oldAlly.NotifyPreGate(this);
	}

	public virtual void Update()
	{
		// Each frame the gate moves toward negative z at speed, 10 units a second by default.
		transform.position += Vector3.back * (float)(speed * Time.deltaTime);
	}

	public virtual void OnTriggerEnter(Collider Trigger)
	{
		// No receiver option is given, so if the player object has no GetItem handler, an error is
		// logged.
		if (Trigger.tag == "Player") Trigger.SendMessage("GetItem", new Hash { {"type", "GATE"} });
	}
}
