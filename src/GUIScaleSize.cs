/*
 * Scales the transform uniformly from the GUISize preference at Start: setting 0 gives 1, setting
 * 1 gives 1.5 and setting 2 gives 2.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/GUI/GUI Scale Size")]
[Serializable]
public class GUIScaleSize : MonoBehaviour
{
    public GUIScaleSize()
    {
    }

    public virtual void Start()
    {
        ResizeGUI(1 + PlayerPrefs.GetInt("GUISize", 0) * 0.5f);
    }

    public virtual void Update()
    {
    }

    public virtual void ResizeGUI(float size)
    {
        gameObject.transform.localScale = new Vector3(size, size, size);
    }

    public virtual void Main()
    {
    }
}
