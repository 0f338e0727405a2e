// Stand-in for the Google Mobile Ads Unity plug-in (namespace GoogleMobileAds.Api: InterstitialAd,
// AdRequest and its Builder, AdFailedToLoadEventArgs, Gender). Ads are a paid outside service: no ad
// ever loads. LoadAd answers at once through AdFailedToLoad ("No fill"), Show shows nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender { Unknown, Male, Female }

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class InterstitialAd
	{
		public readonly string unidadeAnuncio;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId) { unidadeAnuncio = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[GoogleMobileAds] LoadAd " + unidadeAnuncio + ": no fill");
			if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public void Show() { Debug.Log("[GoogleMobileAds] Show " + unidadeAnuncio + ": no ad loaded"); }
		public void Destroy() { }
	}
}
