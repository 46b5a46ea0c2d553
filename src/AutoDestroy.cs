/*
 * Schedules this game object for destruction liveTime seconds after Start; liveTime defaults to
 * one second.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AutoDestroy : MonoBehaviour
{
    public AutoDestroy()
    {
        liveTime = 1f;
    }

    public virtual void Start()
    {
        UnityEngine.Object.Destroy(this.gameObject, (float)(this.liveTime));
    }

    public virtual void Main()
    {

    }
}
