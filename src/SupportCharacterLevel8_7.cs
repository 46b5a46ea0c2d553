/*
 * Plays a damage clip damageDelay seconds after start. goneDelay seconds later, it moves the
 * character in a straight line to goneVector over 5 seconds, facing along the path, while
 * cross-fading to a ride clip. With the defaults the move ends 6 + 5 + 5 = 16 seconds after Start.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level8-7)")]
public class SupportCharacterLevel8_7 : MonoBehaviour
{
    public float damageDelay;
    public float goneDelay;
    public Vector3 goneVector;
	public SupportCharacterLevel8_7 () {
		damageDelay = 6.0f;
		goneDelay = 5.0f;
		goneVector = new Vector3(20, 20, 50);
	}
    public System.Collections.IEnumerator Start () {
        yield return new WaitForSeconds(damageDelay);
        animation.CrossFade("IrcaDamage", 0.5f);

        yield return new WaitForSeconds(goneDelay);
        var setDest = new Hashtable();
        setDest.Add("position", goneVector);
        setDest.Add("time", 5.0f);
        setDest.Add("orienttopath", true);
        setDest.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, setDest);
		// This cross-fade starts in the same frame as the move, so the ride clip plays during the
		// flight.
		animation.CrossFade("IrcaRide2", 0.5f);
    }
    public void Update () {
    }
    public void Main () {
    }
}
