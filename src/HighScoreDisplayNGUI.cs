/*
 * Shows a saved rank badge and a best score of up to six digits for levelName, read from
 * PlayerPrefs at Start. The levelName key holds the rank index, and levelName + "_Score" holds the
 * score. A missing key hides the whole object. The score is split into digits, and leading zeros
 * are hidden by deactivating the higher digit objects.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Game/GUI/High Score Display(NGUI)")]
[Serializable]
public class HighScoreDisplayNGUI : MonoBehaviour
{
    public string levelName;

    public Digit[] digits;

    public GameObject[] ranks;

    public HighScoreDisplayNGUI()
    {
        digits = new Digit[6];
    }

    public virtual IEnumerator Start()
    {
        // A default of -1 means nothing was ever stored for this level.
        if (PlayerPrefs.GetInt(levelName, -1) < 0) {
            gameObject.SetActiveRecursively(false);
            yield break;
        }

        // The rank is used directly as an index into ranks, so it must be below ranks.Length.
        int rank = PlayerPrefs.GetInt(levelName, 3);
        GameObject[] rankObjects = ranks;
        for (int i = 0; i < rankObjects.Length; i++) {
            rankObjects[i].active = false;
        }

        ranks[rank].active = true;
        string maxScoreName = levelName + "_Score";
        int score = PlayerPrefs.GetInt(maxScoreName, 0);
        yield return null;
        // Clamped so it fits six digits; e.g. 1234 sets digits 4, 3, 2, 1, 0, 0 and then hides
        // digits[5] and digits[4].
        if (score >= 1000000) {
            score = 999999;
        }

        int d100000 = score / 100000;
        int d10000 = (score - d100000 * 100000) / 10000;
        int d1000 = (score - d100000 * 100000 - d10000 * 10000) / 1000;
        int d100 = (score - d100000 * 100000 - d10000 * 10000 - d1000 * 1000) / 100;
        int d10 = (score - d100000 * 100000 - d10000 * 10000 - d1000 * 1000 - d100 * 100) / 10;
        int d1 = score - d100000 * 100000 - d10000 * 10000 - d1000 * 1000 - d100 * 100 - d10 * 10;
        digits[0].SetDigit(d1);
        digits[1].SetDigit(d10);
        digits[2].SetDigit(d100);
        digits[3].SetDigit(d1000);
        digits[4].SetDigit(d10000);
        digits[5].SetDigit(d100000);
        if (score < 100000) {
            digits[5].gameObject.SetActiveRecursively(false);
        }

        if (score < 10000) {
            digits[4].gameObject.SetActiveRecursively(false);
        }

        if (score < 1000) {
            digits[3].gameObject.SetActiveRecursively(false);
        }

        if (score < 100) {
            digits[2].gameObject.SetActiveRecursively(false);
        }

        if (score < 10) {
            digits[1].gameObject.SetActiveRecursively(false);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
