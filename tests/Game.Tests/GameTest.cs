using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene and an empty save, and builds the objects its scene holds.
public abstract class GameTest : IDisposable
{
    protected GameTest() => Engine.Reset();

    // Nothing the game ran may have thrown or missed a required receiver: the engine only logs those.
    public virtual void Dispose() => Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception") || m.StartsWith("Error"));

    protected static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    protected static T Make<T>(string name = null) where T : Component => Make(name ?? typeof(T).Name, typeof(T)).GetComponent<T>();

    // A scene object whose fields are set before it wakes, as the scene file gives them.
    protected static T Placed<T>(Action<T> set, Vector3 position = default) where T : Component
    {
        var go = new GameObject(typeof(T).Name) { active = false };
        go.transform.position = position;
        var c = go.AddComponent<T>();
        set(c);
        go.active = true;
        return c;
    }

    protected static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Step();
        return done();
    }

    // A GUITexture button of the given pixel size at a viewport position, and a press of a named button on it.
    protected static GUITexture Button(GameObject go, float x, float y, float size = 100)
    {
        var g = go.GetComponent<GUITexture>() ?? go.AddComponent<GUITexture>();
        go.transform.position = new Vector3(x, y, 0);
        g.pixelInset = new Rect(-size / 2, -size / 2, size, size);
        return g;
    }

    protected static void Press(GUITexture button, string name = "Process")
    {
        var p = button.transform.position;
        Input.mousePosition = new Vector3(p.x * Screen.width, p.y * Screen.height, 0);
        Input.Press(name);
        Engine.Step();
    }
}
