/*
 * Fades a GUITexture out: once the wait countdown runs out, each frame lowers alpha by fadeoutRate
 * per second, and at zero the object is destroyed or deactivated. Start caches the texture and,
 * unless a FadeIn component is on the same object, starts the fade from alpha 0.6.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Fade Out")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class FadeOut : MonoBehaviour
{
    public double fadeoutRate;

    public double wait;

    public bool destroyAfterFadeOut;

    private GUITexture fadeOutTexture;

    public FadeOut()
    {
        fadeoutRate = 1L;
        destroyAfterFadeOut = true;
    }

    public virtual void Start()
    {
        fadeOutTexture = GetComponent<GUITexture>();
        // When a FadeIn component is present, the current alpha is kept instead of being set to
        // 0.6.
        if (gameObject.GetComponent(typeof(FadeIn)) == null) {
            var color = fadeOutTexture.color;
            color.a = 0.6f;
            fadeOutTexture.color = color;
        }
    }

    public virtual void Update()
    {
        wait -= Time.deltaTime;
        if (wait > 0) {
            return;
        }

        var color = fadeOutTexture.color;
        color.a = (float)(fadeOutTexture.color.a - fadeoutRate * Time.deltaTime);
        fadeOutTexture.color = color;
        // Once alpha drops below zero it is clamped to 0 before the object goes; e.g. rate 1 from
        // 0.6 takes 0.6 seconds after the wait.
        if (!(fadeOutTexture.color.a < 0)) {
            return;
        }

        var clearColor = fadeOutTexture.color;
        clearColor.a = 0;
        fadeOutTexture.color = clearColor;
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
