/*
 * Shows a rising popup of an added score with up to four digits. Start hides every digit.
 * DisplayScore reveals only the digits needed and fades each to transparent over livingTime.
 * Update lifts the object 80 units per second until it is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/GUI/Score Add(NGUI)")]
public class ScoreAddNGUI : MonoBehaviour
{
    public Digit[] digits;

    public double livingTime;

    public ScoreAddNGUI()
    {
        digits = new Digit[4];
        livingTime = 2L;
    }

    public virtual void Start()
    {
        for (int i = 0; i < 4; i++) {
            digits[i].gameObject.SetActiveRecursively(false);
        }
    }

    public virtual IEnumerator DisplayScore(int score)
    {
        if (score >= 10000) {
            score = 9999;
        }

        int digitCount = 0;
        int exponent = 0;
        // Counts digits by comparing the score with powers of ten; e.g. 250 passes 1, 10 and 100
        // but not 1000, giving 3. A score of 0 gives 0, so no digit is shown.
        while (exponent < 4) {
            if (score < Mathf.Pow(10, exponent)) {
                break;
            }

            digitCount++;
            exponent++;
        }

        int[] digitValues = new int[4];
        digitValues[3] = (score / 1000);
        digitValues[2] = ((score - digitValues[3] * 1000) / 100);
        digitValues[1] = ((score - digitValues[3] * 1000 - digitValues[2] * 100) / 10);
        digitValues[0] =
            (score - digitValues[3] * 1000 - digitValues[2] * 100 - digitValues[1] * 10);
        int i = 0;
        while (i < digitCount) {
            digits[i].gameObject.active = true;
            yield return null;
            digits[i].SetDigit(digitValues[i]);
            yield return null;
            TweenColor.Begin(digits[i].gameObject,
                (float)livingTime,
                new Color(1, 1, 1, 0));
            i++;
        }

        // Destruction is scheduled after the loop, so the popup disappears livingTime seconds
        // after the last digit starts fading.
        UnityEngine.Object.Destroy(gameObject, (float)livingTime);
    }

    public virtual void Update()
    {
        var localPosition = transform.localPosition;
        localPosition.y += 80 * Time.deltaTime;
        transform.localPosition = localPosition;
    }

    public virtual void Main()
    {
    }
}
