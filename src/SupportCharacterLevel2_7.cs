/*
 * After firstDalay the character is parented to ground and moved locally to (0, 30, 0) over 3
 * seconds. iTween then calls CastWater, which holds the cast clip.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level2-7)")]
public class SupportCharacterLevel2_7 : MonoBehaviour
{
    public GameObject ground;
    public float firstDalay;

    public SupportCharacterLevel2_7 () {
        firstDalay = 20.0f;
    }

    public System.Collections.IEnumerator Start () {
        // ClampForever keeps the cast pose once CastWater plays it.
        animation["IrcaCast"].wrapMode = WrapMode.ClampForever;
        yield return new WaitForSeconds(firstDalay);
        transform.parent = ground.transform;
        var move = new Hashtable();
        move.Add("position", new Vector3(0, 30, 0));
        move.Add("time", 3.0f);
        move.Add("easetype", iTween.EaseType.linear);
        move.Add("orienttopath", true);
        move.Add("looktime", 1.0f);
        move.Add("onComplete", "CastWater");
		// Because of islocal, the target is measured in ground's local space, which is valid
		// because the parent was just set.
		move.Add("islocal", true);
        iTween.MoveTo(gameObject, move);
    }
    public void CastWater () {
        animation.CrossFade("IrcaCast");
    }
    public void Main () {
    }
}
