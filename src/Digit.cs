/*
 * Shows one of ten objects as a single decimal digit: SetDigit clamps the value and activates the
 * matching object, and Update deactivates every other one each frame.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Digit : MonoBehaviour
{
    public Digit()
    {
        digits = new GameObject[10];
    }

    public virtual void Start()
    {
        this.digits[0].active = true;

        for (int i = 1; i < 10; i++)
        {
            this.digits[i].active = false;
        }
    }

    public virtual void SetDigit(int num)
    {
        // Out-of-range input is clamped, so SetDigit(12) shows 9 and SetDigit(-3) shows 0.
        if (num < 0)
        {
            num = 0;
        }

        if (num > 9)
        {
            num = 9;
        }

        number = num;

        this.digits[num].active = true;
    }

    public virtual void Update()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i != number)
            {
                this.digits[i].active = false;
            }
        }
    }

    public virtual void Main()
    {
    }
}
