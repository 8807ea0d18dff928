// Stand-in for Google's mobile ads plug-in (GoogleMobileAds.Api): no ad service is reached. Banners
// keep whether they are loaded and shown and write each change to World.events; the rewarded video
// loads at once and, when shown, is watched to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdSize {
		public static readonly AdSize Banner = new AdSize { name = "banner" };
		public static readonly AdSize MediumRectangle = new AdSize { name = "rectangle" };
		internal string name;
	}

	public enum AdPosition { Bottom, Center }

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {
		/// <summary>Every banner made in this world, for the start and tests to read.</summary>
		public static List<BannerView> all = new List<BannerView>();
		public readonly string adUnitId;
		public readonly AdPosition position;
		readonly AdSize size;
		public bool isLoaded, isShown;

		public string Name { get { return size.name + " " + adUnitId; } }

		public BannerView(string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
			all.Add(this);
		}

		/// <summary>A banner shows once it is first loaded, as the plug-in's do.</summary>
		public void LoadAd(AdRequest request) {
			if (!isLoaded) Show();
			isLoaded = true;
		}
		public void Show() { isShown = true; World.Log("ad shown " + Name); }
		public void Hide() { isShown = false; World.Log("ad hidden " + Name); }
	}

	public class Reward : EventArgs {
		public string Type = "coin";
		public double Amount = 1;
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class RewardBasedVideoAd {
		internal static RewardBasedVideoAd instance;
		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		bool loaded;

		public void LoadAd(AdRequest request, string adUnitId) {
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>The video is watched to its end: opening, started, rewarded, closed.</summary>
		public void Show() {
			if (!loaded) return;
			loaded = false;
			World.Log("ad video played");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
