// Stand-in for the ad service (GoogleMobileAds.Api). No ad network here: requests load nothing;
// Show, Hide and Destroy do nothing but print.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
		public override string ToString() => name;
	}
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string id) => this;
			public AdRequest Build() => new AdRequest();
		}
	}
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
	public class Reward : EventArgs { public string Type; public double Amount; }

	public class BannerView
	{
		readonly string unit;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			unit = adUnitId;
			Engine.Print("ads: banner " + adUnitId + " " + size + " at " + position);
		}
		public void LoadAd(AdRequest request) => Engine.Print("ads: banner " + unit + " requested, nothing loaded");
		public void Show() => Engine.Print("ads: banner show");
		public void Hide() => Engine.Print("ads: banner hide");
		public void Destroy() => Engine.Print("ads: banner destroy");
	}
	public class InterstitialAd { }
	public class NativeExpressAdView { }
	public class RewardBasedVideoAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public bool IsLoaded() => false;
		public void Show() => Engine.Print("ads: video show");
	}
}
