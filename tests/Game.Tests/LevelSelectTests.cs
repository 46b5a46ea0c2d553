/*
 * Checks the level-select map scripts against the save held in PlayerPrefs. This covers how the
 * hub routes players, clicks on level and world nodes, and the activators that show or hide
 * objects by saved rank, event, date, login or chance. It also covers the high-score panel and the
 * score-mode button. Scenes registered with Engine.RegisterScene rebuild their objects on every
 * load, so each reload runs the scripts again against the save as it stands. Clicks go to the
 * screen centre, where nodes placed at the origin lie in front of the camera.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
    /// <summary>
    /// Plain objects named o0, o1 and so on, active when made.
    /// </summary>
    static GameObject[] Objs(int n) => Enumerable.Range(0, n).Select(i => new GameObject("o" + i)).ToArray();

    // The map camera 40 units behind the origin, where the level nodes sit.
    static void Cam(params Type[] extra)
    {
        // The camera comes first, then any extra component such as the touch menu. The MainCamera
        // tag is what Camera.main looks for.
        var c = Make("Main Camera", extra.Prepend(typeof(Camera)).ToArray());
        c.tag = "MainCamera";
        c.transform.position = new Vector3(0, 0, -40);
    }

    static void ClickCenter()
    {
        // One frame lets the nodes start. The click is then sent at 320,480, and 1.6 seconds cover
        // the select effect and the level load.
        Engine.Step();
        Input.Click(new Vector3(320, 480, 0));
        Engine.StepSeconds(1.6f);
    }

    [Fact]
    public void HubRoutesToTitleThenJumpsOnceThenToCurrentLevel()
    {
        // Each route builds the hub with one first-clear jump: Level1-7 jumps to Ending1, then
        // later routes go to LevelSelectFactory.
        Engine.RegisterScene("LevelSelect", () =>
        {
            var h = Make<LevelSelectHub>();
            (h.firstClearLevelJumpFrom, h.firstClearLevelJumpTo, h.currentLevelAfterJumpTo) = (new[] { "Level1-7" }, new[] { "Ending1" }, new[] { "LevelSelectFactory" });
        });
        // Loads the hub, runs one frame and returns the level it sent the player to.
        string Route() { Engine.LoadLevelNow("LevelSelect"); Engine.Step(); return Application.loadedLevelName; }

        // A fresh save goes to Title; once the tutorial is marked, the default city map follows.
        Assert.Equal("Title", Route());
        PlayerPrefs.SetInt("Tutorial", 1);
        Assert.Equal("LevelSelectCity", Route());
        // The first route after Level1-7 is cleared jumps to Ending1 and records the jump. The
        // route after that goes straight to the level set for after the jump.
        PlayerPrefs.SetInt("Level1-7", 0);
        Assert.Equal("Ending1", Route());
        Assert.Equal(1, PlayerPrefs.GetInt("Level1-7_Jumped"));
        Assert.Equal("LevelSelectFactory", Route());
        // A saved CurrentLevel of LevelMessage is sent to the city map, which is also written back
        // as CurrentLevel.
        PlayerPrefs.SetString("CurrentLevel", "LevelMessage");
        Assert.Equal("LevelSelectCity", Route());
        Assert.Equal("LevelSelectCity", PlayerPrefs.GetString("CurrentLevel"));
    }

    [Fact]
    public void ClickOnLevelNodeSetsItemBaseLevelAndLoadsIt()
    {
        Cam(typeof(TouchPadMenuLevelSelect));
        var fx = Engine.Prefab("Select Effect");
        // A collider on the node at the origin lets the centre click hit it.
        Placed<LevelSelector>(s => { s.levelName = "Level1-2"; s.itemBaseLevel = 2; s.selectEffect = fx; s.gameObject.AddComponent<SphereCollider>(); });
        ClickCenter();
        Assert.Equal("Level1-2", Application.loadedLevelName);
        Assert.Equal(2, GameManager.Instance.ItemBaseLevel);
    }

    [Fact]
    public void ClickOnWorldSavesItAsCurrentLevelAndLoadsIt()
    {
        Cam();
        var fx = Engine.Prefab("Select Effect");
        Placed<WorldSelector>(w => { w.worldName = "LevelSelectFactory"; w.selectEffect = fx; w.gameObject.AddComponent<SphereCollider>(); });
        ClickCenter();
        Assert.Equal("LevelSelectFactory", Application.loadedLevelName);
        Assert.Equal("LevelSelectFactory", PlayerPrefs.GetString("CurrentLevel"));
    }

    // Level1-1's rank: -1 not cleared, 1 and 2 cleared; nodes need rank 1 or better (LevelActivateCondition*) or any clear (LevelSelectManager).
    [Theory]
    [InlineData(-1, false, false, 0.3f)]
    [InlineData(1, true, true, 1f)]
    [InlineData(2, true, false, 0f)]
    public void NodesFollowTheSavedRank(int rank, bool next, bool good, float red)
    {
        // Rank -1 is represented by leaving the key unset, as in a fresh save.
        if (rank >= 0) PlayerPrefs.SetInt("Level1-1", rank);
        Cam();
        var n1 = Placed<LevelSelector>(s => s.levelName = "Level1-1");
        var n2 = Placed<LevelSelector>(s => s.levelName = "Level1-2");
        var m = Make<LevelSelectManager>();
        (m.levelSelectors, m.levelAppearCond) = (new[] { n2 }, new[] { "Level1-1" });
        var c = Make<LevelActivateCondition>();
        (c.requiredLevel, c.requiredRank) = (new[] { n1 }, 1);
        var w = Make<LevelActivateConditionWorld>();
        (w.requiredLevel, w.requiredRank) = (new[] { "Level1-1" }, 1);
        Engine.Step();
        Assert.Equal(next, n2.gameObject.active);
        Assert.Equal(good, c.gameObject.active);
        Assert.Equal(good, w.gameObject.active);
        // The red part of n1's particle colour encodes its rank: 0.3 not cleared, 1 for rank 1, 0
        // for rank 2.
        Assert.Equal(red, n1.particleSystem.startColor.r);
    }

    [Fact]
    public void HighScoreShowsRankAndScoreOfClearedLevelOnly()
    {
        PlayerPrefs.SetInt("Level1-1", 2);
        PlayerPrefs.SetInt("Level1-1_Score", 4207);
        // A panel with 4 rank objects and 6 digits of 10 glyphs each.
        HighScoreDisplayNGUI Panel(string level)
        {
            var h = Make<HighScoreDisplayNGUI>();
            h.levelName = level;
            h.ranks = Objs(4);
            h.digits = Enumerable.Range(0, 6).Select(_ => { var d = Make<Digit>(); d.digits = Objs(10); return d; }).ToArray();
            return h;
        }
        var cleared = Panel("Level1-1");
        var other = Panel("Level1-2");
        Engine.Step(3);
        Assert.False(other.gameObject.active);
        // Saved rank 2 leaves only ranks[2] showing.
        Assert.Equal(new[] { cleared.ranks[2] }, cleared.ranks.Where(r => r.active));
        // Reversed, the digits read from left to right. Hidden leading digits are skipped, and
        // each shown digit gives the index of its active glyph, so 4207 shows four digits.
        Assert.Equal("4207", string.Concat(cleared.digits.Reverse().Where(d => d.gameObject.active)
            .SelectMany(d => d.digits.Select((g, i) => g.active ? i.ToString() : ""))));
    }

    [Fact]
    public void DateNodeOpensOncePerIntervalFromToday()
    {
        // Kept outside the scene builder so the test can read them after each reload.
        LevelSelecterDateInterval node = null;
        GameObject sign = null;
        Engine.RegisterScene("LevelSelectCity", () =>
        {
            Cam();
            sign = new GameObject("Bonus Sign") { active = false };
            var fx = new GameObject("Select Effect") { active = false };
            node = Placed<LevelSelecterDateInterval>(n =>
            {
                (n.eventName, n.changeIntervalEvent, n.intervalSec2) = ("BonusDate", "BonusTwice", 0);
                (n.levelName, n.itemBaseLevel, n.selectEffect, n.activateObjects) = ("LevelBonus", 3, fx, new[] { sign });
                n.gameObject.AddComponent<SphereCollider>();
            });
        });
        // First visit: the sign is on and a click opens LevelBonus with item base level 3.
        Engine.LoadLevelNow("LevelSelectCity");
        Engine.Step();
        Assert.True(sign.active);
        ClickCenter();
        Assert.Equal("LevelBonus", Application.loadedLevelName);
        Assert.Equal(3, GameManager.Instance.ItemBaseLevel);
        // Ticks divided by 10,000,000 give whole seconds since the fixed start date; the saved
        // time must fall within the last five seconds.
        var today = (int)((DateTime.Now - new DateTime(2012, 11, 2)).Ticks / 10000000);
        Assert.InRange(PlayerPrefs.GetInt("BonusDate"), today - 5, today);

        // A second visit in the same interval hides both node and sign.
        Engine.LoadLevelNow("LevelSelectCity");
        Engine.Step();
        Assert.False(node.gameObject.active);
        Assert.False(sign.active);

        // With BonusTwice set, the node opens again.
        PlayerPrefs.SetInt("BonusTwice", 1);
        Engine.LoadLevelNow("LevelSelectCity");
        Engine.Step();
        Assert.True(node.gameObject.active);
    }

    [Fact]
    public void ScoreButtonShowsThePanelAndAPressElsewhereHidesIt()
    {
        var panel = new GameObject("Score Panel") { active = false };
        var m = Make<ScoreModeManager>();
        (m.button, m.scoreModeActivateObjects, m.resizeDisplayObject) = (Button(new GameObject("Score"), 0.9f, 0.9f), new[] { panel }, new GameObject("Panel Root"));
        Engine.Step();
        // After one frame the display root is stretched to 1.2 on y.
        Assert.Equal(1.2f, m.resizeDisplayObject.transform.localScale.y, 4);
        Press(m.button);
        Assert.True(panel.active);
        // A press on a button at the other corner hides the panel again.
        Press(Button(new GameObject("Elsewhere"), 0.1f, 0.1f));
        Assert.False(panel.active);
    }

    [Theory]
    [InlineData("LevelSelectCityEnding", true)]
    [InlineData(null, false)]
    public void CurrentLevelActivatorShowsEndingObjectsOnEndingLevels(string current, bool ending)
    {
        if (current != null) PlayerPrefs.SetString("CurrentLevel", current);
        var o = Objs(2);
        // Placed wakes the activator with its fields already set, so the result is checked without
        // a further frame.
        Placed<ObjectActivaterCurrentLevel>(a => (a.conditionMatches, a.conditionNoMatches) = (new[] { o[0] }, new[] { o[1] }));
        Assert.Equal(ending, o[0].active);
        Assert.Equal(!ending, o[1].active);
    }

    [Fact]
    public void DateIntervalActivatorShowsDailyObjectsOnceADay()
    {
        var o = Objs(2);
        // Each Enter places a new activator under the same event: the first shows the
        // after-interval object, the second, within the same interval, shows the before-interval
        // one.
        void Enter() => Placed<ObjectActivaterDateInterval>(a => (a.eventName, a.afterIntervalObjects, a.beforeIntervalObjects) = ("Daily", new[] { o[0] }, new[] { o[1] }));
        Enter();
        Assert.True(o[0].active && !o[1].active);
        Enter();
        Assert.True(!o[0].active && o[1].active);
    }

    [Fact]
    public void OnceLoginActivatorShowsFirstObjectsOncePerRun()
    {
        var o = Objs(2);
        // Two logins with a new activator each. The objects persist between passes, so each pass
        // checks both states.
        for (int i = 0; i < 2; i++)
        {
            var a = Make<ObjectActivaterOnceLogin>();
            (a.eventName, a.firstObjects, a.secondObjects) = ("Login", new[] { o[0] }, new[] { o[1] });
            Engine.Step();
            Assert.Equal(i == 0, o[0].active);
            Assert.Equal(i == 1, o[1].active);
        }
    }

    // The save holds Level1-2 cleared and "Level1-1" at the given value: an event needs above 0, a level 0 or more.
    [Theory]
    [InlineData(-1, false, false)]
    [InlineData(0, false, true)]
    [InlineData(1, true, true)]
    public void RequiredActivatorsShowBySavedEventAndLevels(int saved, bool byEvent, bool byLevels)
    {
        PlayerPrefs.SetInt("Level1-2", 0);
        if (saved >= 0) PlayerPrefs.SetInt("Level1-1", saved);
        var o = Objs(3);
        var e = Make<ObjectActivaterRequiredEvent>();
        (e.trigerEventName, e.activateObject, e.activate) = ("Level1-1", new[] { o[0] }, true);
        var l = Make<ObjectActivaterRequiredLevel>();
        (l.trigerLevelName, l.activateObject, l.activate) = ("Level1-1", new[] { o[1] }, true);
        var m = Make<ObjectActivaterRequiredMultiLevels>();
        (m.trigerLevelNames, m.activateObject, m.activate) = (new[] { "Level1-2", "Level1-1" }, new[] { o[2] }, true);
        Engine.Step();
        // The event needs a value above 0, while a level counts at 0 or more. The multi-level
        // check needs both Level1-2 and Level1-1.
        Assert.Equal(new[] { byEvent, byLevels, byLevels }, o.Select(x => x.active));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)] // a fresh save: none is shown
    public void RandomActivatorShowsOnlyAnObjectWhoseLevelIsCleared(bool cleared)
    {
        if (cleared) PlayerPrefs.SetInt("Level1-1", 0);
        var o = Objs(3);
        var a = Make<ObjectActivaterRandom>();
        (a.objects, a.conditions) = (o, new[] { "Level1-1", "Level1-2", "Level1-3" });
        Engine.Step();
        // Only o[0]'s condition can be met, so at most that object shows.
        Assert.Equal(new[] { cleared, false, false }, o.Select(x => x.active));
    }

    [Theory]
    [InlineData(0.0, false)]
    [InlineData(1.0, true)]
    public void ProbabilityActivatorShowsByItsChance(double chance, bool shown)
    {
        var a = Make<ObjectActivaterProbability>();
        (a.activateObject, a.activateProbability) = (new GameObject("Item") { active = !shown }, chance);
        Engine.Step();
        Assert.Equal(shown, a.activateObject.active);
    }

    [Fact]
    public void TapActivatorShowsItsObjectsAfterTheirDelayOnce()
    {
        var o = Objs(1);
        Placed<ObjectActivaterTap>(a => (a.objects, a.delays) = (o, new[] { 0.5f }));
        Assert.False(o[0].active);
        Engine.Step();
        Input.Press("Process");
        // The press starts the 0.5 second delay: nothing at 0.4 seconds, shown by 0.6.
        Engine.StepSeconds(0.4f);
        Assert.False(o[0].active);
        Engine.StepSeconds(0.2f);
        Assert.True(o[0].active);
    }

    [Fact]
    public void OnceAGameShowsItsObjectOnTheFirstPlayOnly()
    {
        for (int i = 0; i < 2; i++)
        {
            var a = Make<OnceAGame>();
            a.eventName = "Opening";
            Engine.Step();
            // The object stays on the first time and hides itself the second, and the event is
            // saved as 1.
            Assert.Equal(i == 0, a.gameObject.active);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Opening"));
    }

    [Fact]
    public void PCMobileActivatorShowsThePCControls()
    {
        var o = Objs(2);
        o[0].active = false;
        Placed<PCMobileActivator>(a => (a.forPC, a.forMobile) = (o[0], o[1]));
        // forPC starts hidden and ends shown while forMobile is hidden.
        Assert.True(o[0].active && !o[1].active);
    }
}
