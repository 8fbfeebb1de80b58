/*
 * Holds the game's shared constants, the references to scenes, share helpers and sprites, and the
 * values that change during a session, all in one static class. It also has helpers that drive the
 * shared popups, the enlarged card view in the collection, and daily local notifications. The
 * sprite fields start null and must be assigned before the helpers that use them run; only the
 * coin and Ok popup helpers check for null. A card picture is shown in two steps: ShowCard
 * requests its texture and hides the image, and UpdateCard, called repeatedly, shows the image
 * once the resource loader is idle. f_loadCardId and f_isLoading carry that state between
 * ShowCard, UpdateCard and HideCard.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using UnityEngine.iOS;

namespace Evlelia
{
  public static class GlobalData
  {
    //-------------------------------------------------------------------
    // 定数
    //-------------------------------------------------------------------
    //ボリューム
    public const float BGM_MASTER_VOLUME = 0.5f;
    //カード状態
    public const byte CARD_STATE_NONE = 0;
    /// <summary>
    /// These byte values also back the CardState enum below, so changing one changes the matching
    /// enum member.
    /// </summary>
    public const byte CARD_STATE_NEW = 1;
    public const byte CARD_STATE_HAVE = 2;
    //ツイッター宣伝文生成用のテキスト
    public const string SNS_TWITTER_TEXT = "#扭扭童年收集册#";
    public const string SNS_TWITTER_URL = "https://share.example/app";
    //Facebook投稿文生成用のテキスト
    public const string SNS_FACEBOOK_IOS_URL = "https://itunes.apple.com/cn/app/id0000000000?mt=8";	//iOS
    public const string SNS_FACEBOOK_ANDROID_URL = "https://play.google.com/store/apps/details?id=com.example.collectionbook";	//Android
    //ツイッター宣伝文の種類
    public const int SNS_TWITTER_TYPE_NORMAL = 0;
    public const int SNS_TWITTER_TYPE_COLLECTION = 1;
    public const int SNS_TWITTER_TYPE_GACHA = 2;
    //ローカルプッシュ通知の文言(メッセージシートのラベル)
    public const string PUSH_MESSAGE_LABEL = "push";
    //ログインボーナスコインの日数
    public const int LOGIN_BONUS_COUNT = 7;
    public const int LOGIN_BONUS_DAY1 = 0;
    public const int LOGIN_BONUS_DAY2 = 1;
    public const int LOGIN_BONUS_DAY3 = 2;
    public const int LOGIN_BONUS_DAY4 = 3;
    public const int LOGIN_BONUS_DAY5 = 4;
    public const int LOGIN_BONUS_DAY6 = 5;
    public const int LOGIN_BONUS_DAY7 = 6;
    //ポップアップの種類
    public const int POPUP_ANM_BONUS_GET = 0;
    public const int POPUP_ANM_NOT_ENOUGH = 1;
    public const int POPUP_ANM_GET_COIN = 2;
    public const int POPUP_ANM_GET_FREE_COIN = 3;
    public const int POPUP_ANM_GET_BOOT_COIN = 4;
    public const int POPUP_ANM_GET_REVIEW_COIN = 5;
    /// <summary>
    /// This is the upper bound for ShowOkPopup's anm check, so any new popup kind needs this count
    /// raised; otherwise its index (6 or more) is silently ignored.
    /// </summary>
    public const int POPUP_ANM_NUM = 6;	//個数
    //Okポップの種類(ボーナス)
    public static class PopupOk {
      /// <summary>
      /// These aliases reuse POPUP_ANM_* indices, so each bonus kind becomes the integer State that
      /// ShowOkPopup passes to the popup text animator.
      /// </summary>
      public const int BonusFirstBoot = POPUP_ANM_GET_BOOT_COIN;
      public const int BonusRecover = POPUP_ANM_GET_FREE_COIN;
      public const int BonusLogin = POPUP_ANM_BONUS_GET;
    }
    public enum OKPopupType { GachaNotEnoughNeta = POPUP_ANM_NOT_ENOUGH }
    //カード状態(ガチャ)
    public enum CardState { NONE = CARD_STATE_NONE, UNREAD = CARD_STATE_NEW, READ = CARD_STATE_HAVE }

    //バックキー
    public const Task.BackKeyGroup BACKKEY_TITLE = Task.BackKeyGroup.NORMAL;
    /// <summary>
    /// Every screen currently maps to the same NORMAL back-key group.
    /// </summary>
    public const Task.BackKeyGroup BACKKEY_MAINMENU = Task.BackKeyGroup.NORMAL;
    public const Task.BackKeyGroup BACKKEY_GACHA = Task.BackKeyGroup.NORMAL;
    public const Task.BackKeyGroup BACKKEY_MINIGAME = Task.BackKeyGroup.NORMAL;
    public const Task.BackKeyGroup BACKKEY_COLLECTION = Task.BackKeyGroup.NORMAL;

    //-------------------------------------------------------------------
    // 固定変数
    //-------------------------------------------------------------------
    //図鑑の総数
    public static readonly int COLLECTION_MAX = 90;
    //ページ内のカード数
    public static readonly int CARD_NUM_IN_PAGE = 9;
    //セーブ系
    public const string SAVE_DATA_FILE_NAME = "i3ew2dkxinq95xzo.bin";	//セーブデータファイル名

    //リワード動画に必要な変数
    public static readonly int REWARD_VIDEO_RELOAD_TIME = 20;		//動画再ロードに必要な時間

    //未定義のカードID
    private const int UNDEF_CARD_ID = -1;

    //-------------------------------------------------------------------
    // 外部参照
    //-------------------------------------------------------------------
    //各シーン
    public static Transition TaskTransition = null;
    public static AdMobManager TaskAdMobManager = null;
    public static CI TaskCI = null;
    public static Title TaskTitle = null;
    public static MainMenu TaskMainMenu = null;
    public static Gacha TaskGacha = null;
    public static MiniGame TaskMiniGame = null;
    public static Collection TaskCollection = null;

    //TWITTERシェア用のクラス
    public static ShareTwitter ShareTwitter = null;
    //FACEBOOKシェア用のクラス
    public static ShareFacebook ShareFacebook = null;
    //LINEシェア用のクラス
    public static ShareLine ShareLine = null;
    //WeiboShare共通
    public static ShareWeibo ShareWeibo = null;	//WeiboShare用のクラス
    //WeixinShare共通
    public static ShareWechat ShareWechat = null;//Wechatシェア用のクラス
    //TWITTERシェアの種類
    public static int ShareTwitterType = SNS_TWITTER_TYPE_NORMAL;

    //汎用スプライト
    public static MenuSprite CoinSprite = null;	//コイン

    public static MenuSprite PopupYNSprite = null;	//はい/いいえ
    public static MenuSprite PopupOkSprite = null;	//Ｏｋ
    public static MenuSprite CoinGet = null;		//\200GETのポップ
    public static MenuSprite Card = null;			//カード(コレクションの拡大画面用)

    //ELC用の変数
    public static int BoxTotalNum = 0;	//総数
    public static ArrayList BoxArrayList = new ArrayList();	//ページ情報

    //-------------------------------------------------------------------
    // 可変変数
    //-------------------------------------------------------------------
    //メインメニュー選択ボタンステータス
    public static int SelectMainMenu = 1;

    //コインが不足したら一回表示するレビューポップアップのフラグ
    public static bool DisplayReview = false;

    //回復に必要なコイン数
    public static int RecoverCoin = 0;
    //ログインボーナスコイン数
    public static int LoginBonusCoin = 0;

    //チュートリアル開始フラグ(false=開始前、ture=チュートリアル中）
    public static bool TutorialFlag = false;

    //リワード動画カウント数(ログインボーナス動画のように何度も動画を再生する機構があるので、ここで管理する)
    public static int RewardVideoCount = 0;
    //リワード動画一回目の遅延時間用
    public static int RewardVideoFirstWaitTime = 0;
    //リワード動画エラー時の時刻
    public static long RewardVideoErrorDate = 0;
    //リワード動画の準備フラグ
    public static bool RewardVideoPreparation = false;

    //図鑑のページ総数
    public static int PageNumMax = COLLECTION_MAX / CARD_NUM_IN_PAGE;
    //そのとき表示されているカードの番号
    public static int SelectCardId = 0;

    //ロード中のカードID(-1はロードなし)
    private static int f_loadCardId = UNDEF_CARD_ID;
    /// <summary>
    /// True from ShowCard until UpdateCard has shown the picture; HideCard clears it so a pending
    /// load is never shown after the card closes.
    /// </summary>
    private static bool f_isLoading = false;

    //カードデータリスト
    public static List<CardData> CardDataList = new List<CardData>();

    //リソース文字列管理ファイル
    public static Dictionary<string, string> MessageDict = new Dictionary<string, string>();

    //図鑑のカード表示
    public static void				ShowCard()
    {	
      // SelectCardId must be a valid index into CardDataList and Card must be assigned, because
      // neither is checked here; Reality drives the grade icon's integer State.
      Card.Show();
      Card.SetText(CardDataList[SelectCardId].Id, "text_number", "window_title");
      Card.SetText(CardDataList[SelectCardId].Title, "text_title", "window_title");
      Card.SetText(CardDataList[SelectCardId].Description, "text_contents", "window_text");
      Card.SetAnimationConditionsOfInteger("State", CardDataList[SelectCardId].Reality, "icon_grade", "collection_window");

      //新しいカードがロードされるなら古いカードをアンロードする
      if(f_loadCardId != SelectCardId) {
        _unloadCard();
      }

      //先にカードの絵をロードしておく
      ResourceLoader.GetInstance().LoadRsTexture("Texture/Pictures/" + CardDataList[SelectCardId].PrefabName);
      // The picture element stays hidden until UpdateCard sees that the loader has finished.
      Card.Hide("image_001", "colection_contents");
      // The recorded index tells UpdateCard which texture to apply and tells _unloadCard which one
      // to release.
      f_loadCardId = SelectCardId;
      f_isLoading = true;
    }

    public static void				HideCard()
    {	
      Card.Hide();
      // The texture is released before the pending flag is cleared, so a later UpdateCard call
      // returns early and never touches the released index.
      _unloadCard();
      f_isLoading = false;
    }

    //ロードしているカードがあるならアンロードする
    private static void				_unloadCard()
    {
      //添字が範囲外なら何もせず帰る
      if(f_loadCardId < 0 && CardDataList.Count <= f_loadCardId) {
        return;
      }
      //ロード対象のカードが無いなら何もしない
      if(f_loadCardId == UNDEF_CARD_ID) {
        return;
      }

      //カードの絵をアンロードする
      ResourceLoader.GetInstance().UnloadRsTexture("Texture/Pictures/" + CardDataList[f_loadCardId].PrefabName);
      // Resetting to -1 after the release keeps a second call from unloading the same path again.
      f_loadCardId = UNDEF_CARD_ID;
    }

    //カードのテクスチャを更新する
    public static void UpdateCard() {
      // Nothing happens unless ShowCard left a load pending; calling this repeatedly is what
      // eventually shows the picture.
      if(!f_isLoading) {
        return;
      }

      // This waits while the loader reports any load in progress, not just this card's texture.
      if(ResourceLoader.GetInstance().IsLoading()) {
        return;
      }

      //カードの絵を表示する
      Card.Show("image_001", "colection_contents");
      // It uses f_loadCardId rather than SelectCardId, so it applies the texture that was actually
      // requested.
      Card.SetTexture("Texture/Pictures/" + CardDataList[f_loadCardId].PrefabName, "image_001");
      f_isLoading = false;
    }

    //\200GETのポップの表示
    public static void ShowCoinGetPop(int num, Sound sound, bool isDuplication=false)
    {	
      // The popup is optional; nothing happens while CoinGet is unassigned.
      if(null == CoinGet) {
        return;
      }
      CoinGet.Show();
      CoinGet.SetAnimationConditionsOfBool("Active", true);
      CoinGet.SetNumberValue(num, MenuSprite.AlignmentType.Right, false, "number_00_0");
      //プラスのコイン数の文字数を計算する
      int length = 1;
      int cnt = num;
      // This counts decimal digits: for 250, cnt goes 250→25→2 and length ends at 3. Zero or a
      // negative num stays at length 1.
      while(cnt >= 10) {
        cnt /= 10;
        length++;
      }
      //プラスの位置を調整
      CoinGet.Show((length+1).ToString(), "number_00_0");
      CoinGet.SetSprite("number_0_plus", (length+1).ToString(), "number_00_0");

      CoinGet.GetGameObject("image_coin_get").SetActive(true);
      // isDuplication selects the coin image's Active animator state, and the alpha is reset to 0
      // on every call.
      CoinGet.SetAnimationConditionsOfBool("Active", (isDuplication?true:false), "image_coin_get");
      CoinGet.SetAlpha(0, "image_coin_get");
      // A null sound simply skips the coin sound effect.
      if(null != sound) {
        sound.effect.PlayOneShot("Sounds/se_money", 0, 1.0f, 1.0f, 0.0f);
      }
    }
    //\200GETのポップの非表示
    public static void				HideCoinGetPop()
    {	
      if(null == CoinGet) {
        return;
      }
      // This only clears the Active animator flag; unlike HideOkPopup, it never calls Hide on the
      // sprite.
      CoinGet.SetAnimationConditionsOfBool("Active", false);
    }
    //はい/いいえポップの表示
    public static void ShowYesNoPopup()
    {	
      // There is no null check here, so PopupYNSprite must be assigned. Each call replays the four
      // tweens and resets the buttons to Normal.
      PopupYNSprite.Show();
      PopupYNSprite.PlayTweenAnimation("popup0_bg");
      PopupYNSprite.PlayTweenAnimation("popup0_window");
      PopupYNSprite.PlayTweenAnimation("popup0_text");
      PopupYNSprite.PlayTweenAnimation("popup0_button");
      PopupYNSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
    }
    //Okポップの表示
    public static void				ShowOkPopup(int anm, int num=0){
      if(null == PopupOkSprite){
        return;
      }
      // Any anm outside 0–5 is ignored, so the popup is never shown with an animator State that
      // has no meaning.
      if(0 > anm || POPUP_ANM_NUM <= anm){
        return;
      }
      PopupOkSprite.Show();
      PopupOkSprite.PlayTweenAnimation("popup1_bg");
      PopupOkSprite.PlayTweenAnimation("popup1_window");
      PopupOkSprite.PlayTweenAnimation("popup1_text");
      PopupOkSprite.PlayTweenAnimation("popup1_button");
      PopupOkSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
      // The State integer chooses which text the popup shows.
      PopupOkSprite.SetAnimationConditionsOfInteger("State", anm, "popup1_text");
      //number生成
      if(0 <= num){
        PopupOkSprite.SetNumberValue(num, MenuSprite.AlignmentType.Center, false, "number_00_1");
        //文字数を計算する
        int length = 1;
        int cnt = num;
        while(10 <= cnt){
          cnt /= 10;
          length++;
        }
      }
    }
    //Okポップの非表示
    public static void				HideOkPopup()
    {	
      if(null == PopupOkSprite){
        return;
      }
      // Unlike the coin popup, this really hides the sprite.
      PopupOkSprite.Hide();
    }

    //次に解放されるのが最後の一枚かどうかを取得する
    public static bool IsThisLastCard() {
      bool ret = false;
      //IDが0始まりか不安なのでIDではなく添字で取得する
      int nextCardBoxCurrentIndex = GameData.GetInstance().CardBoxCurrentIndex;
      // This is true only when CardBoxCurrentIndex equals CardBoxArray.Length. With 90 entries,
      // index 90 returns true and 89 returns false.
      ret = (nextCardBoxCurrentIndex == GameData.GetInstance().CardBoxArray.Length);
      return ret;
    }

    //ローカルプッシュ通知予約
    static public void AddNotification(int hour, int minutes, int second, bool completeCheck=true){
      //プッシュ通知オフ、または図鑑コンプリート後は予約しない
      if(!GameData.GetInstance().PushAlertOn || (completeCheck && GameData.GetInstance().CardCompleted)){
        // Nothing is scheduled while push alerts are off, or after completion unless completeCheck
        // is false.
        return;
      }
      //端末の時刻で次に来る時刻に、毎日通知する
      DateTime now = DateTime.Now;
      // The target time is built on today's date. For hour 20 at 21:30, today's 20:00 is not after
      // now, so it moves to tomorrow at 20:00. An hour above 23 rolls into later days through
      // AddHours.
      DateTime fireDate = now.Date.AddHours(hour).AddMinutes(minutes).AddSeconds(second);
      if(fireDate <= now){
        fireDate = fireDate.AddDays(1);
      }
      LocalNotification notification = new LocalNotification();
      notification.fireDate = fireDate;
      // MessageDict must already hold the "push" entry; otherwise the indexer throws
      // KeyNotFoundException.
      notification.alertBody = MessageDict[PUSH_MESSAGE_LABEL];
      // The notification repeats every day through Unity's iOS NotificationServices, starting at
      // fireDate.
      notification.repeatInterval = CalendarUnit.Day;
      NotificationServices.ScheduleLocalNotification(notification);
    }
    //ローカルプッシュ通知予約まとめ
    static public void AddNotification(bool completeCheck=true){
      // Each call adds four daily schedules at the configured hours; CancelNotification removes
      // all local notifications the app has scheduled.
      AddNotification(SystemData.PushTime00, 0, 0, completeCheck);
      AddNotification(SystemData.PushTime01, 0, 0, completeCheck);
      AddNotification(SystemData.PushTime02, 0, 0, completeCheck);
      AddNotification(SystemData.PushTime03, 0, 0, completeCheck);
    }
    //ローカルプッシュ通知予約解除
    static public void CancelNotification()
    {
      NotificationServices.CancelAllLocalNotifications();
    }
  };
}
