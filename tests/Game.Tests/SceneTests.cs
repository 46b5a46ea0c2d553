/*
 * Drives scene-flow scripts through the test engine and checks which scene ends up loaded and what
 * PlayerPrefs hold afterwards. Each test sets PlayerPrefs or Screen values first, so the
 * components made next see them. It then builds buttons with Make and Button from GameTest, steps
 * once, presses or waits, and steps simulated seconds before reading Application.loadedLevelName
 * or loadedLevels. Several tests check that nothing has loaded at 0.45 s and that the scene is
 * loaded at 0.55 s, which pins the fade delay between those two times.
 */
using System;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Theory]
    [InlineData(0, "Level0-1")]
    [InlineData(1, "LevelSelect")]
    public void StartButtonGoesToTutorialOrLevelSelect(int tutorial, string expected)
    {
        // The Tutorial key picks the route: 0 sends the start button to the first level, 1 to
        // LevelSelect.
        PlayerPrefs.SetInt("Tutorial", tutorial);
        var start = Make("Start", typeof(StartButton));
        var button = Button(start, 0.5f, 0.3f);
        var sound = start.GetComponent<AudioSource>();
        Engine.Step();
        Press(button);
        Engine.StepSeconds(0.6f);
        Assert.Equal(expected, Application.loadedLevelName);
        // A single press must play the button's sound exactly once.
        Assert.Equal(1, sound.plays);
    }

    [Fact]
    public void FirstRunWipesAnOldSaveSizesTheGuiAndSavesTheLanguageChosen()
    {
        // An older saved Version of 0.1 with Language 0 sets up a first run, and the screen height
        // is 1200 before anything is made.
        PlayerPrefs.SetFloat("Version", 0.1f);
        PlayerPrefs.SetInt("Language", 0);
        Screen.height = 1200;
        Make<VersionManager>();
        var select = Make<InitialLangSelect>();
        select.langJPNButton = Button(Make("JPN"), 0.3f, 0.5f);
        select.langENGButton = Button(Make("ENG"), 0.7f, 0.5f);
        var fade = Make<FadeOut>();
        Engine.StepSeconds(0.7f);
        // Unity compares a destroyed object as false, so by 0.7 s FadeOut has removed itself while
        // the language buttons still wait for a press.
        Assert.False(fade);
        Press(select.langENGButton);
        Engine.StepSeconds(0.6f);
        Assert.Equal(new[] { "Title" }, Application.loadedLevels);
        // ENG is stored as Language 1, a 1200-pixel screen leaves GUISize at 1, and Version is
        // raised from 0.1 to 0.14.
        Assert.Equal((1, 1, 0.14f), (PlayerPrefs.GetInt("Language"), PlayerPrefs.GetInt("GUISize"), PlayerPrefs.GetFloat("Version")));
    }

    [Fact]
    public void ALaterRunSkipsTheLanguageChoice()
    {
        // With Version already 0.14 and a language saved, no choice is offered: one frame reaches
        // Title and Language is left at 1.
        PlayerPrefs.SetFloat("Version", 0.14f);
        PlayerPrefs.SetInt("Language", 1);
        Make<VersionManager>();
        Make<InitialLangSelect>();
        Engine.Step();
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
    }

    [Theory]
    [InlineData(typeof(ClickGoToAssemble), "Process", "Assemble")]
    [InlineData(typeof(ClickGoToShop), "Process", "Shop")]
    [InlineData(typeof(ClickGoToLevelSelect), "Process", "LevelSelect")]
    [InlineData(typeof(ClickGoToLevelSelect), "Back", "LevelSelect")]
    [InlineData(typeof(ClickGoToNextScene), "Process", "Title")]
    [InlineData(typeof(ClickGoToNextLevel), "Process", "Level1-2")]
    public void AButtonLoadsItsSceneOnceAfterTheFade(Type type, string key, string scene)
    {
        // Each row pairs a button script with the key pressed and the scene expected. The two
        // "next" types learn their target through fields set before the first step.
        var go = Make("Button", type);
        var button = Button(go, 0.5f, 0.2f);
        if (go.GetComponent<ClickGoToNextScene>() is { } next) next.nextScene = scene;
        if (go.GetComponent<ClickGoToNextLevel>() is { } level) level.nextLevel = scene;
        Engine.Step();
        // Two presses in a row must still load the scene only once, as the single-entry
        // loadedLevels check below shows.
        Press(button, key);
        Press(button, key);
        Engine.StepSeconds(0.45f);
        Assert.Empty(Application.loadedLevels);
        Engine.StepSeconds(0.1f);
        Assert.Equal(new[] { scene }, Application.loadedLevels);
        // Only ClickGoToNextLevel records its target under CurrentLevel; for every other type the
        // key reads back empty.
        Assert.Equal(type == typeof(ClickGoToNextLevel) ? scene : "", PlayerPrefs.GetString("CurrentLevel"));
    }

    [Fact]
    public void APausedSceneClearsItsOverlayInRealTimeAndStillFadesToTheNextScene()
    {
        // The back press brings up a "Fade In" prefab, so one is registered here for the test to
        // find as its clone below.
        Resources.Register("Fade In", Engine.Prefab("Fade In", g => g.AddComponent<FadeIn>()));
        var overlay = Make<FadeOutRealTime>();
        var pause = Make<TimeScaler>();
        // The scaler is disabled, given a scale of 0 and enabled again, so the scene runs paused
        // from here on, and the real-time overlay must still be gone by 1.1 s.
        pause.enabled = false;
        pause.timeScale = 0;
        pause.enabled = true;
        Engine.StepSeconds(1.1f);
        Assert.False(overlay);
        Make<ClickGoToLevelSelect>();
        Input.Press("Back");
        Engine.StepSeconds(0.45f);
        // Even with time scale 0, the fade-in's alpha has reached 0.4–0.5 at 0.45 s, so it
        // advances on real time.
        Assert.InRange(GameObject.Find("Fade In(Clone)").guiTexture.color.a, 0.4f, 0.5f);
        Engine.StepSeconds(0.1f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void GoToSceneFadesTheSoundOutThenGoesToItsScene()
    {
        var music = Make<AudioSource>("Music");
        Make<GoToScene>();
        Engine.StepSeconds(2.5f);
        // After 2.5 s the music is near half volume. The scene, LevelResult, loads only between
        // 5.1 and 5.6 s.
        Assert.InRange(music.volume, 0.45f, 0.55f);
        Engine.StepSeconds(2.6f);
        Assert.Empty(Application.loadedLevels);
        Engine.StepSeconds(0.5f);
        Assert.Equal("LevelResult", Application.loadedLevelName);
    }
}
