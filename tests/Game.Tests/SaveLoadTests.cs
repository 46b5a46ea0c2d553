/*
 * Runs the online save screen against a SaveServer on a free loopback port. Each test builds the
 * screen, types an id and password into its fields, presses save or load and waits frames until a
 * popup answers. The constructor finds the port by binding a listener to port 0, reading the port
 * it got and releasing it for the server. Dispose stops the server before the base class checks
 * the logs.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The online save screen against the save server stand-in, started here on a free local port.
public class SaveLoadTests : GameTest
{
    readonly SaveServer server;
    readonly string url;
    SaveLoadGameInternet screen;
    GUITexture save, load;
    PopupTextMessage popup;

    public SaveLoadTests()
    {
        // Port 0 makes the system pick a free port; the listener is stopped so the server can bind
        // that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        server = SaveServer.Start(port);
        url = "http://127.0.0.1:" + port + "/";
    }

    public override void Dispose() { server.Dispose(); base.Dispose(); }

    // The save screen: two buttons, the message prefab and the "Class Weapon" asset; the player types id and password.
    void Scene()
    {
        var spear = Engine.Prefab("Spear", g => g.AddComponent<WeaponCommon>());
        Resources.Register("Class Weapon", Engine.Prefab("Class Weapon", g => g.AddComponent<ClassWeapon>().weapons = new[] { spear.GetComponent<WeaponCommon>() }));
        popup = Engine.Prefab("Text Message", g => g.AddComponent<GUIText>()).AddComponent<PopupTextMessage>();
        popup.delay = 0.5f;
        popup.display = 1f;
        screen = Make<SaveLoadGameInternet>();
        screen.serverUrl = url;
        // The screen is given world 1 and levels 1 and 2; the save-then-load test expects Level2-1
        // and Level1-2 not to come back.
        screen.saveWorld = new[] { "1" };
        screen.saveLevel = new[] { "1", "2" };
        screen.textMessage = popup.gameObject;
        save = Button(Make("Save"), 0.3f, 0.2f);
        load = Button(Make("Load"), 0.7f, 0.2f);
        screen.saveButton = save;
        screen.loadButton = load;
        Engine.Step();
        // The id field lies 30 pixels above mid-height and the password field 70 below, in GUI
        // space. The id text contains a backspace.
        Type(Screen.height / 2 - 30, "orcx\ba");
        Type(Screen.height / 2 + 70, "pw");
    }

    // A click on the screen's field centred at that height (GUI space: from the top) and the typing that follows.
    static void Type(float y, string text)
    {
        // GUI y counts from the top, so it is turned into screen y with Screen.height - y.
        Input.Click(new Vector3(Screen.width / 2, Screen.height - y, 0));
        Input.inputString = text;
        Engine.Step();
    }

    // Presses the button and steps frames until the server's answer pops up; gives the popup shown.
    static GUIText Answer(GUITexture button)
    {
        Func<UnityEngine.Object[]> popups = () => UnityEngine.Object.FindObjectsOfType(typeof(PopupTextMessage));
        int before = popups().Length;
        Press(button);
        // The answer arrives asynchronously, so the loop sleeps 5 ms per frame for up to 1000
        // frames until a new popup appears, then returns the newest.
        for (int i = 0; i < 1000 && popups().Length == before; i++) { Thread.Sleep(5); Engine.Step(); }
        return ((PopupTextMessage)popups().Last()).guiText;
    }

    [Fact]
    public void SaveThenLoadBringsTheProgressBack()
    {
        PlayerPrefs.SetInt("Level1-1", 3);
        PlayerPrefs.SetInt("Level1-1_Score", 1200);
        PlayerPrefs.SetInt("Level1-1_Jumped", 1);
        PlayerPrefs.SetInt("Spear", 4);
        PlayerPrefs.SetInt("Level2-1", 2);
        Scene();
        Assert.Contains("Saved to server", Answer(save).text);
        // The password is not kept in the save.
        Assert.Equal("", PlayerPrefs.GetString("Internet Password"));
        // The save is cleared, so every value checked afterwards must come from the server.
        PlayerPrefs.DeleteAll();
        Assert.Contains("Load succeeded", Answer(load).text);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1-1"));
        Assert.Equal(1200, PlayerPrefs.GetInt("Level1-1_Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1-1_Jumped"));
        Assert.Equal(4, PlayerPrefs.GetInt("Spear"));
        Assert.False(PlayerPrefs.HasKey("Level1-2"));
        Assert.False(PlayerPrefs.HasKey("Level2-1"));
    }

    [Fact]
    public void SaveWithTheServerDownShowsTheNetworkError()
    {
        Scene();
        // The server stops after the screen is built, so the save meets a closed port.
        server.Dispose();
        var text = Answer(save);
        Engine.StepSeconds(0.6f);
        Assert.Contains("refused", text.text);
    }

    [Fact]
    public void WrongPasswordShowsTheServersMessageAfterTheDelayAndChangesNothing()
    {
        PlayerPrefs.SetInt("Level1-1", 3);
        Scene();
        Answer(save);
        PlayerPrefs.SetInt("Level1-1", 1);
        // Two backspaces remove the earlier two-letter password before bad is typed.
        Type(Screen.height / 2 + 70, "\b\bbad");
        var text = Answer(load);
        Engine.Step();
        // The popup stays blank for its 0.5 second delay, shows the message, and is blank again
        // after 1 second of display; the local Level1-1 stays 1.
        Assert.Equal("  ", text.text);
        Engine.StepSeconds(0.6f);
        Assert.Contains("Wrong password", text.text);
        Engine.StepSeconds(1f);
        Assert.Equal("  ", text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1-1"));
    }
}
