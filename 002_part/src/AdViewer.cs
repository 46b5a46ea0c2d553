using UnityEngine;
using System.Collections;

public class AdViewer : MonoBehaviour {

    public float delay;


    /// <summary>
    /// AdmobTestActivityクラスのポインターを格納するための変数
    /// </summary>
    private System.IntPtr AdMobTestActivityClass;

    int ptr_enableAd;
    int ptr_disableAd;


    void Awake () {
    }


    void Start() {
    }

    /// <summary>
    /// Waits waitTime seconds of scaled game time, so setting Time.timeScale to zero stalls the
    /// wait.
    /// </summary>
    private IEnumerator WaitAndStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }



	
    void Update () {
    }
	
	void OnDestroy()
	{
	}
}
