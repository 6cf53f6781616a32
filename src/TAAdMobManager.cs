/*
 * Manages one bottom banner held in a static field. The first Load creates and requests it, and
 * later calls only show it again. Show and Hide do nothing until the banner exists.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class TAAdMobManager : SingletonBase<TAAdMobManager>
{
#region Method
	public void Load()
	{
		if ( bannerView != null )
		{
			Show();
			return;
		}

		bannerView = new GoogleMobileAds.Api.BannerView( BANNER_AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom );
		AdRequest.Builder builder = new GoogleMobileAds.Api.AdRequest.Builder();
		// isTest is a constant true, so the test device ids are always added to the request.
		if ( isTest )
		{
			builder.AddTestDevice( "SIMULATOR" ); // iPhone 5c(simulator)
			builder.AddTestDevice("YOUR_TEST_DEVICE_ID"); // iPhone 5c
		}
		AdRequest request = builder.Build();
		bannerView.LoadAd( request );
	}

	public void Show()
	{
		if ( bannerView == null )
		{
			return;
		}

		bannerView.Show();
	}

	public void Hide()
	{
		if ( bannerView == null )
		{
			return;
		}

		bannerView.Hide();
	}
#endregion

#region Private variable
	private const string BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const bool   isTest = true;
	private static BannerView bannerView = null;
#endregion
}
