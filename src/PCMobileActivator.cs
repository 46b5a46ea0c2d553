/*
 * On enable, deactivates the mobile control hierarchy and activates the PC one, skipping whichever
 * is unassigned.
 */
using UnityEngine;

[System.Serializable]
public class PCMobileActivator : MonoBehaviour
{
	/*
	プラットホームごとにコントロールを切り替える
	*/
	public GameObject forPC;
	public GameObject forMobile;
	
	public void OnEnable () {
		if(forMobile)
			forMobile.SetActiveRecursively(false);
		if(forPC)
			forPC.SetActiveRecursively(true);
	}
}
