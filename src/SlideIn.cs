/*
 * Slides a GUITexture in from the left. Start moves the inset one width to the left of its placed
 * position. After wait seconds, Update lerps x back over slideinTime seconds.
 */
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

    private GUITexture slideInTexture;

    private double elapsedTime;

    public SlideIn()
    {
        slideinTime = 1L;
    }

    public virtual void Start()
    {
        slideInTexture = GetComponent<GUITexture>();
        endPosition.x = slideInTexture.pixelInset.x;
        endPosition.y = slideInTexture.pixelInset.y;
        // The start y equals the end y, so only x actually moves.
        firstPosition = endPosition;
        firstPosition.x = endPosition.x - slideInTexture.pixelInset.width;
        var pixelInset = slideInTexture.pixelInset;
        pixelInset.x = firstPosition.x;
        slideInTexture.pixelInset = pixelInset;
    }

    public virtual void Update()
    {
        wait -= Time.deltaTime;
        if (wait > 0) {
            return;
        }

        elapsedTime += Time.deltaTime;
        var pixelInset = slideInTexture.pixelInset;
        // Mathf.Lerp clamps the fraction at 1, so the texture stays at its end position once
        // elapsedTime passes slideinTime; e.g. with width 200, halfway through x is 100 left of
        // the end.
        pixelInset.x = Mathf.Lerp(firstPosition.x, endPosition.x,
            (float)(elapsedTime / slideinTime));
        pixelInset.y = Mathf.Lerp(firstPosition.y, endPosition.y,
            (float)(elapsedTime / slideinTime));
        slideInTexture.pixelInset = pixelInset;
    }

    public virtual void Main()
    {
    }
}
