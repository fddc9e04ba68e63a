/*
 * Wraps the Heyzap SDK for the game. Start initializes the SDK and prefetches a rewarded video.
 * The static Load methods fetch interstitial or rewarded ads, and the Show methods display them.
 * ShowVideoReward installs a listener before showing the video, and that listener pays diamonds or
 * gold into GameVarriables when the ad reports a completed view.
 */
using UnityEngine;
using Heyzap;

public class AdsController : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        // Prefetching here means the first ShowVideoReward call can find a video already
        // available.
        HZIncentivizedAd.Fetch();
    }


    public static void ShowAdsFull()
    {
        HZInterstitialAd.Show();
    }

    /// <summary>
    /// A type of 0 pays 50 diamonds on completion, and any other value pays 5000 gold.
    /// </summary>
    public static void ShowVideoReward(int type)
    {
        if (HZIncentivizedAd.IsAvailable ()) {
            // The listener captures type and is registered before Show, so the result for this
            // showing reaches this closure; each later call replaces it with its own listener.
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) 
            {
                if (adState.Equals("incentivized_result_complete"))
                {
                    // The message language follows the device's system language: Vietnamese or
                    // English.
                    if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                        MobileNativeMessage _mesg = new MobileNativeMessage("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
                    } else {
                        MobileNativeMessage _mesg = new MobileNativeMessage("Congratulations", "The Gift has been received successfully!");
                    }

                    if (type == 0) {
                        GameVarriables._diamondTotal += 50;
                    } else {
                        GameVarriables._playerGold += 5000;
                    }

                    // The user should be rewarded for watching the video.
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    MobileNativeMessage _mesg = new MobileNativeMessage("Opps", "Not completed Ads! Please try again!");
                    // The user did not watch the video, and should not be rewarded.
                }
            };
            HZIncentivizedAd.SetDisplayListener(listener);
            HZIncentivizedAd.Show();
        } else {
            if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                MobileNativeMessage _mesg = new MobileNativeMessage("Lỗi", "Không thể nhận video. Xin quay lại sau!");
            } else {
                MobileNativeMessage _mesg = new MobileNativeMessage("Opps", "Faild to load ads! Please try again later!");
            }
            // A new fetch starts, so a later call can find a video ready.
            LoadAdVideoRewardFull ();
        }
    }

    public static void LoadAdFull()
    {
        HZInterstitialAd.Fetch ();
    }

    public static void LoadAdVideoRewardFull()
    {
        HZIncentivizedAd.Fetch ();
    }

    public static void ShowTest()
    {
        
    }
}
