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
        // The template board stays hidden; only its copies are used.
        addBoard.gameObject.SetActiveRecursively(false);
    }

    public virtual void Update()
    {
        // Removes at most one destroyed board per frame, from the front; a destroyed Unity object
        // compares false.
        if (addBoardList.Count > 0 && !addBoardList[0]) {
            addBoardList.RemoveAt(0);
        }

        // The shown score counts toward the real one at 30 per second, 300 when more than 100
        // behind, 3000 when more than 1000 behind.
        int score = GameManager.Instance.score;
        var num = score - scoref;
        float num2 = 30;
        if (num > 100) {
            num2 = 300;
        }

        if (num > 1000) {
            num2 = 3000;
        }

        scoref += num2 * Time.deltaTime;
        int num3 = (int)scoref;
        // Never overshoots, and drops straight to the score if the score goes down.
        if (num3 >= score) {
            num3 = score;
            scoref = score;
        }

        // Six digit images, so the display is capped at 999999.
        if (num3 >= 1000000) {
            num3 = 999999;
        }

        // Digits are redrawn at most once per updateInterval, 0.05 s by default, while scoref
        // still advances every frame.
        if (!(Time.time - lastUpdateTime > updateInterval)) {
            return;
        }

        if (scoreDisplay != num3) {
            scoreDisplay = num3;
            // 123456 splits into num4 1, num5 2, num6 3, num7 4, num8 5, num9 6.
            int num4 = (int)(num3 / 100000);
            int num5 = (int)((num3 - num4 * 100000) / 10000);
            int num6 = (int)((num3 - num4 * 100000 - num5 * 10000) / 1000);
            int num7 =
                (int)
                (num3 - num4 * 100000 - num5 * 10000 - num6 * 1000) / 100;
            int num8 =
                (int)
                (num3 - num4 * 100000 - num5 * 10000 - num6 * 1000 -
                 num7 * 100) / 10;
            int num9 =
                (int)
                (num3 - num4 * 100000 - num5 * 10000 - num6 * 1000 -
                 num7 * 100 - num8 * 10);
            digits[0].SetDigit(num9);
            digits[1].SetDigit(num8);
            digits[2].SetDigit(num7);
            digits[3].SetDigit(num6);
            digits[4].SetDigit(num5);
            digits[5].SetDigit(num4);
        }

        lastUpdateTime = Time.time;
    }

    public virtual IEnumerator DisplayAddScore(int vs)
    {
        if (!addBoard) {
            yield break;
        }

        Vector3 basePos = default(Vector3);
        basePos.x = -5;
        // Each new board sits 35 units below the boards still alive, from y -200; two at once land
        // at -200 and -235.
        basePos.y = -200 - 35 * addBoardList.Count;
        GameObject addB =
            (GameObject)Object.Instantiate(addBoard.gameObject);
        addB.active = true;
        addB.transform.parent = transform;
        addB.transform.localPosition = basePos;
        addB.transform.localScale = new Vector3(1, 1, 1);
        addBoardList.Add((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)));
        yield return null;
        ((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)))
            .StartCoroutine_Auto(
                ((ScoreAddNGUI) addB.GetComponent(typeof(ScoreAddNGUI)))
                .DisplayScore(vs));
    }

    public virtual void Main()
    {
    }
}
