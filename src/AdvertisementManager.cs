using UnityEngine;

public enum eAdsLoop
{
    MAINMENU,
    GAMEOVER,
    INCENTIVIZED
}

/// <summary>
/// Shows the ad network's ads. A watched rewarded video is paid out through RewardUser on the
/// screen on top; with no video ready the try-later popup is shown and nothing is paid.
/// </summary>
public class AdvertisementManager : Singleton<AdvertisementManager> {

    public void ShowAd(eAdsLoop adsLoop)
    {
        if (adsLoop != eAdsLoop.INCENTIVIZED)
        {
            AdNetwork.ShowInterstitial();
        }
        else if (AdNetwork.rewardedVideoReady)
        {
            AdNetwork.ShowRewardedVideo(RewardUser);
        }
        else
        {
            GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.TryLaterVideoPopUp);
        }
    }

    void RewardUser()
    {
        GameNavigationController.Instance.CurrentPanel.SendMessage("RewardUser");
    }
}
