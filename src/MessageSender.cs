/*
 * After delay seconds from Start, sends messageName to reciever through SendMessage, passing param
 * only when it is non-null; with no reciever assigned nothing is sent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Message Sender")]
public class MessageSender : MonoBehaviour
{
	public GameObject reciever;
	public string messageName;
	public System.Object param;
	public float delay;
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		
		if(reciever)
		{
			if(param != null)
				reciever.SendMessage(messageName, param);
			else
				reciever.SendMessage(messageName);
		}
	}
}
