/*
 * Cycles a renderer's texture through langTexture when the object is clicked, starting at the
 * Language preference index. Each mouse press whose ray hits this object's collider steps the
 * index by langNum. Once the index runs past the array, it returns to the starting index.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Game/GUI/Tap Material Texture Change")]
[Serializable]
public class TapChangeMaterialTexture : MonoBehaviour
{
    public int langNum;

    public Texture2D[] langTexture;

    public int count;

    public Camera cam;

    private int firstCount;

    public TapChangeMaterialTexture()
    {
        langNum = 2;
    }

    public virtual void Start()
    {
        count = firstCount = PlayerPrefs.GetInt("Language", 0);
        renderer.material.mainTexture = langTexture[count];
    }

    public virtual void Update()
    {
        var ray = cam.ScreenPointToRay(Input.mousePosition);
        var hit = default(RaycastHit);
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit,
                float.PositiveInfinity) && hit.transform != null &&
            hit.collider.gameObject == gameObject) {
            // E.g. 4 textures, langNum 2 and start 1: one click shows index 3, and the next
            // returns to 1.
            count += langNum;
            if (count >= langTexture.Length) {
                count = firstCount;
            }

            renderer.material.mainTexture = langTexture[count];
        }
    }

    public virtual void Main()
    {
    }
}
