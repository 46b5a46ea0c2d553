/*
 * Fades a GUITexture from alpha 0.5 to 0 with iTween each time the object is enabled, ignoring
 * Time.timeScale, then destroys or deactivates it in Finish.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Fade Out Real Time")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class FadeOutRealTime : MonoBehaviour
{
    public double fadeoutTime;

    public double delay;

    public bool destroyAfterFadeOut;

    private GUITexture fadeOutTexture;

    public FadeOutRealTime()
    {
        fadeoutTime = 1L;
        destroyAfterFadeOut = true;
    }

    public virtual void OnEnable()
    {
        fadeOutTexture = GetComponent<GUITexture>();
        var color = fadeOutTexture.color;
        color.a = 0.5f;
        fadeOutTexture.color = color;
        // iTween calls Finish by name, through oncomplete, after the delay plus fadeoutTime.
        iTween.ColorTo(gameObject, iTween.Hash(new object[]
        {
            "a",
            0f,
            "time",
            fadeoutTime,
            "delay",
            delay,
            "ignoretimescale",
            true,
            "oncomplete",
            "Finish"
        }));
    }

    public virtual void OnDisable()
    {
        // Stops any running tween on this object and its children, so the next enable starts a
        // fresh fade from 0.5.
        StopAllCoroutines();
        iTween.Stop(gameObject, true);
    }

    public virtual void Finish()
    {
        if (destroyAfterFadeOut) {
            UnityEngine.Object.Destroy(gameObject);
        }
        else {
            gameObject.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
