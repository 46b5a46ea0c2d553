/*
 * Each frame sums the counts in GameManager.Instance.acqItemWeapon and caps the total at 99. Only
 * when the total changes does it show it on two digits and play itemEffect.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[AddComponentMenu("Game/GUI/Item Number Display(NGUI)")]
[Serializable]
public class ItemNumDisplayNGUI : MonoBehaviour
{
    public Digit[] digits;

    public ParticleSystem itemEffect;

    public int itemDisplay;

    public ItemNumDisplayNGUI()
    {
        digits = new Digit[2];
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        int total = 0;
        System.Collections.IEnumerator enumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(GameManager.Instance.acqItemWeapon);
        while (enumerator.MoveNext()) {
            var entry = (DictionaryEntry)enumerator.Current;
            // Values are unboxed as int, so every entry's value must be an integer.
            int count = RuntimeServices.UnboxInt32(entry.Value);
            global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator, entry);
            total += count;
        }

        if (total >= 100) {
            total = 99;
        }

        // Skipping unchanged totals keeps the effect from replaying every frame; e.g. 37 sets ones
        // 7 and tens 3.
        if (itemDisplay == total) {
            return;
        }

        itemDisplay = total;
        int tens = total / 10;
        int ones = total - tens * 10;
        digits[0].SetDigit(ones);
        digits[1].SetDigit(tens);
        itemEffect.Play();
    }

    public virtual void Main()
    {
    }
}
