/*
 * Plays a single timed sequence on start: an idle clip, a laugh, idle again, then a warp in which
 * the particle system emits while iTween shrinks the mesh to zero scale. After that, emission
 * stops and the whole object is destroyed.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Mainden of Darkness(Level5-1)")]
public class BossMainden : MonoBehaviour
{
    public GameObject mesh;
    public ParticleSystem particle;
    public float laughStartTime = 10.0f;
    public float laughTime = 2.0f;
    public float WarpStartTime = 3.0f;
    public float WarpTime = 2.0f;
    public float destroyTime = 1.0f;
    /// <summary>
    /// With the default fields, Destroy runs 10 + 2 + 3 + 2 + 1 = 18 seconds after Start begins.
    /// </summary>
    public System.Collections.IEnumerator Start () {
        animation.CrossFade("IrcaIdle1", 0.5f);
        yield return new WaitForSeconds(laughStartTime);
        animation.CrossFade("IrcaLaugh", 0.5f);
        yield return new WaitForSeconds(laughTime);
        animation.CrossFade("IrcaIdle1", 0.5f);
        yield return new WaitForSeconds(WarpStartTime);
        // Emission is on only for the WarpTime span in which the mesh scales down, so the
        // particles cover the shrink.
        particle.emissionRate = 100;
        iTween.ScaleTo(mesh, new Vector3(0, 0, 0), WarpTime);
        yield return new WaitForSeconds(WarpTime);
        particle.emissionRate = 0;
        yield return new WaitForSeconds(destroyTime);
        Destroy(gameObject);
    }
    public void Update () {
    }
}
