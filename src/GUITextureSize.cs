/*
 * Scales a GUITexture's pixel inset by the GUISize preference each time the object is enabled. The
 * height is capped so that minMarginHeight pixels of screen stay free. The inset seen on the first
 * enable is cached as the base, so later enables scale from it instead of compounding.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/GUITexture Size")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class GUITextureSize : MonoBehaviour
{
    public int minMarginHeight;

    private Rect baseRect;

    private bool initialized;

    public GUITextureSize()
    {
        minMarginHeight = 100;
    }

    public virtual void OnEnable()
    {
        GUITexture texture;
        if (!initialized) {
            texture = (GUITexture)GetComponent(typeof(GUITexture));
            baseRect = texture.pixelInset;
            initialized = true;
        }

        ResizeGUI(1 + PlayerPrefs.GetInt("GUISize", 0) * 0.5f);
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void ResizeGUI(float size)
    {
        var texture = (GUITexture)GetComponent(typeof(GUITexture));
        if (baseRect.height * size > Screen.height - minMarginHeight) {
            // Example: base height 400, screen height 600 and margin 100 cap size at 500 / 400 =
            // 1.25, even when the preference asks for 1.5.
            size = (Screen.height - minMarginHeight) / baseRect.height;
        }

        var pixelInset = texture.pixelInset;
        pixelInset.x = baseRect.x * size;
        pixelInset.y = baseRect.y * size;
        pixelInset.width = baseRect.width * size;
        pixelInset.height = baseRect.height * size;
        texture.pixelInset = pixelInset;
    }

    public virtual void Main()
    {
    }
}
