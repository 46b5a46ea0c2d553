// Stand-in for NGUI: the sprite widgets' state and TweenColor, which fades a sprite's colour over frames.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
    public string spriteName;
}

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1f;
}

/// <summary>
/// This stub fades linearly and only once, with no delay, curve or looping, unlike NGUI's tweeners,
/// which support those.
/// </summary>
public class TweenColor : MonoBehaviour
{
    public Color from, to;
    public float duration;
    float factor;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var tc = (TweenColor)go.GetComponent(typeof(TweenColor));
        if (tc == null) tc = (TweenColor)go.AddComponent(typeof(TweenColor));
        var sprite = (UISprite)go.GetComponent(typeof(UISprite));
        tc.from = sprite != null ? sprite.color : Color.white;
        tc.to = color;
        tc.duration = duration;
        tc.factor = 0f;
        tc.enabled = true;
        if (duration <= 0f) tc.Sample(1f);
        return tc;
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration);
        Sample(factor);
    }

    void Sample(float t)
    {
        var sprite = (UISprite)GetComponent(typeof(UISprite));
        if (sprite != null) sprite.color = Color.Lerp(from, to, t);
        if (t >= 1f) enabled = false;
    }
}
