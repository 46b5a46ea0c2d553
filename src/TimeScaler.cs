/*
 * Sets the global Time.timeScale to timeScale each time the component is enabled.
 */
using UnityEngine;

[System.Serializable]
public class TimeScaler : MonoBehaviour
{
	public float timeScale = 1f;
	
	public void OnEnable()
	{
		Time.timeScale = timeScale;
	}
	
	public void Start()
	{
	}
	
	public void Update()
	{
	}
}
