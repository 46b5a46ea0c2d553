/*
 * Shows an Android ad after a delay and hides it when the object is destroyed, by calling static
 * Java methods through JNI. Awake resolves the class and method IDs once, so the Start coroutine
 * and OnDestroy can reuse them.
 */
using UnityEngine;
using System.Collections;

public class AdViewer : MonoBehaviour {

    /// <summary>
    /// Seconds to wait after Start before the ad is enabled.
    /// </summary>
    public float delay;


    /// <summary>
    /// AdmobTestActivityクラスのポインターを格納するための変数
    /// </summary>
    private System.IntPtr AdMobTestActivityClass;

    int ptr_enableAd;
    int ptr_disableAd;


    void Awake () {
        AdMobTestActivityClass = AndroidJNI.FindClass("AdMobTestActivity");
        ptr_enableAd = (int)AndroidJNI.GetStaticMethodID(AdMobTestActivityClass, "enableAd", "()V");
        ptr_disableAd = (int)AndroidJNI.GetStaticMethodID(AdMobTestActivityClass, "disableAd", "()V");
    }


    void Start() {
        StartCoroutine(WaitAndStart(delay));
    }

    private IEnumerator WaitAndStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The jvalue array is empty because the "()V" signature takes no arguments.
        AndroidJNI.CallStaticVoidMethod(AdMobTestActivityClass, (System.IntPtr)ptr_enableAd, new jvalue[0]);
    }



	
    void Update () {
    }
	
	void OnDestroy()
	{
		AndroidJNI.CallStaticVoidMethod(AdMobTestActivityClass, (System.IntPtr)ptr_disableAd, new jvalue[0]);
	}
}
