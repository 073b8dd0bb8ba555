// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not rebuilt here.
// Ads load at once; each Show, Hide and Destroy prints one line naming the ad unit, its place and what
// happened, where the real ad would appear on screen. No network.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView {
		readonly string adUnitId;
		readonly AdPosition position;

		public event EventHandler<EventArgs> OnAdLoaded;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd (AdRequest request) {
			if (OnAdLoaded != null) OnAdLoaded (this, EventArgs.Empty);
		}

		public void Show () {
			Print ("shown");
		}

		public void Hide () {
			Print ("hidden");
		}

		public void Destroy () {
			Print ("destroyed");
		}

		void Print (string what) {
			Console.WriteLine ("[ad] banner " + adUnitId + " at " + position + ": " + what);
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool isLoaded;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			isLoaded = true;
		}

		public bool IsLoaded () {
			return isLoaded;
		}

		public void Show () {
			Console.WriteLine ("[ad] interstitial " + adUnitId + ": shown");
		}

		public void Destroy () {
			Console.WriteLine ("[ad] interstitial " + adUnitId + ": destroyed");
		}
	}
}
