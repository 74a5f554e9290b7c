/*
 * Builds dictionaries of game, level, store, ad and rating data and sends each one as a named
 * Unity Analytics custom event. Every method that sends an event first checks a shared static
 * switch, which DisableAnalytics sets, and returns without sending while it is on. Level ids come
 * from a one-based level number formatted by GetLevelId, and attempt counts are grouped into
 * buckets by GetAttempId. SetLevelStats and SetDarkLevelStats also send rank, time-of-day and
 * weapon-total events and then reset the store counters. The ads, purchase and game store methods
 * reset their source counters after sending, so each count covers only the span since the last
 * send.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using System;

// Unity Analytics

[System.Serializable]
public class AnalyticsControl : MonoBehaviour {
    // disable Unity Analytics
    [System.NonSerialized]
    static bool disableAnalytics;

    // get level id
    static string GetLevelId(int levelNo) {
	    // Any number below 2, including 0 and negatives, gives "level01". Numbers 2 to 9 get a
	    // leading zero, so 7 gives "level07", and 10 and above are left unpadded, so 12 gives
	    // "level12". Callers pass levelIndex + 1, so index 0 maps to "level01".
	    return (levelNo < 2) ? "level01" : ((levelNo < 10) ? "level0" + levelNo : "level" + levelNo);
    }

    // get attemp id
    static string GetAttempId(int attemp) {
	// 0 maps to "gameover" and any negative value to "exit". Values 1 to 9 map to "attemp1"
	// through "attemp9", so 5 gives "attemp5", and everything from 10 up shares "attemp10", so 12
	// gives "attemp10".
	return (attemp == 0)? "gameover":
	       ((attemp <  0) ? "exit":
	       ((attemp == 1) ? "attemp1":
	       ((attemp == 2) ? "attemp2":
	       ((attemp == 3) ? "attemp3":
	       ((attemp == 4) ? "attemp4":
	       ((attemp <  6) ? "attemp5":
	       ((attemp <  7) ? "attemp6":
	       ((attemp <  8) ? "attemp7":
	       ((attemp <  9) ? "attemp8":
	       ((attemp < 10) ? "attemp9":
	       "attemp10"))))))))));
    }

    // get time
    static int GetTime(float time) {
        // Divides by 60 before the integer conversion, so a timer of 150 becomes
        // GameUtils.FloatToInt(2.5).
        return GameUtils.FloatToInt(time / 60f);
    }

    // disable analytics
    public static void DisableAnalytics(bool yes) {
        // The switch is static, so it governs every later call from any caller until it is set
        // again.
        disableAnalytics = yes;
    }

    // set game stats
    public static void SetGameStats(GameManager gameManager, int attemp, LevelState state) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        // The dictionary is built before this check, but gameManager is first read after it, so
        // the call returns here without reading gameManager while analytics is disabled.
        if (disableAnalytics)
            return;

        // init analytics
	    eventData.Add("version",gameManager.version);
	    // "internet" when AdsControl reports a connection, otherwise "offline".
	    eventData.Add("play",(AdsControl.IsConnected())? "internet":"offline");
	    // Application.genuine is false when Unity detects that the build was altered after it was
	    // made, and that case is reported as "cracked".
	    eventData.Add("build",(Application.genuine)? "source":"cracked");
	    // levelIndex is zero-based, so +1 is added before formatting.
	    eventData.Add("level",GetLevelId(gameManager.levelIndex + 1));
	    eventData.Add("player_level","lvl" + InventoryControl.GetPlayerLevel());
	    eventData.Add("dianomds",InventoryControl.GetBlueDiamond());
	    eventData.Add("money",InventoryControl.GetMoney());
	    // This reads gameManager.player.weapon, so the player and its weapon must already exist
	    // when the method is called.
	    eventData.Add("weapon",gameManager.player.weapon.GetWeaponName());

	    // send Unity Analytics
	    if(state == LevelState.Start) {
                Analytics.CustomEvent("GameStart", eventData);
	    } else {
	        eventData.Add("attemp",GetAttempId(attemp));
	        // A state that matches none of these branches adds "attemp" but sends no event.
	        if(state == LevelState.Complete) {
                    Analytics.CustomEvent("GameComplete", eventData);
	        } else if(state == LevelState.Exit) {
                    Analytics.CustomEvent("GameExit", eventData);
	        } else if(state == LevelState.GameOver) {
                    Analytics.CustomEvent("GameOver", eventData);
	        } else if(state == LevelState.GameEnd) {
                Analytics.CustomEvent("GameEnd", eventData);
	        } else if(state == LevelState.GameRestart) {
                    Analytics.CustomEvent("GameRestart", eventData);
	        } else if(state == LevelState.GameRevival) {
                    Analytics.CustomEvent("GameRevival", eventData);
	        }
        }
    }

    // set level stats
    public static void SetLevelStats(GameManager gameManager, int attemp) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
            return;

        // init Unity Analytics
	    eventData.Add("attemp",GetAttempId(attemp));
	    // The timer goes through GetTime, so the event gets the timer divided by 60 as a whole
	    // number.
	    eventData.Add("time",GetTime(gameManager.timer));
	    eventData.Add("dianomds",InventoryControl.GetBlueDiamond());
	    eventData.Add("money",InventoryControl.GetMoney());
	    eventData.Add("sicrets",ScoreControl.GetStashes());
	    eventData.Add("enemies",ScoreControl.GetEnemies());
	    eventData.Add("chests",ScoreControl.GetChests());
	    eventData.Add("weapon",gameManager.player.weapon.GetWeaponName());
	    eventData.Add("purchase",StoreControl.purchaseCount);
	    eventData.Add("adfinished",AdsControl.finishedCount);

	    // send Unity Analytics
        Analytics.CustomEvent("end" + GetLevelId(gameManager.levelIndex + 1), eventData);
	    // After the level-end event, which is named "end" plus the level id, so levelIndex 2 gives
	    // "endlevel03", three more events follow. Each of them makes its own disabled check.
	    SetRankStats();
	    SetTimeStats();
	    SetWeaponStats();
        // Resetting here makes purchase counts apply to one level at a time.
        StoreControl.ResetStats();
    }

    // set ads stats
    public static void SetAdsStats() {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

        // init Unity Analytics
	    eventData.Add("adshowed",AdsControl.showedCount);
	    eventData.Add("adfinished",AdsControl.finishedCount);
	    eventData.Add("adnotready",AdsControl.notReadyCount);
	    eventData.Add("adskipped",AdsControl.skippedCount);
	    eventData.Add("adfailed",AdsControl.failedCount);
	    // The value is inverted compared with "play" in SetGameStats: "false" means a connection
	    // was reported.
	    eventData.Add("offline",(AdsControl.IsConnected())? "false":"true");

	    // send Unity Analytics
	    Analytics.CustomEvent("VideoAds", eventData);

	    // reset ads control
	    AdsControl.ResetStats();
    }

    // set purchase stats
    public static void SetPurchaseStats(string name) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

        // init Unity Analytics
	    eventData.Add("version",GameManager.game.version);
	    // The level is read from the static GameManager.game, so that instance must be set before
	    // this is called.
	    eventData.Add("level",GetLevelId(GameManager.game.levelIndex + 1));
	    eventData.Add("item",name);

	    // send analytics
	    Analytics.CustomEvent("purchase", eventData);

	    // reset store
	    StoreControl.ResetStats();
    }

    /// <summary>
    /// The event name is "GameStore" followed by packName, so each pack is logged as a separate
    /// event.
    /// </summary>
    public static void SetGameStoreStats(string callName, string packName, int packNo) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

        // init Unity Analytics
	    eventData.Add("version",GameManager.game.version);
	    eventData.Add("level",GetLevelId(GameManager.game.levelIndex + 1));
	    eventData.Add("call",callName);
	    // "packno" is included only for positive pack numbers. A value of 0 or a negative number
	    // leaves it out.
	    if(packNo > 0)
	        eventData.Add("packno",packNo);

	    // send analytics
        Analytics.CustomEvent("GameStore" + packName, eventData);

	    // reset store
	    StoreControl.ResetStats();
    }

    /// <summary>
    /// The event name is "OldGoldRateIt" followed by rateId, and activate is sent as the text "yes"
    /// or "no".
    /// </summary>
    public static void SetRateItStats(GameManager gameManager, string rateId, bool activate) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

	    eventData.Add("level",GetLevelId(gameManager.levelIndex + 1));
	    eventData.Add("activate",(activate == false)? "no":"yes");
	    eventData.Add("version",gameManager.version);

        Analytics.CustomEvent("OldGoldRateIt" + rateId, eventData);
    }

    /// <summary>
    /// Uses the same fields as SetRateItStats, but the event name is fixed.
    /// </summary>
    public static void SetFacebookItStats(GameManager gameManager, bool activate) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

	    eventData.Add("level",GetLevelId(gameManager.levelIndex + 1));
	    eventData.Add("activate",(activate == false)? "no":"yes");
	    eventData.Add("version",gameManager.version);

        // send Unity Analytics
        Analytics.CustomEvent("OldGoldFacebookIt", eventData);
    }

    /// <summary>
    /// Uses the same fields as SetFacebookItStats, under its own fixed event name.
    /// </summary>
    public static void SetVKItStats(GameManager gameManager, bool activate) {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

	    eventData.Add("level",GetLevelId(gameManager.levelIndex + 1));
	    eventData.Add("activate",(activate == false)? "no":"yes");
	    eventData.Add("version",gameManager.version);

        // send Unity Analytics
        Analytics.CustomEvent("OldGoldVKIt", eventData);
    }

    /// <summary>
    /// Sends only the version and the current level from the static GameManager.game.
    /// </summary>
    public static void SetInvalidReceiptStats() {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;
	    eventData.Add("version",GameManager.game.version);
	    eventData.Add("level",GetLevelId(GameManager.game.levelIndex + 1));

        // send Unity Analytics
        Analytics.CustomEvent("InvalidReceipt", eventData);
    }

    /// <summary>
    /// Sends the same two fields as SetInvalidReceiptStats, under a different event name.
    /// </summary>
    public static void SetHackedBuyStats() {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

	    eventData.Add("version",GameManager.game.version);
	    eventData.Add("level",GetLevelId(GameManager.game.levelIndex + 1));

        // send Unity Analytics
        Analytics.CustomEvent("HackedBuy", eventData);
    }

    // set rank stats
    public static void SetRankStats() {
	    // Integer division groups every 15 level indices into one dungeon: indices 0 to 14 give 0
	    // and 15 to 29 give 1, which sends "Rank1". This runs before the disabled check, so
	    // GameManager.game is read even when analytics is off.
	    int dungeon = GameManager.game.levelIndex / 15;
	    Dictionary<string,object> eventData = new Dictionary<string,object>();
        if (disableAnalytics)
	        return;

        // init Unity Analytics
	    eventData.Add("version",GameManager.game.version);
	    eventData.Add("level",GetLevelId(GameManager.game.levelIndex + 1));
        eventData.Add("tile", GameManager.GetDugeonTiles(dungeon));
	    // The dungeon's stars are fetched twice, once to derive the rank and once to report the
	    // raw count.
	    eventData.Add("rank",GameMechanics.GetPlayerRank(GameManager.game.GetDungeonStars(dungeon)));
	    eventData.Add("stars",GameManager.game.GetDungeonStars(dungeon));

	    // send analytics
        Analytics.CustomEvent("Rank" + dungeon, eventData);
    }

    // set time stats
    public static void SetTimeStats() {
	    // Puts the local clock hour into four-hour events. For example, hour 21 sends
	    // "PlayTime20-23" with hours "h21", and hour 9 sends "PlayTime08-12".
	    int hour;
	    Dictionary<string,object> eventData = new Dictionary<string,object>();

	    if (disableAnalytics)
	        return;

	    // set text time
	    hour = DateTime.Now.Hour;
	    eventData.Add("hours","h" + hour);
	    if(hour >= 20) {
            Analytics.CustomEvent("PlayTime20-23", eventData);
	    } else if(hour >= 16) {
            Analytics.CustomEvent("PlayTime16-20", eventData);
	    } else if(hour >= 12) {
            Analytics.CustomEvent("PlayTime12-16", eventData);
	    } else if(hour >= 8) {
            Analytics.CustomEvent("PlayTime08-12", eventData);
	    } else if(hour >= 4) {
            Analytics.CustomEvent("PlayTime04-08", eventData);
	    } else if(hour >= 0) {
            Analytics.CustomEvent("PlayTime00-04", eventData);
	    }
    }

    // set weapon stats
    public static void SetWeaponStats() {
	    Dictionary<string,object> eventData = new Dictionary<string,object>();

	    if (disableAnalytics)
	        return;

	    // init Unity Analytics
	    eventData.Add("totalDaggers",ScoreControl.GetTotalDaggers());
	    eventData.Add("totalBows",ScoreControl.GetTotalBows());
	    eventData.Add("totalSwords",ScoreControl.GetTotalSwords());
	    eventData.Add("totalMaces",ScoreControl.GetTotalMaces());
	    eventData.Add("totalStaffs",ScoreControl.GetTotalStaffs());
	    eventData.Add("totalSpears",ScoreControl.GetTotalSpears());

	    // send analytics
        Analytics.CustomEvent("TotalWeapons", eventData);
    }

    // set game service stats
    public static void SetGameServiceStats(GameManager gameManager, string StatName) {
	    // The caller supplies the event name, and the dictionary reports both the normal and the
	    // dark level progress.
	    Dictionary<string,object> eventData = new Dictionary<string,object>();

	    if (disableAnalytics)
	        return;

        // init Unity Analytics
	    eventData.Add("level",GetLevelId(gameManager.levelIndex + 1));
	    // darkLevelIndex is formatted by the same GetLevelId rule, so dark index 0 gives
	    // "level01".
	    eventData.Add("darkLevel",GetLevelId(gameManager.darkLevelIndex + 1));
	    eventData.Add("version",gameManager.version);

	    // send analytics
        Analytics.CustomEvent(StatName, eventData);
    }

    // set dark level stats
    public static void SetDarkLevelStats(GameManager gameManager) {
        // Sends the same fields as SetLevelStats except "attemp". The event name is "dark" plus
        // the dark level id, so darkLevelIndex 0 gives "darklevel01".
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        if (disableAnalytics)
            return;

        // init Unity Analytics
        eventData.Add("time",GetTime(gameManager.timer));
        eventData.Add("dianomds",InventoryControl.GetBlueDiamond());
        eventData.Add("money",InventoryControl.GetMoney());
        eventData.Add("sicrets",ScoreControl.GetStashes());
        eventData.Add("enemies",ScoreControl.GetEnemies());
        eventData.Add("chests",ScoreControl.GetChests());
        eventData.Add("weapon",gameManager.player.weapon.GetWeaponName());
        eventData.Add("purchase",StoreControl.purchaseCount);
        eventData.Add("adfinished",AdsControl.finishedCount);

        // send Unity Analytics
        Analytics.CustomEvent("dark" + GetLevelId(gameManager.darkLevelIndex + 1), eventData);
        // The rank event still takes its dungeon from levelIndex, not from darkLevelIndex.
        SetRankStats();
        SetTimeStats();
        SetWeaponStats();
        StoreControl.ResetStats();
    }
}
