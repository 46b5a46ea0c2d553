using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Popup Caption")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class PopupCaption : MonoBehaviour
{
    public int maxXscale;
    public int xScaleRate;
    public int yScaleRate;

    public double wait;

    public double yWait;

    private GUITexture texture;

    private Rect originalInset;

    private bool shrinkFlag;

    private bool finished;

    public PopupCaption()
    {
        maxXscale = 512;
        xScaleRate = 512;
        yScaleRate = 512;
        yWait = 0.2f;
    }

    /// <summary>
    /// The caption starts as a 2-pixel strip centred vertically on its final rect, grows wide,
    /// shrinks back, and opens to full height.
    /// </summary>
    public virtual void Start()
    {
        texture = GetComponent<GUITexture>();
        originalInset = texture.pixelInset;
        int num = 2;
        var pixelInset = texture.pixelInset;
        pixelInset.height = num;
        texture.pixelInset = pixelInset;
        // Vertical centre is y + height / 2; y 100 and height 60 put the strip at 130.
        float num2 = originalInset.y + originalInset.height * 0.5f;
        var pixelInset2 = texture.pixelInset;
        pixelInset2.y = num2;
        texture.pixelInset = pixelInset2;
        // The limits, rates and target rect are scaled by GUISize so the animation keeps its
        // shape; the strip itself was placed from the unscaled rect.
        float num3 = 1 + PlayerPrefs.GetInt("GUISize", 0) * 0.5f;
        maxXscale = (int)(maxXscale * num3);
        xScaleRate = (int)(xScaleRate * num3);
        yScaleRate = (int)(yScaleRate * num3);
        originalInset.x *= num3;
        originalInset.y *= num3;
        originalInset.width *= num3;
        originalInset.height *= num3;
    }

    public virtual void Update()
    {
        if (finished) {
            return;
        }

        wait -= Time.deltaTime;
        if (wait > 0) {
            return;
        }

        if (!shrinkFlag) {
            // Width grows at xScaleRate per second while x moves left by half that, so the caption
            // widens about its centre. At 512 per second, 256 to 512 wide takes 0.5 seconds.
            float num = texture.pixelInset.width + xScaleRate * Time.deltaTime;
            var pixelInset = texture.pixelInset;
            pixelInset.width = num;
            texture.pixelInset = pixelInset;
            float num2 = texture.pixelInset.x - xScaleRate * Time.deltaTime * 0.5f;
            var pixelInset2 = texture.pixelInset;
            pixelInset2.x = num2;
            texture.pixelInset = pixelInset2;
            // Past maxXscale the width is clamped and the shrink phase begins.
            if (texture.pixelInset.width > maxXscale) {
                float num3 = maxXscale;
                var pixelInset3 = texture.pixelInset;
                pixelInset3.width = num3;
                texture.pixelInset = pixelInset3;
                shrinkFlag = true;
            }
        }
        else {
            // Shrinking mirrors growth about the centre; the height starts opening yWait seconds
            // after shrinking begins.
            float num4 = texture.pixelInset.width - xScaleRate * Time.deltaTime;
            var pixelInset4 = texture.pixelInset;
            pixelInset4.width = num4;
            texture.pixelInset = pixelInset4;
            float num5 = texture.pixelInset.x + xScaleRate * Time.deltaTime * 0.5f;
            var pixelInset5 = texture.pixelInset;
            pixelInset5.x = num5;
            texture.pixelInset = pixelInset5;
            yWait -= Time.deltaTime;
            // Height grows at yScaleRate per second, centred, and is clamped to the target height.
            if (yWait < 0 && texture.pixelInset.height < originalInset.height) {
                float num14 = texture.pixelInset.height + yScaleRate * Time.deltaTime;
                var pixelInset6 = texture.pixelInset;
                pixelInset6.height = num14;
                texture.pixelInset = pixelInset6;
                float num15 = texture.pixelInset.y - yScaleRate * Time.deltaTime * 0.5f;
                var pixelInset7 = texture.pixelInset;
                pixelInset7.y = num15;
                texture.pixelInset = pixelInset7;
                if (texture.pixelInset.height > originalInset.height) {
                    float num10 = originalInset.height;
                    var pixelInset8 = texture.pixelInset;
                    pixelInset8.height = num10;
                    texture.pixelInset = pixelInset8;
                }
            }

            // The animation ends when the width first drops below the target width, which is then
            // set exactly; after that Update does nothing.
            if (!(texture.pixelInset.width < originalInset.width)) {
                return;
            }

            float num12 = originalInset.width;
            var pixelInset9 = texture.pixelInset;
            pixelInset9.width = num12;
            texture.pixelInset = pixelInset9;
            finished = true;
        }
    }

    public virtual void Main()
    {
    }
}
