// The start: plays the engine's part for the game's first scenes on a new save (PreTitle, Title, the
// first level) and gives a player's input: choose English, then press start.
using System;
using UnityEngine;

// The engine is reset before any scene is registered or loaded.
Engine.Reset();

// The listed components are added first, so if one of them brings a GUITexture, that one is used;
// only otherwise is a GUITexture added. x and y are screen fractions, and the inset makes a 100 by
// 100 pixel square centred on that point.
GUITexture Button(string name, float x, float y, params Type[] parts)
{
    var go = new GameObject(name);
    foreach (var t in parts) go.AddComponent(t);
    var button = go.GetComponent<GUITexture>() ?? go.AddComponent<GUITexture>();
    go.transform.position = new Vector3(x, y, 0);
    button.pixelInset = new Rect(-50, -50, 100, 100);
    return button;
}

// Moves the mouse to the button's centre in pixels and presses "Process" there. On an 800 by 600
// screen, English at (0.5, 0.4) gives (400, 240), inside its square of 350 to 450 by 190 to 290.
void Press(string name)
{
    // GameObject.Find only returns active objects, so the named button must be active when
    // pressed.
    var at = GameObject.Find(name).transform.position;
    Input.mousePosition = new Vector3(at.x * Screen.width, at.y * Screen.height, 0);
    Input.Press("Process");
    Engine.StepSeconds(1);
}

Engine.RegisterScene("PreTitle", () =>
{
    Console.WriteLine("Scene loaded: PreTitle");
    new GameObject("Version Manager").AddComponent<VersionManager>();
    var select = new GameObject("Initial Language Select").AddComponent<InitialLangSelect>();
    select.langJPNButton = Button("Japanese", 0.5f, 0.6f);
    select.langENGButton = Button("English", 0.5f, 0.4f);
    Button("Fade", 0.5f, 0.5f, typeof(FadeOut));
});
Engine.RegisterScene("Title", () =>
{
    Console.WriteLine("Scene loaded: Title");
    new GameObject("Title Manager").AddComponent<TitleManager>();
    // Button returns the GUITexture, and the ConfigManager added with it is fetched from that. The
    // config's own texture becomes its button.
    var config = Button("Config", 0.9f, 0.1f, typeof(AudioSource), typeof(ConfigManager)).GetComponent<ConfigManager>();
    var language = Button("Language", 0.5f, 0.5f, typeof(ClickLanguageChange));
    language.GetComponent<ClickLanguageChange>().langTextures = new Texture2D[2];
    config.button = config.guiTexture;
    config.backButton = Button("Back", 0.1f, 0.1f);
    // The language button built above is also listed among the config buttons.
    config.configButtons = new[] { Button("Sound", 0.5f, 0.6f, typeof(ClickSoundOnOff)), language };
    config.notConfigButtons = new[] { Button("Start", 0.5f, 0.3f, typeof(StartButton)) };
    // The config's hidden objects are an empty array rather than null.
    config.notConfigObjects = new GameObject[0];
});
Engine.RegisterScene("Level0-1", () => Console.WriteLine("Scene loaded: Level0-1"));

// The language buttons exist only once PreTitle is loaded, so the engine is stepped a second
// before the first press.
Application.LoadLevel("PreTitle");
Engine.StepSeconds(1);
Press("English");
Press("Start");
Console.WriteLine($"Saved: Language {PlayerPrefs.GetInt("Language")} (0 Japanese, 1 English), GUISize {PlayerPrefs.GetInt("GUISize")}, Version {PlayerPrefs.GetFloat("Version")}");
