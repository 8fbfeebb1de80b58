/*
 * Shows ads through an AdMobManager child task that OnStart creates. OnGUI draws two buttons: one
 * refreshes the banner and the other requests an interstitial. OnUpdate polls for a loaded reward
 * video while its flag is set. The interstitial flag blocks a second request until the load
 * callback shows the ad or the failure callback clears the flag, so clicks made while an ad is
 * loading do nothing.
 */
using UnityEngine;
using Evlelia;
using AdType = Evlelia.AdMobManager.AdType;

/// <summary>
/// Scene上にアタッチしたGameObjectが破棄されても継続して動くように　Taskを使用
/// </summary>
public class AdSample : Evlelia.Task
{
    /// AdMob制御用のtask
    private AdMobManager AdMob;
    /// 広告動画の読み込みが終了しているかのフラグ
    private bool f_isLoadingAdVideo;
    /// Intersititialの読み込みが終了しているかのフラグ
    private bool f_isLoadingIntersititial;
    /// Bannerの読み込みが終了しているかのフラグ
    private bool f_isShowBanner;

    public AdSample()
    {

    }
    
    public override void OnAwake()
    {
        //　このTaskに名前を設定
        SetName("AdSample");
    }

    public override void OnStart()
    {
        /// 初期化
        f_isLoadingAdVideo = false;
        f_isLoadingIntersititial = false;
        f_isShowBanner = false;
        
        // The manager is created here and not in the constructor, so the AdMob calls in OnUpdate
        // and OnGUI assume OnStart has already run.
        AdMob = AddTask(typeof(AdMobManager)) as AdMobManager;
    }

    public override void OnUpdate()
    {
        //　動画の読み込みが終わったら表示したい場合
        if (f_isLoadingAdVideo)
        {
            DebugPrint("loading ad video ...");
            if (AdMob.IsLoadedRewardBasedVideo())
            {
                //広告動画を再生
                AdMob.ShowRewardBasedVideo();
                // Clearing the flag stops the same video from being shown again by the next
                // frame's poll.
                f_isLoadingAdVideo = false;
            }
        }
    }

    Rect CreateScaleRect(float left, float top, float w, float h)
    {
        //Multiple the scale to place the rect for any device.
        float scale = Evlelia.Display.GetInstance().GetScreenScale() * 3f;
        // Every coordinate and size is multiplied by one factor. For example, a screen scale of
        // 0.5 gives a factor of 1.5, so (10, 50, 100, 30) becomes (15, 75, 150, 45).
        return new Rect(scale * left, scale * top, scale * w, scale * h);
    }
    
    /// <summary>
    /// クリックされたかをチェックしてXX広告を出す。
    /// </summary>
    void OnGUI()
    {
        //Bannerの表示設定--------
        if (GUI.Button(CreateScaleRect(10, 50, 100, 30), "Banner"))
        {
            //バナーの更新
            AdMob.RefreshBanner();
        }
        //Bannerの表示設定--------
        //Intersititialの表示設定-------
        if (GUI.Button(CreateScaleRect(10, 90, 100, 30), "Intersititial"))
        {
            if (!f_isLoadingIntersititial)
            {
                /// InterstitialのRequest
                AdMob.RequestInterstitial();

                /// Interstitialを表示する 引数は CallBackLoadedで行う.
                AdMob.SetCallBackLoaded(AdType.Interstitial, () =>
                {
                    /// Loadが終わったらInterstitialを再生
                    /// 動画の読み込みが終わったら再生する方法と、Load中は別に操作して、読み込みが終わったら
                    /// 広告を再生する方法2つあります。
                    
                    AdMob.ShowInterstitial();
                    f_isLoadingIntersititial = false;
                });
                /// 読み込みに失敗したら、もう一度Requestできるようにする
                AdMob.SetCallBackFailedToLoad(AdType.Interstitial, (error) =>
                {
                    f_isLoadingIntersititial = false;
                });

                // The flag is set only after both callbacks are registered, and either callback
                // sets it back to false when the load ends.
                f_isLoadingIntersititial = true;
            }
        }
        //Intersititialの表示設定-------
    }

}
