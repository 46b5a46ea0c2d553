/*
 * On each enable, sets the GUITexture's image to the langTexture entry indexed by the Language
 * preference. If the index is past the array's end, the image is left unchanged.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/Language GUITexture Change")]
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class LangChangeGUITexture : MonoBehaviour
{
    public Texture2D[] langTexture;

    public LangChangeGUITexture()
    {
    }

    public virtual void OnEnable()
    {
        int language = PlayerPrefs.GetInt("Language", 0);
        if (language < langTexture.Length) {
            guiTexture.texture = langTexture[language];
        }
    }

    public virtual void Main()
    {
    }
}
