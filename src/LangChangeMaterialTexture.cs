/*
 * In Awake, sets the renderer material's main texture to the langTexture entry for the Language
 * preference (default 0). If the array is too short, the texture is left as it is.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Game/GUI/Language Material Texture Change")]
[Serializable]
public class LangChangeMaterialTexture : MonoBehaviour
{
    public Texture2D[] langTexture;

    public LangChangeMaterialTexture()
    {
    }

    public virtual void Awake()
    {
        int language = PlayerPrefs.GetInt("Language", 0);
        if (language < langTexture.Length) {
            renderer.material.mainTexture = langTexture[language];
        }
    }

    public virtual void Main()
    {
    }
}
