/*
 * At Start, sets the UISprite's spriteName to the langSpriteName entry indexed by the Language
 * preference (default 0). An index past the array's end keeps the current sprite.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Language NGUI Sprite Change")]
[RequireComponent(typeof(UISprite))]
[Serializable]
public class LangChangeNGUISprite : MonoBehaviour
{
    public string[] langSpriteName;

    public LangChangeNGUISprite()
    {
    }

    public virtual void Start()
    {
        int language = PlayerPrefs.GetInt("Language", 0);
        if (language < langSpriteName.Length) {
            ((UISprite)gameObject.GetComponent(typeof(UISprite))).spriteName = langSpriteName[language];
        }
    }

    public virtual void Main()
    {
    }
}
