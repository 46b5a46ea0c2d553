/*
 * Deactivates the object and its children liveTime seconds after each enable, and on disable
 * detaches it from its parent and clears any particles still emitted.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AutoDisable : MonoBehaviour
{
    public AutoDisable()
    {
        liveTime = 1f;
    }

    public virtual void OnEnable()
    {
        // Reset here so every re-enable starts a full countdown again.
        leftTime = this.liveTime;
    }

    public virtual void Update()
    {
        this.leftTime -= Time.deltaTime;

        if (this.leftTime <= 0)
        {
            this.gameObject.SetActiveRecursively(false);
        }
    }

    public virtual void OnDisable()
    {
        gameObject.transform.parent = null;

        if (particleEmitter)
        {
            particleEmitter.ClearParticles();
        }
    }

    public virtual void Main()
    {
    }
}
