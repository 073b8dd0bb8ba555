/*
 * Picks Google Mobile Ads unit IDs for one of two game builds in Awake, then loads and shows one
 * banner and one interstitial on request. Callers must request an ad before showing it. A banner
 * request schedules its own show after a short delay. The interstitial is either shown at once or
 * queued with a flag that Update polls until the ad has loaded. Show, hide and destroy calls
 * swallow exceptions, so calling them before any request has no visible effect.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoogleMobileAdsScript : MonoBehaviour {

	#region Field
	BannerView bannerView;
	InterstitialAd interstitial;

	string aBanner_Top;
	string aBanner_Bottom;
	string aInterstitial;

	string iBanner_Top;
	string iBanner_Bottom;
	string iInterstitial;

	/// <summary>
	/// Set by InterstitialTryShow. Cleared by InterstitialStopTry or once Update shows the ad, so
	/// each try shows at most one interstitial.
	/// </summary>
	private bool isTryInterstitial;	
	string Ludo_aBanner_Top = "YOUR_LUDO_ANDROID_BANNER_TOP_AD_UNIT_ID";
	string Ludo_aBanner_Bottom = "YOUR_LUDO_ANDROID_BANNER_BOTTOM_AD_UNIT_ID";
	string Ludo_aInterstitial = "YOUR_LUDO_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	
	string Ludo_iBanner_Top = "YOUR_LUDO_IOS_BANNER_TOP_AD_UNIT_ID";
	string Ludo_iBanner_Bottom = "YOUR_LUDO_IOS_BANNER_BOTTOM_AD_UNIT_ID";
	string Ludo_iInterstitial = "YOUR_LUDO_IOS_INTERSTITIAL_AD_UNIT_ID";
	
	string LudoAB_aBanner_Top = "YOUR_LUDOAB_ANDROID_BANNER_TOP_AD_UNIT_ID";
	string LudoAB_aBanner_Bottom = "YOUR_LUDOAB_ANDROID_BANNER_BOTTOM_AD_UNIT_ID";
	string LudoAB_aInterstitial = "YOUR_LUDOAB_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	
	string LudoAB_iBanner_Top = "YOUR_LUDOAB_IOS_BANNER_TOP_AD_UNIT_ID";
	string LudoAB_iBanner_Bottom = "YOUR_LUDOAB_IOS_BANNER_BOTTOM_AD_UNIT_ID";
	string LudoAB_iInterstitial = "YOUR_LUDOAB_IOS_INTERSTITIAL_AD_UNIT_ID";
		
	/// <summary>
	/// Seconds between a banner request and its scheduled BannerShow call.
	/// </summary>
	float delayForTry = 0.6f;
	#endregion // Field

	#region Methods Unity
	void Awake(){
		// Awake runs before the request methods, so the working ID fields are filled from the
		// chosen set before any ad is built.
		if (UtilsForGame.IsOnlyLudo) {
			aBanner_Top = Ludo_aBanner_Top;
			aBanner_Bottom = Ludo_aBanner_Bottom;
			aInterstitial = Ludo_aInterstitial;
			
			iBanner_Top = Ludo_iBanner_Top;
			iBanner_Bottom = Ludo_iBanner_Bottom;
			iInterstitial = Ludo_iInterstitial;
		} else {
			aBanner_Top = LudoAB_aBanner_Top;
			aBanner_Bottom = LudoAB_aBanner_Bottom;
			aInterstitial = LudoAB_aInterstitial;
			
			iBanner_Top = LudoAB_iBanner_Top;
			iBanner_Bottom = LudoAB_iBanner_Bottom;
			iInterstitial = LudoAB_iInterstitial;
		}		
	}

	// Update is called once per frame
	void Update () {
		// Polled every frame. The flag is checked first, so interstitial is only read while a try
		// is pending.
		if (isTryInterstitial && interstitial.IsLoaded() ) {			
			// Cleared before Show, so a loaded ad is shown once rather than on every later frame.
			isTryInterstitial = false;
			this.interstitial.Show ();
		}
	}
	#endregion // Methods Unity

	#region Methods Interstitial
	public void RequestInterstitial(){
		string adUnitId = this.aInterstitial;
		// The previous interstitial is released before it is replaced, so only one is held at a
		// time.
		if (this.interstitial != null) this.interstitial.Destroy ();
		this.interstitial = new InterstitialAd(adUnitId);		
		AdRequest request = new AdRequest.Builder ().Build ();
		this.interstitial.LoadAd (request);					
	}

	public void InterstitialShow(){
		try{
			this.interstitial.Show ();
		}catch(Exception){}
	}

	public void InterstitialTryShow(){		
		isTryInterstitial = true;
	}
	/// <summary>
	/// Cancels a pending try. An interstitial already shown or still loading is left as it is.
	/// </summary>
	public void InterstitialStopTry(){		
		isTryInterstitial = false;
	}
	#endregion // Methods Interstitial

	#region Methods Banner
	public void BannerShow(){
		try{
			this.bannerView.Show ();
		}catch(Exception){}	
	}
	public void BannerHide(){
		try{
			this.bannerView.Hide ();
		}catch(Exception){}	
	}
	public void BannerDestroy(){
		try {
			this.bannerView.Hide ();
			this.bannerView.Destroy ();
		}catch(Exception){}
	}
	/// <summary>
	/// The banner and the interstitial are released on exit. Any exception from the banner, including
	/// none having been requested, is swallowed.
	/// </summary>
	void OnDestroy(){
		try{
			this.bannerView.Hide ();
			this.bannerView.Destroy ();
		}catch (Exception){}
		if (this.interstitial != null) this.interstitial.Destroy ();
	}
	public void RequestBanner_Top(){		
		string adUnitId = this.aBanner_Top;
		// Only one banner is tracked. Each request destroys the one before and replaces bannerView,
		// so Show, Hide and Destroy act on the latest one.
		BannerDestroy ();
		this.bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Top);
		this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;		
		AdRequest request = new AdRequest.Builder ().Build ();
		this.bannerView.LoadAd (request);
		// Calls BannerShow by name after delayForTry (0.6 s) whether or not loading has finished.
		// The string must match the method name.
		Invoke ("BannerShow", delayForTry);
	}

	public void RequestBanner_Bottom(){		
		string adUnitId = this.aBanner_Bottom;
		BannerDestroy ();
		this.bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Bottom);
		this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;		
		AdRequest request = new AdRequest.Builder ().Build ();
		this.bannerView.LoadAd (request);
		Invoke ("BannerShow", delayForTry);
	}

	/// <summary>
	/// Subscribed to each banner's OnAdLoaded but empty, so showing depends on the timed Invoke.
	/// </summary>
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{				
	}
	#endregion // Methods Banner
}
