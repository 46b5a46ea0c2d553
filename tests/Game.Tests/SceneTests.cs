using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Theory]
    [InlineData(0, "Level0-1")]
    [InlineData(1, "LevelSelect")]
    public void StartButtonGoesToTutorialOrLevelSelect(int tutorial, string expected)
    {
        PlayerPrefs.SetInt("Tutorial", tutorial);
        var start = Make("Start", typeof(StartButton));
        var button = Button(start, 0.5f, 0.3f);
        var sound = start.GetComponent<AudioSource>();
        Engine.Step();
        Press(button);
        Engine.StepSeconds(0.6f);
        Assert.Equal(expected, Application.loadedLevelName);
        Assert.Equal(1, sound.plays);
    }
}
