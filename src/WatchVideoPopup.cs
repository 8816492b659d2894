/*
 * Popup offering a video. Watching closes the popup and then shows the incentivized ad; cancelling
 * only closes it.
 */
using UnityEngine;

public class WatchVideoPopup : BasePanel {

	void Start () {
	
	}

    public void OnWatchVideoButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
        Singleton<AdvertisementManager>.Instance.ShowAd(eAdsLoop.INCENTIVIZED);
    }

    public void OnCancelButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
    }
}
