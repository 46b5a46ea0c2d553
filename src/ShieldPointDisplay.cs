using System;
using UnityEngine;

[AddComponentMenu("Game/Level/Assemble/Shield Point Display")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class ShieldPointDisplay : MonoBehaviour
{
    public TouchPadMenuAssemble assemble;

    public Texture2D[] digitTex;

    public GUITexture[] digits;

    public int shieldPoint;

    private SkinCommon skin;

    public ShieldPointDisplay()
    {
        digitTex = new Texture2D[10];
        digits = new GUITexture[4];
    }

    /// <summary>
    /// Recomputes only when assemble's selected skin differs from the last one seen.
    /// </summary>
    public virtual void Update()
    {
        if (skin != assemble.selectedSkin) {
            skin = assemble.selectedSkin;
            UpdateShieldPoint();
        }
    }

    public virtual void UpdateShieldPoint()
    {
        // Saved points, 30 if unset, are scaled by shieldRate and truncated; 30 × 1.5 gives 45,
        // shown as 0045 with leading zeros kept. Capped at 9999 for four digits.
        shieldPoint = PlayerPrefs.GetInt("ShieldPoint", 30);
        shieldPoint = (int)(shieldPoint * skin.shieldRate);
        if (shieldPoint > 9999) {
            shieldPoint = 9999;
        }

        int num = (int)(shieldPoint / 1000);
        int num2 = (int)((shieldPoint - num * 1000) / 100);
        int num3 = (int)((shieldPoint - num * 1000 - num2 * 100) / 10);
        int num4 = (int)(shieldPoint - num * 1000 - num2 * 100 - num3 * 10);
        digits[0].texture = digitTex[num4];
        digits[1].texture = digitTex[num3];
        digits[2].texture = digitTex[num2];
        digits[3].texture = digitTex[num];
    }

    public virtual void Main()
    {
    }
}
