using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Slide In")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class SlideIn : MonoBehaviour
{
    public double slideinTime;

    public double wait;

    private Vector2 firstPosition;

    private Vector2 endPosition;

    private GUITexture fadeInTexture;

    private double elapsedTime;

    public SlideIn()
    {
        slideinTime = 1L;
    }

    /// <summary>
    /// The texture starts one full width left of where it was placed and slides right into that
    /// position.
    /// </summary>
    public virtual void Start()
    {
        fadeInTexture = GetComponent<GUITexture>();
        endPosition.x = fadeInTexture.pixelInset.x;
        endPosition.y = fadeInTexture.pixelInset.y;
        firstPosition = endPosition;
        firstPosition.x = endPosition.x - fadeInTexture.pixelInset.width;
        float num = firstPosition.x;
        var pixelInset = fadeInTexture.pixelInset;
        pixelInset.x = num;
        fadeInTexture.pixelInset = pixelInset;
    }

    public virtual void Update()
    {
        wait -= Time.deltaTime;
        if (wait > 0) {
            return;
        }

        // Mathf.Lerp clamps t to 0..1, so after slideinTime the texture rests at its end; halfway
        // through a 1-second slide it is half a width short. y stays put since both ends share it.
        elapsedTime += Time.deltaTime;
        float num = Mathf.Lerp(firstPosition.x, endPosition.x,
            (float)(elapsedTime / slideinTime));
        var pixelInset = fadeInTexture.pixelInset;
        pixelInset.x = num;
        fadeInTexture.pixelInset = pixelInset;
        float num2 = Mathf.Lerp(firstPosition.y, endPosition.y,
            (float)(elapsedTime / slideinTime));
        var pixelInset2 = fadeInTexture.pixelInset;
        pixelInset2.y = num2;
        fadeInTexture.pixelInset = pixelInset2;
    }

    public virtual void Main()
    {
    }
}
