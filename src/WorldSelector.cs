/*
 * Lets a world object be picked by clicking it: on a left press each frame it casts a ray from the
 * main camera and, if the hit object's name equals this object's name, starts WorldSelected. That
 * coroutine plays the sound, spawns selectEffect, waits half a second, saves worldName as
 * CurrentLevel and asks GameManager to move to it.
 */
using Boo.Lang.Runtime;
using System.Collections;
[UnityEngine.AddComponentMenu("Game/Level/Level Select/World Selector")]
[UnityEngine.RequireComponent(typeof(UnityEngine.AudioSource))]
[UnityEngine.RequireComponent(typeof(UnityEngine.ParticleSystem))]
[System.Serializable]
public class WorldSelector : UnityEngine.MonoBehaviour
{
	public System.String worldName;
	public UnityEngine.GameObject selectEffect;
	private System.Boolean isSelected;

	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
		UnityEngine.RaycastHit hit;
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			var ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			if (UnityEngine.Physics.Raycast(ray, out hit, UnityEngine.Mathf.Infinity))
			{
				if ((hit.transform != null))
				{
					UnityEngine.MonoBehaviour.print(hit.collider.gameObject.name);
					// Matching is by name, so another object with the same name also triggers this
					// selection.
					if ((hit.collider.gameObject.name == this.gameObject.name))
					{
						StartCoroutine_Auto(WorldSelected());
					}
				}
			}
		}
	}

	public virtual IEnumerator WorldSelected()
	{
		// isSelected is never reset, so later clicks, including during the wait, do nothing.
		if (isSelected)
		{
			yield break;
		}
		isSelected = true;
		((UnityEngine.AudioSource)this.gameObject.GetComponent(typeof(UnityEngine.AudioSource))).Play();
		UnityEngine.Object.Instantiate(selectEffect, this.transform.position, UnityEngine.Quaternion.identity);
		UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("world select ", worldName));
		yield return new UnityEngine.WaitForSeconds(0.5f);
		// Saved and flushed before GoToNextScene is called.
		UnityEngine.PlayerPrefs.SetString("CurrentLevel", worldName);
		UnityEngine.PlayerPrefs.Save();
		GameManager.Instance.GoToNextScene(worldName);
	}
}
