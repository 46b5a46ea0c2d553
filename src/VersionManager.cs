/*
 * Clears all saved PlayerPrefs when the stored Version is below currentVersion, then records the
 * current version; a missing key reads as 0.
 */
using System;
using UnityEngine;

[Serializable]
public class VersionManager : MonoBehaviour
{
    public float currentVersion = 0.14f;
    
	public void Awake()
	{
	    float version = PlayerPrefs.GetFloat("Version");
	    if(version < currentVersion){
            PlayerPrefs.DeleteAll();
	    }
        PlayerPrefs.SetFloat("Version", currentVersion);
        PlayerPrefs.Save();
	}
}
