/*
 * Runs a seven-step consecutive login bonus kept in GameData. Setup resets the count and stamps
 * the current time. Check grants the next step's coin amount from SystemData once at least one
 * whole day has passed since the last stamp; the first step skips that wait. It then adds the
 * coins, advances the count, restamps the time, saves, and leaves the amount in
 * GlobalData.LoginBonusCoin.
 */
using UnityEngine;
using System;

namespace Evlelia
{
  public static class LoginBonusCoin
  {
    //セットアップ
    //初回起動から始まる
    public static void Setup(){
      SetDate();
      GameData.GetInstance().LoginBonusCount = 0;
      GlobalData.LoginBonusCoin = 0;
    }

    //連続ログインボーナス
    public static bool Check(){
      GlobalData.LoginBonusCoin = 0;
      //既に一週間一巡している場合はこの機能を抜ける
      if(GameData.GetInstance().LoginBonusCount == GlobalData.LOGIN_BONUS_COUNT){
        return false;
      }
      //初回以外、日付をチェックする
      if(GameData.GetInstance().LoginBonusCount != 0){
        long saveTime = GameData.GetInstance().LonginBonusDate;
        long currentTime = Date.GetTime();
        TimeSpan diff = Date.GetDiffDateTime(currentTime, saveTime);
        // The cast truncates, so 23 hours give 0 days and no bonus, while 25 hours give 1.
        int intervalDay = (int)diff.TotalDays;
        if(intervalDay <= 0){
          return false;
        }
      }
      //ログイン日数に応じた値をログインコイン数に代入する
      int loginBonusCoinPt = 0;
      switch(GameData.GetInstance().LoginBonusCount){
        case GlobalData.LOGIN_BONUS_DAY1:
          loginBonusCoinPt = SystemData.Logbo1Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY2:
          loginBonusCoinPt = SystemData.Logbo2Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY3:
          loginBonusCoinPt = SystemData.Logbo3Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY4:
          loginBonusCoinPt = SystemData.Logbo4Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY5:
          loginBonusCoinPt = SystemData.Logbo5Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY6:
          loginBonusCoinPt = SystemData.Logbo6Pt;
          break;
        case GlobalData.LOGIN_BONUS_DAY7:
          loginBonusCoinPt = SystemData.Logbo7Pt;
          break;
      }
      GlobalData.LoginBonusCoin = loginBonusCoinPt;
      GameData.GetInstance().CoinNum += loginBonusCoinPt;
      GameData.GetInstance().LoginBonusCount++;
      //日付を更新する
      if(GameData.GetInstance().LoginBonusCount != 0){
        SetDate();
      }
      GameData.GetInstance().Save();
      return true;
    }
    public static void SetDate(){
      GameData.GetInstance().LonginBonusDate = Date.GetTime();
    }
  }
}
