/*
 * Loads and shows Google Mobile Ads through one scene object: two interstitial slots and a
 * rewarded video. Start initializes the SDK and requests every ad. Other scripts reach the object
 * through the static instance and call the View or StartView methods, which show an ad only if it
 * has finished loading and otherwise do nothing. Closing any ad fires its handler, which requests
 * a fresh one, so each slot reloads after every showing.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdsControls : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so callers can use it once Awake has run; a second copy of this component
	/// would overwrite it.
	/// </summary>
	public static AdsControls instance;
	private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitialTheme;
    private InterstitialAd interstitialFriend;
    private string appID = "YOUR_ADMOB_APP_ID";
	private string rewardAdsID = "YOUR_REWARDED_AD_UNIT_ID";
    private string interstitialAdsTheme = "YOUR_THEME_INTERSTITIAL_AD_UNIT_ID";
    private string interstitialAdsFriend = "YOUR_FRIEND_INTERSTITIAL_AD_UNIT_ID";

    private void Awake()
    {
        instance = this;
    }

    private void Start()
	{
		MobileAds.Initialize(appID);
        this.interstitialTheme = new InterstitialAd(this.interstitialAdsTheme);
        this.interstitialTheme.OnAdClosed += this.HandleOnInterstitailAdClosedTheme;
        this.RequestInterstitialTheme();

        this.interstitialFriend = new InterstitialAd(this.interstitialAdsFriend);
        this.interstitialFriend.OnAdClosed += this.HandleOnInterstitailAdClosedFriend;
        this.RequestInterstitialFriend();

        // The rewarded video is the SDK's shared instance, so it is reused for every load rather
        // than rebuilt.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.RequestRewardBasedVideo();
    }

    public void ViewInterstitialAdsTheme()
    {
        if (this.interstitialTheme.IsLoaded())
        {
            this.interstitialTheme.Show();
        }
    }

    public void ViewInterstitialAdsFriend()
    {
        if (this.interstitialFriend.IsLoaded())
        {
            this.interstitialFriend.Show();
        }
    }

    public void StartViewAdsVideoReward()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
    }

    public void HandleOnInterstitailAdClosedTheme(object sender, EventArgs args)
    {
        this.RequestInterstitialTheme();
    }

    public void HandleOnInterstitailAdClosedFriend(object sender, EventArgs args)
    {
        this.RequestInterstitialFriend();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        this.RequestRewardBasedVideo();
    }

    /// <summary>
    /// The old interstitial is destroyed, and a new one is built and subscribed before loading, so
    /// the close handler stays attached to the live object.
    /// </summary>
    private void RequestInterstitialFriend()
    {
        if (this.interstitialFriend != null)
        {
            this.interstitialFriend.Destroy();
        }
        this.interstitialFriend = new InterstitialAd(this.interstitialAdsFriend);
        this.interstitialFriend.OnAdClosed += this.HandleOnInterstitailAdClosedFriend;
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitialFriend.LoadAd(request);
    }

    private void RequestInterstitialTheme()
    {
        if (this.interstitialTheme != null)
        {
            this.interstitialTheme.Destroy();
        }
        this.interstitialTheme = new InterstitialAd(this.interstitialAdsTheme);
        this.interstitialTheme.OnAdClosed += this.HandleOnInterstitailAdClosedTheme;
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitialTheme.LoadAd(request);
    }

    /// <summary>
    /// Reloads into the same shared object, passing the unit ID with each request.
    /// </summary>
    private void RequestRewardBasedVideo()
	{
		AdRequest adRequest = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(adRequest, this.rewardAdsID);
	}
}
