// Stand-in for the game's ads plug-in wrapper (Advertisements.Instance): banners keep their shown state, a
// rewarded video is always available and reports itself watched, an interstitial shows and closes; each is logged
// and its callback is called at once.
using UnityEngine;
using UnityEngine.Events;

public class Advertisements
{
    static Advertisements instance;
    public static Advertisements Instance { get { return instance ?? (instance = new Advertisements()); } }

    bool initialized;
    bool bannerShown;
    BannerPosition bannerPosition;
    BannerType bannerType;

    public void Initialize()
    {
        initialized = true;
        Debug.Log("Advertisements: initialized");
    }

    public void ShowBanner(BannerPosition position, BannerType type)
    {
        bannerShown = true;
        bannerPosition = position;
        bannerType = type;
        Debug.Log("Advertisements: banner " + type + " shown at " + position);
    }

    public void HideBanner()
    {
        if (!bannerShown) return;
        bannerShown = false;
        Debug.Log("Advertisements: banner hidden");
    }

    public bool IsRewardVideoAvailable() { return true; }

    /// <summary>Plays a rewarded video; it is watched to the end, so the callback gets true.</summary>
    public void ShowRewardedVideo(UnityAction<bool> completeMethod)
    {
        Debug.Log("Advertisements: rewarded video watched");
        completeMethod?.Invoke(true);
    }

    public bool IsInterstitialAvailable() { return true; }

    public void ShowInterstitial(UnityAction interstitialClosed = null)
    {
        Debug.Log("Advertisements: interstitial shown and closed");
        interstitialClosed?.Invoke();
    }
}
