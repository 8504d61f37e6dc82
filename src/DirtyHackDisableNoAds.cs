using UnityEngine;

/// <summary>
/// Keeps this object active only when online and a rewarded video is ready.
/// </summary>
public class DirtyHackDisableNoAds : MonoBehaviour {

	void Start () {
        if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
        {
            gameObject.SetActive(false);
        }
        else
            gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Rechecked on every physics step while the object is active.
	/// </summary>
	void FixedUpdate () {
        if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
        {
            gameObject.SetActive(false);
        }
        else
            gameObject.SetActive(true);
    }
}
