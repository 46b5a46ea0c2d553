/*
 * Cycles one material slot of the target's renderer through a list of textures, holding each for
 * its matching delay, and repeats that sequence rotationNum times from Start.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[Serializable]
public class TextureChangeRotation : MonoBehaviour
{
    public GameObject target;

    public int materialNum;

    public string changeTextureName;

    public int rotationNum;

    public Texture2D[] changeTexures;

    public float[] changeTime;

    public TextureChangeRotation()
    {
        rotationNum = -1;
    }

    public virtual IEnumerator Start()
    {
        // The counter counts down to zero, so a positive value gives that many passes and zero
        // gives none. The default -1 moves away from zero, so passes repeat until the counter
        // wraps.
        for(int i = rotationNum; i != 0; i--)
        {
            for (int t = 0; t < changeTexures.Length; t++)
            {
                target.transform.renderer.materials[materialNum].SetTexture(
                        changeTextureName, changeTexures[t]);
                // changeTime needs an entry for every texture, because it is read with the same
                // index t.
                yield return new WaitForSeconds(changeTime[t]);
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
