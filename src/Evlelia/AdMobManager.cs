/*
 * Wraps the AdMob SDK's banner, interstitial and rewarded-video ads and reports their results to
 * the game through callbacks stored per AdType. SDK handlers only post closures, and OnUpdate runs
 * them, which is where game callbacks fire and where f_interstitial may be cleared. OnDestroy
 * detaches the rewarded-video handlers and destroys any banner and interstitial views.
 * Interstitials are rate-limited by a call counter, and a closed one queues a silent reload of the
 * next.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace Evlelia
{
  // AdMob広告の管理タスク(バナー、インタースティシャル、リワード動画)
  // SDKのイベントはキューに積み、OnUpdate(メインスレッド)でゲームのコールバックを呼ぶ
  public class AdMobManager : Task
  {
    /// <summary>
    /// Each value's int is the index into the four two-slot callback arrays, so adding a type means
    /// growing them.
    /// </summary>
    public enum AdType { Interstitial, RewardBasedVideo }

    //広告ユニットID
    private const string BANNER_UNIT_ID = "ca-app-pub-0000000000000000/0000000001";
    private const string INTERSTITIAL_UNIT_ID = "ca-app-pub-0000000000000000/0000000002";
    private const string REWARD_VIDEO_UNIT_ID = "ca-app-pub-0000000000000000/0000000003";

    private BannerView f_banner = null;
    private InterstitialAd f_interstitial = null;
    private RewardBasedVideoAd f_rewardBasedVideo = null;

    //インタースティシャルはf_interstitialBorder回に一回表示する
    private int f_interstitialBorder = 1;
    /// <summary>
    /// Counts ShowInterstitial calls since the last display or the last SetupInterstitialBorder.
    /// </summary>
    private int f_interstitialCount = 0;

    //ゲームのコールバック(AdTypeごと)
    private readonly Action[] f_onLoaded = new Action[2];
    private readonly Action[] f_onRewarded = new Action[2];
    private readonly Action[] f_onClosed = new Action[2];
    private readonly Action<string>[] f_onFailedToLoad = new Action<string>[2];

    //SDKから届いたイベント
    private readonly Queue<Action> f_events = new Queue<Action>();

    public override void OnAwake()
    {
      SetName("AdMobManager");
      // The rewarded-video object is the SDK's shared instance, so handlers are attached once here
      // and must be detached again in OnDestroy.
      f_rewardBasedVideo = RewardBasedVideoAd.Instance;
      f_rewardBasedVideo.OnAdLoaded += _OnRewardBasedVideoLoaded;
      f_rewardBasedVideo.OnAdFailedToLoad += _OnRewardBasedVideoFailedToLoad;
      f_rewardBasedVideo.OnAdRewarded += _OnRewardBasedVideoRewarded;
      f_rewardBasedVideo.OnAdClosed += _OnRewardBasedVideoClosed;
    }

    public override void OnUpdate()
    {
      // Dequeues one event per pass and runs it outside the lock, so a callback that posts events
      // or requests ads doesn't wait on it; events posted while draining run in the same update.
      while(true) {
        Action e;
        lock(f_events) {
          if(f_events.Count == 0) {
            break;
          }
          e = f_events.Dequeue();
        }
        e();
      }
    }

    public override void OnDestroy()
    {
      f_rewardBasedVideo.OnAdLoaded -= _OnRewardBasedVideoLoaded;
      f_rewardBasedVideo.OnAdFailedToLoad -= _OnRewardBasedVideoFailedToLoad;
      f_rewardBasedVideo.OnAdRewarded -= _OnRewardBasedVideoRewarded;
      f_rewardBasedVideo.OnAdClosed -= _OnRewardBasedVideoClosed;
      if(null != f_banner) {
        f_banner.Destroy();
      }
      if(null != f_interstitial) {
        f_interstitial.Destroy();
      }
    }

    //---------- バナー
    public void RequestBanner()
    {
      // A fresh request drops the old banner view instead of loading into it.
      if(null != f_banner) {
        f_banner.Destroy();
      }
      f_banner = new BannerView(BANNER_UNIT_ID, AdSize.SmartBanner, AdPosition.Bottom);
      f_banner.LoadAd(new AdRequest());
    }

    public void ShowBanner()
    {
      if(null == f_banner) {
        RequestBanner();
      }
      f_banner.Show();
    }

    public void HideBanner()
    {
      if(null != f_banner) {
        f_banner.Hide();
      }
    }

    public void RefreshBanner()
    {
      if(null == f_banner) {
        RequestBanner();
      }
      else {
        // An existing view just loads a new ad; no view is created.
        f_banner.LoadAd(new AdRequest());
      }
    }

    //---------- インタースティシャル
    //notify: ロード完了をゲームに知らせるか(閉じた後の次の広告の準備では知らせない)
    public void RequestInterstitial(bool notify = true)
    {
      if(null != f_interstitial) {
        f_interstitial.Destroy();
      }
      InterstitialAd ad = new InterstitialAd(INTERSTITIAL_UNIT_ID);
      // notify is captured per ad, so the silent reload after a close never fires f_onLoaded,
      // while its load failures are still reported.
      ad.OnAdLoaded += (sender, args) => _Post(() => { if(notify) { _Call(f_onLoaded, AdType.Interstitial); } });
      ad.OnAdFailedToLoad += (sender, args) => _Post(() => {
        _CallFailedToLoad(AdType.Interstitial, args.Message);
        // A late failure from an older ad must not clear a newer one that has replaced it.
        if(f_interstitial == ad) {
          f_interstitial = null;	//次の表示でリクエストし直す
        }
      });
      ad.OnAdClosed += (sender, args) => _Post(() => {
        _Call(f_onClosed, AdType.Interstitial);
        RequestInterstitial(false);	//次の広告を準備する
      });
      f_interstitial = ad;
      ad.LoadAd(new AdRequest());
    }

    public void SetupInterstitialBorder(int border)
    {
      // Zero or negative borders become 1, so every call tries to show; the count restarts.
      f_interstitialBorder = Math.Max(1, border);
      f_interstitialCount = 0;
    }

    public void ShowInterstitial()
    {
      // With border 3, calls 1 and 2 only log; call 3 shows if loaded and resets the count to 0;
      // if not loaded, the count stays at 3, so call 4 tries again.
      if(++f_interstitialCount < f_interstitialBorder) {
        DebugPrint("interstitial: " + f_interstitialCount + "/" + f_interstitialBorder);
        return;
      }
      if(null == f_interstitial || !f_interstitial.IsLoaded()) {
        DebugPrint("interstitial is not loaded.");
        // An ad that exists but hasn't loaded yet is left to finish; only a missing one, such as
        // one cleared after a failed load, is requested again.
        if(null == f_interstitial) {
          RequestInterstitial();
        }
        return;
      }
      f_interstitialCount = 0;
      f_interstitial.Show();
    }

    //---------- リワード動画
    public void RequestRewardBasedVideo()
    {
      f_rewardBasedVideo.LoadAd(new AdRequest(), REWARD_VIDEO_UNIT_ID);
    }

    public bool IsLoadedRewardBasedVideo()
    {
      return f_rewardBasedVideo.IsLoaded();
    }

    public void ShowRewardBasedVideo()
    {
      // Does nothing when no video is loaded, and the game is not told.
      if(f_rewardBasedVideo.IsLoaded()) {
        f_rewardBasedVideo.Show();
      }
    }

    private void _OnRewardBasedVideoLoaded(object sender, EventArgs args)
    {
      _Post(() => _Call(f_onLoaded, AdType.RewardBasedVideo));
    }

    private void _OnRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
      _Post(() => _CallFailedToLoad(AdType.RewardBasedVideo, args.Message));
    }

    private void _OnRewardBasedVideoRewarded(object sender, Reward reward)
    {
      _Post(() => {
        // The reward amount and type are only logged; the game callback gets no arguments.
        DebugPrint("rewarded: " + reward.Amount + " " + reward.Type);
        _Call(f_onRewarded, AdType.RewardBasedVideo);
      });
    }

    private void _OnRewardBasedVideoClosed(object sender, EventArgs args)
    {
      _Post(() => _Call(f_onClosed, AdType.RewardBasedVideo));
    }

    //---------- コールバック
    public void SetCallBackLoaded(AdType type, Action callback) { f_onLoaded[(int)type] = callback; }
    public void SetCallBackRewarded(AdType type, Action callback) { f_onRewarded[(int)type] = callback; }
    public void SetCallBackClosed(AdType type, Action callback) { f_onClosed[(int)type] = callback; }
    public void SetCallBackFailedToLoad(AdType type, Action<string> callback) { f_onFailedToLoad[(int)type] = callback; }

    /// <summary>
    /// Clears all four callbacks for the type; each setter replaces the single stored callback
    /// rather than adding one.
    /// </summary>
    public void ClearCallBack(AdType type)
    {
      f_onLoaded[(int)type] = null;
      f_onRewarded[(int)type] = null;
      f_onClosed[(int)type] = null;
      f_onFailedToLoad[(int)type] = null;
    }

    //SDKのスレッドから呼ばれても良いように、キューに積んでOnUpdateで実行する
    private void _Post(Action e)
    {
      // The lock keeps SDK callbacks, on whatever thread they arrive, and OnUpdate from using the
      // queue together.
      lock(f_events) {
        f_events.Enqueue(e);
      }
    }

    private void _Call(Action[] callbacks, AdType type)
    {
      // Callbacks are read when the event runs in OnUpdate, not when the SDK raised it.
      Action callback = callbacks[(int)type];
      if(null != callback) {
        callback();
      }
    }

    private void _CallFailedToLoad(AdType type, string message)
    {
      DebugWarning(type + " failed to load: " + message);
      Action<string> callback = f_onFailedToLoad[(int)type];
      if(null != callback) {
        callback(message);
      }
    }
  }
}
