/*
 * Animates a caption popping in. It starts as a 2-pixel line at the inset's vertical centre and
 * widens to maxXscale. It then narrows back to its original width while, after yWait, growing to
 * its original height. Sizes and rates are multiplied by the GUISize factor at Start, and each
 * size change moves x or y by half as much so growth stays centred.
 */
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

    public virtual void Start()
    {
        texture = GetComponent<GUITexture>();
        // The original inset is read before the collapse so it can serve as the target; it is
        // scaled afterwards, while the collapsed starting inset is not.
        originalInset = texture.pixelInset;
        var pixelInset = texture.pixelInset;
        pixelInset.height = 2;
        pixelInset.y = originalInset.y + originalInset.height * 0.5f;
        texture.pixelInset = pixelInset;
        // GUISize 1 gives factor 1.5, so the default 512 width and rates become 768.
        float sizeScale = 1 + PlayerPrefs.GetInt("GUISize", 0) * 0.5f;
        maxXscale = (int)(maxXscale * sizeScale);
        xScaleRate = (int)(xScaleRate * sizeScale);
        yScaleRate = (int)(yScaleRate * sizeScale);
        originalInset.x *= sizeScale;
        originalInset.y *= sizeScale;
        originalInset.width *= sizeScale;
        originalInset.height *= sizeScale;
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

        // Widening phase: half of each width gain shifts x left so the centre stays put; passing
        // maxXscale clamps the width and switches to shrinking.
        if (!shrinkFlag) {
            var widthInset = texture.pixelInset;
            widthInset.width += xScaleRate * Time.deltaTime;
            texture.pixelInset = widthInset;
            var xInset = texture.pixelInset;
            xInset.x -= xScaleRate * Time.deltaTime * 0.5f;
            texture.pixelInset = xInset;
            if (texture.pixelInset.width > maxXscale) {
                var maxWidthInset = texture.pixelInset;
                maxWidthInset.width = maxXscale;
                texture.pixelInset = maxWidthInset;
                shrinkFlag = true;
            }
        }
        else {
            var widthInset = texture.pixelInset;
            widthInset.width -= xScaleRate * Time.deltaTime;
            texture.pixelInset = widthInset;
            var xInset = texture.pixelInset;
            xInset.x += xScaleRate * Time.deltaTime * 0.5f;
            texture.pixelInset = xInset;
            // yWait only counts down while shrinking, so by default the height starts growing 0.2
            // seconds after widening ends.
            yWait -= Time.deltaTime;
            if (yWait < 0 && texture.pixelInset.height < originalInset.height) {
                var heightInset = texture.pixelInset;
                heightInset.height += yScaleRate * Time.deltaTime;
                texture.pixelInset = heightInset;
                var yInset = texture.pixelInset;
                yInset.y -= yScaleRate * Time.deltaTime * 0.5f;
                texture.pixelInset = yInset;
                if (texture.pixelInset.height > originalInset.height) {
                    var maxHeightInset = texture.pixelInset;
                    maxHeightInset.height = originalInset.height;
                    texture.pixelInset = maxHeightInset;
                }
            }

            // Finishing depends only on width; the height may still be short of its original value
            // when finished stops all updates.
            if (!(texture.pixelInset.width < originalInset.width)) {
                return;
            }

            var finalWidthInset = texture.pixelInset;
            finalWidthInset.width = originalInset.width;
            texture.pixelInset = finalWidthInset;
            finished = true;
        }
    }

    public virtual void Main()
    {
    }
}
