using UnityEngine;

/// <summary>
/// Keeps this object's children active only when online and a rewarded video is ready. The
/// object itself stays active, so it goes on checking.
/// </summary>
public class DirtyHackDisableNoAds : MonoBehaviour {

	void Start () {
        if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
        {
            SetChildrenActive(false);
        }
        else
            SetChildrenActive(true);
    }
	
	/// <summary>
	/// Rechecked on every physics step.
	/// </summary>
	void FixedUpdate () {
        if (!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
        {
            SetChildrenActive(false);
        }
        else
            SetChildrenActive(true);
    }

    void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(active);
    }
}
