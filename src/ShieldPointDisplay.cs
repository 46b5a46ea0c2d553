/*
 * Shows the shield point value for the skin selected in assemble, on four GUITexture digits.
 * Update recalculates only when assemble.selectedSkin changes. The ShieldPoint preference (default
 * 30) is multiplied by the skin's shieldRate, truncated and capped at 9999. The result is split
 * into digits, and each digit picks its texture from digitTex.
 */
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

    public virtual void Update()
    {
        if (skin != assemble.selectedSkin) {
            skin = assemble.selectedSkin;
            UpdateShieldPoint();
        }
    }

    public virtual void UpdateShieldPoint()
    {
        shieldPoint = PlayerPrefs.GetInt("ShieldPoint", 30);
        shieldPoint = (int)(shieldPoint * skin.shieldRate);
        if (shieldPoint > 9999) {
            shieldPoint = 9999;
        }

        int thousands = (shieldPoint / 1000);
        int hundreds = ((shieldPoint - thousands * 1000) / 100);
        int tens = ((shieldPoint - thousands * 1000 - hundreds * 100) / 10);
        // E.g. 30 with rate 1.5 gives 45: ones 5, tens 4, hundreds 0 and thousands 0.
        int ones = (shieldPoint - thousands * 1000 - hundreds * 100 - tens * 10);
        digits[0].texture = digitTex[ones];
        digits[1].texture = digitTex[tens];
        digits[2].texture = digitTex[hundreds];
        digits[3].texture = digitTex[thousands];
    }

    public virtual void Main()
    {
    }
}
