/*
 * Earlier form of the tutorial helper, with no orca ride. Gates reported through NotifyPreGate are
 * queued. Update moves the character to the oldest gate when idle, and MoveComp, called by iTween
 * at the end of each move, dances, pauses and clears isMoving so the next gate can start.
 * GetCaptured parents the cage and lifts the character away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Tutorial) old")]
public class SupportCharacterControllold : MonoBehaviour
{
    public GameObject cage;
    /// <summary>
    /// Gates in reporting order; MoveStart removes the head every time it runs, even when that gate
    /// has been destroyed.
    /// </summary>
    private List<ThroughGate> gateList;
    /// <summary>
    /// True from the start of a gate move until MoveComp's pause ends.
    /// </summary>
    private bool isMoving;
    private float waitTime;
    public SupportCharacterControllold () {
        gateList = new List<ThroughGate>();
    }
    public void Start () {
        AnimationState state = animation["IrcaDance1"];
        state.wrapMode = WrapMode.Once;
        // Layer 10 puts the dances above base-layer clips, and WrapMode.Once lets them end on
        // their own.
        state.layer = 10;
        state = animation["IrcaDance2"];
        state.wrapMode = WrapMode.Once;
        state.layer = 10;
    }
    public void Update () {
        if (gateList.Count > 0 && !isMoving) {
            MoveStart();
        }
    }
    public void MoveStart () {
        var gate = gateList[0];
        if(gate) {
            isMoving = true;
            var pos = gate.transform.position;
            var time = (gate.transform.position.z - gate.appearZ) / gate.speed;
            // The target z is appearZ itself. The duration is the gate's remaining z distance to
            // it divided by gate.speed.
            pos.z = (float)gate.appearZ;
            var move = new Hashtable();
            move.Add("position", pos);
            move.Add("time", time);
            move.Add("easetype", iTween.EaseType.easeInQuad);
            move.Add("orienttopath", true);
            move.Add("looktime", 1.0f);
            move.Add("lookahead", 0.1f);
            move.Add("onComplete", "MoveComp");
            iTween.MoveTo(gameObject, move);
        }

        gateList.RemoveAt(0);

    }
    /// <summary>
    /// A 0.1 s pause follows when gates remain. After the last one, a longer dance plays with a
    /// turn, followed by 0.2 s.
    /// </summary>
    public System.Collections.IEnumerator MoveComp () {
        if (gateList.Count > 0) {
            animation.CrossFade("IrcaDance1");
            waitTime = 0.1f;
        } else {
            animation.CrossFade("IrcaDance2");
            var rotate = new Hashtable();
            rotate.Add("rotation", Vector3.forward);
            rotate.Add("time", 1.0f);
            rotate.Add("easetype", iTween.EaseType.easeInQuad);
            iTween.RotateTo(gameObject, rotate);
            waitTime = 0.2f;
        }
        yield return new WaitForSeconds(waitTime);
        isMoving = false;
    }
    
    public void NotifyPreGate (ThroughGate gate) {
        gateList.Add(gate);
    }
    
    public void GetCaptured () {
        animation.CrossFade("IrcaCaptured");
        // The cage follows the character through the relative rise of 30 up and 5 back over 5
        // seconds.
        cage.transform.parent = transform;
        var getUp = new Hashtable();
        getUp.Add("time", 5.0f);
        getUp.Add("y", 30.0f);
        getUp.Add("z", -5.0f);
        getUp.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.MoveAdd(gameObject, getUp);
        
    }

    public void Main () {
    }
}
