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

    /// <summary>
    /// The inset is captured only on the first enable, so every later resize scales from the
    /// original rect instead of compounding.
    /// </summary>
    public virtual void OnEnable()
    {
        GUITexture guiTexture;
        if (!initialized) {
            guiTexture = (GUITexture)GetComponent(typeof(GUITexture));
            baseRect = guiTexture.pixelInset;
            initialized = true;
        }

        float num = 1 + PlayerPrefs.GetInt("GUISize", 0) * 0.5f;
        ResizeGUI(num);
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void ResizeGUI(float size)
    {
        var gUITexture = (GUITexture)GetComponent(typeof(GUITexture));
        // Caps the height so minMarginHeight pixels of screen stay free; base height 300, size 2,
        // screen 640 and margin 100 give size 540 / 300 = 1.8.
        if (baseRect.height * size > Screen.height - minMarginHeight) {
            size = (Screen.height - minMarginHeight) / baseRect.height;
        }

        // Position and size share one factor, so the rect keeps its aspect.
        float num = baseRect.x * size;
        var pixelInset = gUITexture.pixelInset;
        pixelInset.x = num;
        gUITexture.pixelInset = pixelInset;
        float num3 = baseRect.y * size;
        var pixelInset2 = gUITexture.pixelInset;
        pixelInset2.y = num3;
        gUITexture.pixelInset = pixelInset2;
        float num5 = baseRect.width * size;
        var pixelInset3 = gUITexture.pixelInset;
        pixelInset3.width = num5;
        gUITexture.pixelInset = pixelInset3;
        float num7 = baseRect.height * size;
        var pixelInset4 = gUITexture.pixelInset;
        pixelInset4.height = num7;
        gUITexture.pixelInset = pixelInset4;
    }

    public virtual void Main()
    {
    }
}
