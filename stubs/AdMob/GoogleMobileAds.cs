// Stand-in for the Google Mobile Ads (AdMob) SDK: an ad loads a few frames after its request, shows, and closes by itself; each step is logged as "[ad] ...".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest { }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
		readonly Ad f_ad = new Ad("banner");
		readonly string f_unitId;
		bool f_visible = true;	// a banner shows itself once loaded unless hidden

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			f_unitId = adUnitId;
			f_ad.onLoaded = () => { if (f_visible) Ad.Log("banner shown"); };
		}
		public void LoadAd(AdRequest request) { f_ad.Load(f_unitId); }
		public void Show() { if (!f_visible && f_ad.IsLoaded) Ad.Log("banner shown"); f_visible = true; }
		public void Hide() { if (f_visible && f_ad.IsLoaded) Ad.Log("banner hidden"); f_visible = false; }
		public void Destroy() { f_ad.Destroy(); }
	}

	public class InterstitialAd
	{
		readonly Ad f_ad = new Ad("interstitial");
		readonly string f_unitId;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			f_unitId = adUnitId;
			f_ad.onLoaded = () => OnAdLoaded?.Invoke(this, EventArgs.Empty);
			f_ad.onFailed = m => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = m });
			f_ad.onClosed = () => OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void LoadAd(AdRequest request) { f_ad.Load(f_unitId); }
		public bool IsLoaded() { return f_ad.IsLoaded; }
		public void Show() { f_ad.Show(); }
		public void Destroy() { f_ad.Destroy(); }
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd s_instance;
		public static RewardBasedVideoAd Instance => s_instance ?? (s_instance = new RewardBasedVideoAd());

		readonly Ad f_ad = new Ad("rewarded video");
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		RewardBasedVideoAd()
		{
			f_ad.onLoaded = () => OnAdLoaded?.Invoke(this, EventArgs.Empty);
			f_ad.onFailed = m => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = m });
			f_ad.onWatched = () =>
			{
				// The reward here is always one coin; in the real SDK its type and amount come
				// from the ad unit's settings in AdMob.
				Ad.Log("rewarded video watched to the end: reward 1 coin");
				OnAdRewarded?.Invoke(this, new Reward { Type = "coin", Amount = 1 });
			};
			f_ad.onClosed = () => OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void LoadAd(AdRequest request, string adUnitId) { f_ad.Load(adUnitId); }
		public bool IsLoaded() { return f_ad.IsLoaded; }
		public void Show() { f_ad.Show(); }
	}

	// One ad's life, stepped at the start of each frame: requested -> loaded -> showing -> closed.
	internal sealed class Ad
	{
		/// <summary>
		/// An ad loads on the third frame after its request and closes by itself on the tenth frame
		/// after it is shown, with no network and no user action; the real SDK waits on the network
		/// to load and on the user to close the ad.
		/// </summary>
		const int LOAD_FRAMES = 3, SHOW_FRAMES = 10;
		static readonly List<Ad> s_running = new List<Ad>();

		readonly string f_kind;
		int f_wait;
		bool f_loading, f_showing;
		public bool IsLoaded { get; private set; }
		public Action onLoaded, onWatched, onClosed;
		public Action<string> onFailed;

		public Ad(string kind) { f_kind = kind; }

		public void Load(string unitId)
		{
			if (f_showing) { Log(f_kind + " is showing: request ignored"); return; }
			if (string.IsNullOrEmpty(unitId)) { Log(f_kind + " failed to load: no ad unit id"); onFailed?.Invoke("no ad unit id"); return; }
			Log(f_kind + " requested (" + unitId + ")");
			IsLoaded = false;
			f_loading = true;
			Run(LOAD_FRAMES);
		}

		public void Show()
		{
			if (!IsLoaded) { Log(f_kind + " not ready"); return; }
			Log(f_kind + " shown");
			IsLoaded = false;
			f_showing = true;
			Run(SHOW_FRAMES);
		}

		public void Destroy()
		{
			f_loading = f_showing = IsLoaded = false;
			s_running.Remove(this);
		}

		void Run(int frames)
		{
			f_wait = frames;
			if (!s_running.Contains(this)) s_running.Add(this);
			EngineHost.FrameStarting -= Step;	// (re)hook: the host may have been reset
			EngineHost.FrameStarting += Step;
		}

		static void Step()
		{
			foreach (Ad ad in s_running.ToArray())
			{
				if (--ad.f_wait > 0) continue;
				s_running.Remove(ad);
				if (ad.f_loading) { ad.f_loading = false; ad.IsLoaded = true; Log(ad.f_kind + " loaded"); ad.onLoaded?.Invoke(); }
				else if (ad.f_showing) { ad.f_showing = false; ad.onWatched?.Invoke(); Log(ad.f_kind + " closed"); ad.onClosed?.Invoke(); }
			}
		}

		internal static void Log(string message) { Debug.Log("[ad] " + message); }
	}
}
