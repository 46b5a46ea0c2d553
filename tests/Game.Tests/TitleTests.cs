/*
 * Checks title-screen controls: the config panel, sound, language, GUI size, orientation, link and
 * save-clearing buttons. Each is pressed through GUITexture buttons and checked against
 * PlayerPrefs, AudioListener, Screen and the textures shown. Load wraps Placed, adding a button at
 * a screen fraction and setting fields before start-up as a loaded scene would. Textures builds
 * distinct blank textures so that assertions can tell them apart by identity. Pressed states live
 * in PlayerPrefs keys such as SoundOn, Language, GUISize and Orientation, which other components
 * read back when they start.
 */
using System;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    // A Title button as the scene loads it: its fields are set before Awake and OnEnable run.
    static T Load<T>(Action<T> set, float x = 0.5f, float y = 0.5f) where T : Component => Placed<T>(c => { Button(c.gameObject, x, y); set(c); });

    /// <summary>
    /// The int array only supplies n slots; each one maps to a fresh texture.
    /// </summary>
    static Texture2D[] Textures(int n) => Array.ConvertAll(new int[n], _ => new Texture2D());

    [Fact]
    public void ConfigShowsTheOptionsAndBackReturnsThenQuits()
    {
        // The config button opens the options. Option buttons show only in config mode, while the
        // start button and logo hide in it.
        var config = Make("Config", typeof(AudioSource), typeof(ConfigManager)).GetComponent<ConfigManager>();
        config.button = Button(config.gameObject, 0.9f, 0.1f);
        config.backButton = Button(Make("Back"), 0.1f, 0.1f);
        var option = Button(Make("Sound"), 0.5f, 0.5f).gameObject;
        var start = Button(Make("Start"), 0.5f, 0.3f).gameObject;
        var logo = Make("Logo");
        (config.configButtons, config.notConfigButtons, config.notConfigObjects) = (new[] { option.guiTexture }, new[] { start.guiTexture }, new[] { logo });
        Engine.Step();
        Assert.False(option.active);
        Press(config.button);
        Assert.True(option.active && config.backButton.gameObject.active && !start.active && !logo.active);
        Press(config.backButton);
        Assert.True(!option.active && start.active && logo.active);
        Press(config.button);
        // Back while in config mode returns to the normal screen without quitting; Back pressed
        // again outside config mode requests quit.
        Press(config.button, "Back");
        Assert.True(!option.active && start.active && !Application.quitRequested);
        Press(config.button, "Back");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheSoundButtonShowsTheSavedStateAndTogglesIt()
    {
        // SoundOn saved as 0 means the first frame starts muted, showing the off texture.
        PlayerPrefs.SetInt("SoundOn", 0);
        var tex = Textures(2);
        Make<TitleManager>();
        var sound = Load<ClickSoundOnOff>(c => (c.soundOnTex, c.soundOffTex) = (tex[0], tex[1])).guiTexture;
        Engine.Step();
        Assert.Equal((0f, tex[1]), (AudioListener.volume, sound.texture));
        Press(sound);
        // Each press flips SoundOn between 0 and 1, with AudioListener.volume and the texture
        // following.
        Assert.Equal((1, 1f, tex[0]), (PlayerPrefs.GetInt("SoundOn"), AudioListener.volume, sound.texture));
        Press(sound);
        Assert.Equal((0, 0f, tex[1]), (PlayerPrefs.GetInt("SoundOn"), AudioListener.volume, sound.texture));
    }

    [Fact]
    public void TheLanguageButtonTogglesTheLanguageThatTheTextsShow()
    {
        var tex = Textures(4);
        var lang = Make<ClickLanguageChange>();
        // The range takes only the first two textures, one per Language value.
        lang.langTextures = tex[..2];
        var button = Button(lang.gameObject, 0.5f, 0.5f);
        Engine.Step();
        Assert.Same(tex[0], button.texture);
        Press(button);
        Assert.Equal((1, tex[1]), (PlayerPrefs.GetInt("Language"), button.texture));
        // Text components made after Language became 1 each show entry 1 of their array: tex[1],
        // tex[1], "eng" and tex[1].
        var gui = Load<LangChangeGUITexture>(c => c.langTexture = tex).guiTexture;
        var mat = Load<LangChangeMaterialTexture>(c => c.langTexture = tex).renderer.material;
        var sprite = Make<LangChangeNGUISprite>();
        sprite.langSpriteName = new[] { "jpn", "eng" };
        var tap = Make<TapChangeMaterialTexture>();
        (tap.langTexture, tap.cam, tap.transform.position) = (tex, Make<Camera>(), new Vector3(0, 0, 10));
        tap.gameObject.AddComponent<BoxCollider>();
        Engine.Step();
        Assert.Equal((tex[1], tex[1], "eng", tex[1]), (gui.texture, mat.mainTexture, sprite.GetComponent<UISprite>().spriteName, tap.renderer.material.mainTexture));
        Input.Click(new Vector3(320, 480, 0));
        Engine.Step();
        // The first tap shows tex[3] and the second goes back to tex[1].
        Assert.Same(tex[3], tap.renderer.material.mainTexture);
        Input.Click(new Vector3(320, 480, 0));
        Engine.Step();
        Assert.Same(tex[1], tap.renderer.material.mainTexture);
        Press(button);
        // A second press returns Language to 0 and the button to tex[0].
        Assert.Equal((0, tex[0]), (PlayerPrefs.GetInt("Language"), button.texture));
    }

    [Theory]
    [InlineData(960, 0)]
    [InlineData(1200, 2)]
    public void TheSizeButtonCyclesTheGuiSizeAndResizesTheGui(int height, int second)
    {
        Screen.height = height;
        var tex = Textures(3);
        var size = Load<ClickChangeGUISize>(c => c.sizeTexes = tex, 0.9f, 0.9f).guiTexture;
        var scaled = Make<GUIScaleSize>().transform;
        scaled.parent = Make("Menu").transform;
        var panel = Load<GUITextureSize>(c => c.guiTexture.pixelInset = new Rect(-50, -50, 100, 100)).guiTexture;
        var logo = Load<SlideIn>(c => c.guiTexture.pixelInset = new Rect(0, 0, 200, 100)).guiTexture;
        Engine.Step();
        // SlideIn starts the 200-wide logo about its width off to the left, between -200 and -190,
        // and it arrives at 0 after 3 s.
        Assert.InRange(logo.pixelInset.x, -200f, -190f);
        Press(size);
        // The first press gives GUISize 1, scale 1.5 and a panel width of 100 × 1.5 = 150.
        Assert.Equal((1, tex[1], 1.5f, 150f), (PlayerPrefs.GetInt("GUISize"), size.texture, scaled.localScale.x, panel.pixelInset.width));
        Press(size);
        // The scale is 1 + GUISize × 0.5, so for example GUISize 2 gives 2 and a panel width of
        // 200.
        float s = 1 + second * 0.5f;
        Assert.Equal((second, s, 100 * s), (PlayerPrefs.GetInt("GUISize"), scaled.localScale.x, panel.pixelInset.width));
        var caption = Load<PopupCaption>(c => c.guiTexture.pixelInset = new Rect(-128, -32, 256, 64)).guiTexture;
        Engine.StepSeconds(3);
        // A PopupCaption loaded after the size change is scaled by the same factor in both width
        // and height.
        Assert.Equal((256 * s, 64 * s, 0f), (caption.pixelInset.width, caption.pixelInset.height, logo.pixelInset.x));
    }

    [Fact]
    public void TheOrientationButtonTurnsTheScreenAndTheCamerasFollow()
    {
        var tex = Textures(2);
        var turn = Load<ClickChangeOrientation>(c => (c.portraitTex, c.landscapeTex) = (tex[0], tex[1])).guiTexture;
        Engine.Step();
        Press(turn);
        // Turning to landscape gives LandscapeLeft, a width of 960, Orientation 1 and the
        // landscape texture.
        Assert.Equal((ScreenOrientation.LandscapeLeft, 960, 1, tex[1]), (Screen.orientation, Screen.width, PlayerPrefs.GetInt("Orientation"), turn.texture));
        var fov = Make<FoVChanger>().camera;
        var view = Make<ViewPortForLandscape>();
        (view.rectInLandscape, view.fov) = (new Rect(0.1f, 0, 0.8f, 1), 40);
        Engine.Step();
        // In landscape the FoVChanger camera is at 25, while ViewPortForLandscape applies its rect
        // and its own fov of 40.
        Assert.Equal((25f, 0.1f, 40f), (fov.fieldOfView, view.camera.rect.x, view.camera.fieldOfView));
        Press(turn);
        Assert.Equal((ScreenOrientation.Portrait, 640, 0), (Screen.orientation, Screen.width, PlayerPrefs.GetInt("Orientation")));
        // StartOrientation applies the saved Orientation 1 when it starts.
        PlayerPrefs.SetInt("Orientation", 1);
        Make<StartOrientation>();
        Engine.Step();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void TheLinkButtonOpensItsAddressWithTheEscapedPart()
    {
        var link = Make<ClickJumpURL>();
        (link.jumpURL, link.escape) = ("http://example.com/?q=", "orca rider&co");
        Press(Button(link.gameObject, 0.5f, 0.5f));
        // Only the escape part is URL-encoded and then appended: the space becomes + and & becomes
        // %26.
        Assert.Equal("http://example.com/?q=orca+rider%26co", Application.openedURL);
    }

    [Theory]
    [InlineData(0.5f, "Process", "PreTitle")]
    [InlineData(0.9f, "Process", "Title")]
    [InlineData(0.5f, "Back", "Title")]
    public void ClearingTheSaveKeepsOnlySoundAndVersion(float x, string key, string scene)
    {
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetFloat("Version", 0.14f);
        PlayerPrefs.SetInt("Tutorial", 1);
        Button(Make<ClickClearSaveData>().gameObject, 0.5f, 0.5f);
        Engine.Step();
        Input.mousePosition = new Vector3(x * Screen.width, Screen.height / 2f, 0);
        Input.Press(key);
        Engine.StepSeconds(0.6f);
        Assert.Equal(scene, Application.loadedLevelName);
        // The default of 1 for SoundOn shows that the key survives with its 0. Version stays 0.14,
        // and Tutorial keeps 1 only when the clear was cancelled.
        Assert.Equal((scene == "Title" ? 1 : 0, 0, 0.14f), (PlayerPrefs.GetInt("Tutorial"), PlayerPrefs.GetInt("SoundOn", 1), PlayerPrefs.GetFloat("Version")));
    }
}
