/*
 * Shows GameManager.Instance.score on six digits with a counting animation and spawns ScoreAddNGUI
 * popups for added points. Update moves the float scoref toward the real score, faster the further
 * behind it is. It redraws the digits at most once per updateInterval, and only when the shown
 * value changes. DisplayAddScore clones the hidden addBoard template and stacks each copy below
 * the earlier ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object=UnityEngine.Object;

[AddComponentMenu("Game/GUI/Score Display(NGUI)")]
[Serializable]
public class ScoreDisplayNGUI : MonoBehaviour
{
    public Digit[] digits;
    public double scoref;

    public double updateInterval;

    public double lastUpdateTime;

    public ScoreAddNGUI addBoard;

    private int scoreDisplay;

    private List<ScoreAddNGUI> addBoardList;

    private List<int> addBoardPreserve;

    public ScoreDisplayNGUI()
    {
        digits = new Digit[6];
        updateInterval = 0.05f;
        addBoardList = new List<ScoreAddNGUI>();
        addBoardPreserve = new List<int>();
    }

    public virtual void Start()
    {
        // The template stays hidden; only clones made in DisplayAddScore are shown.
        addBoard.gameObject.SetActiveRecursively(false);
    }

    public virtual void Update()
    {
        // Destroyed popups compare as false; at most one is removed per frame, and only from the
        // front, which shrinks the count used to place the next popup.
        if (addBoardList.Count > 0 && !addBoardList[0]) {
            addBoardList.RemoveAt(0);
        }

        int score = GameManager.Instance.score;
        var behind = score - scoref;
        float countSpeed = 30;
        // Speed steps with the gap: behind by 50 counts 30 per second, by 500 counts 300, and by
        // 5000 counts 3000.
        if (behind > 100) {
            countSpeed = 300;
        }

        if (behind > 1000) {
            countSpeed = 3000;
        }

        scoref += countSpeed * Time.deltaTime;
        int shownScore = (int)scoref;
        // Reaching the real score snaps both values to it, so counting never overshoots; a lower
        // real score also snaps down at once.
        if (shownScore >= score) {
            shownScore = score;
            scoref = score;
        }

        if (shownScore >= 1000000) {
            shownScore = 999999;
        }

        // lastUpdateTime is refreshed whenever this check passes, even if the digits are
        // unchanged.
        if (!(Time.time - lastUpdateTime > updateInterval)) {
            return;
        }

        if (scoreDisplay != shownScore) {
            scoreDisplay = shownScore;
            // 123456 splits into hundredThousands 1, tenThousands 2, thousands 3, hundreds 4, tens 5,
            // ones 6.
            int hundredThousands = (shownScore / 100000);
            int tenThousands = ((shownScore - hundredThousands * 100000) / 10000);
            int thousands = ((shownScore - hundredThousands * 100000 - tenThousands * 10000) / 1000);
            int hundreds =
                (shownScore - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000) / 100;
            int tens =
                (shownScore - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000 -
                 hundreds * 100) / 10;
            int ones =
                (shownScore - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000 -
                 hundreds * 100 - tens * 10);
            digits[0].SetDigit(ones);
            digits[1].SetDigit(tens);
            digits[2].SetDigit(hundreds);
            digits[3].SetDigit(thousands);
            digits[4].SetDigit(tenThousands);
            digits[5].SetDigit(hundredThousands);
        }

        lastUpdateTime = Time.time;
    }

    public virtual IEnumerator DisplayAddScore(int addedScore)
    {
        if (!addBoard) {
            yield break;
        }

        Vector3 basePos = default(Vector3);
        basePos.x = -5;
        // Each listed popup pushes the new one 35 units lower; e.g. with two listed it goes to y
        // -270.
        basePos.y = -200 - 35 * addBoardList.Count;
        GameObject addB =
            (GameObject)Object.Instantiate(addBoard.gameObject);
        addB.active = true;
        addB.transform.parent = transform;
        addB.transform.localPosition = basePos;
        addB.transform.localScale = new Vector3(1, 1, 1);
        addBoardList.Add((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)));
        // DisplayScore runs as a coroutine on the clone itself, one frame after the clone is
        // activated.
        yield return null;
        ((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)))
            .StartCoroutine_Auto(
                ((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)))
                .DisplayScore(addedScore));
    }

    public virtual void Main()
    {
    }
}
