// Stand-in for the Google Mobile Ads plugin (banner ads): no ad network; it prints what it is asked.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		public class Builder
		{
			readonly List<string> testDevices = new List<string>();
			public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly AdPosition position;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }
		public void LoadAd(AdRequest request) { Console.WriteLine("[AdMob] banner loaded and shown at the " + position); }
		public void Show() { Console.WriteLine("[AdMob] banner shown"); }
		public void Hide() { Console.WriteLine("[AdMob] banner hidden"); }
	}
}
