// Jobs 1, 2, 3, 15, 16, 20 and 21: menus, languages, messages, analytics, achievements, system
// info and sound.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class InterfaceTests
{
    static InventoryControl Inventory { get { return InventoryControl.control; } }

    [Fact]
    public void MenusMoveWithKeysAxesMouseAndTouchAndPassFocusAtTheirEdges()
    {
        Scene.Start();
        Scene.Input("Inventory");
        // The shop tabs, the grid of cells and the side menu are three linked menus, and focus
        // passes between them at their edges.
        GUIMenuControl shop = Inventory.shopMenu, cells = Inventory.menuCells, menu = Inventory.menu;
        Assert.True(shop.focused);
        Assert.Equal("Inventory", shop.menuItems[shop.itemIndex].GetName());
        // Menu Right moves one tab. The horizontal axis held for three steps moves exactly one
        // more, from Inventory to Ranged (index 2). The axis is reset to 0 so the movement stops.
        Scene.Input("Menu Right", "axis Horizontal 1", "wait 3", "axis Horizontal 0");
        Assert.Equal("Ranged", shop.menuItems[shop.itemIndex].GetName());
        // Only the current tab takes the selected colour; the other tabs share one colour.
        Assert.Equal(shop.selectedColor, shop.menuItems[2].text.color);
        Assert.Equal(shop.menuItems[0].text.color, shop.menuItems[1].text.color);

        Scene.Input("Menu Down");
        Assert.True(cells.focused);
        Assert.False(shop.focused);
        // Moving right from the cells, focus is expected to leave the grid for the side menu,
        // landing on Diamonds. The side menu's first item shows the disabled colour.
        Scene.Input("Menu Right", "Menu Right", "Menu Right", "Menu Right");
        Assert.True(menu.focused);
        Assert.Equal("Diamonds", menu.menuItems[menu.itemIndex].GetName());
        Assert.Equal(menu.disabledColor, menu.menuItems[0].text.color);

        // Hovering a tab is enough to focus the shop and move to that tab. A touch does the same
        // and also shows an item of that tab.
        Scene.Input("mouse 738 625", "wait 1");
        Assert.True(shop.focused);
        Assert.Equal("Items", shop.menuItems[shop.itemIndex].GetName());
        Scene.Input("touch 904 625");
        Assert.Equal("Armor", shop.menuItems[shop.itemIndex].GetName());
        Assert.Equal("Round Shield", Scene.Shown("ItemName"));
    }

    [Fact]
    public void MenuNavigationSkipsDisabledItemsAndASelectionIsReadOnce()
    {
        Scene.Start();
        GameObject holder = new GameObject("Menus");
        holder.SetActive(false);
        GUIMenuControl menu = Kit.Menu("Test", holder.transform, true, 0.1f, 0.5f, 0.05f, "One", "Two", "Three", "Back");
        GUIMenuControl below = Kit.Menu("Below", holder.transform, false, 0.1f, 0.2f, 0.2f, "Left", "Right");
        menu.menuDown = below;
        below.menuUp = menu;
        holder.SetActive(true);
        menu.ShowMenu(true);
        menu.DisableMenuItem("Two", true);
        // From index 0, down skips the disabled Two and lands on Three; up skips it again back to
        // One.
        menu.MenuDown();
        Assert.Equal(2, menu.itemIndex);
        menu.MenuUp();
        Assert.Equal(0, menu.itemIndex);
        // Disabling the item that holds the selection moves the selection forward to the next
        // enabled item.
        menu.DisableMenuItem("One", true);
        Assert.Equal(2, menu.itemIndex);
        // From Three, one step reaches Back, and the next runs off the bottom, handing focus to
        // the menu linked below.
        menu.MenuDown();
        menu.MenuDown();
        Assert.True(below.focused);
        Assert.False(menu.focused);

        menu.SelectMenuItem("Three");
        Assert.True(menu.GetMenuItemHighlighted("Three"));
        // GetMenuItem reports a selection once and clears it, so the second read is false.
        Assert.True(menu.GetMenuItem("Three"));
        Assert.False(menu.GetMenuItem("Three"));
        // A name that no item has counts as hidden.
        Assert.True(menu.IsMenuItemHidden("Nothing"));
        menu.HideMenuItem("One", true);
        Assert.True(menu.IsMenuItemHidden("One"));
        menu.SetMenuItemText("Back", "Exit");
        Assert.Equal("Exit", menu.FindMenuItem("Back").GetText());

        // Wrapping links through disabled items only: the move ends.
        menu.menuItems[3].downIndex = 0;
        menu.DisableMenuItem("Three", true);
        menu.DisableMenuItem("Back", true);
        // The move runs on a task that is waited on for five seconds, so a move that never returns
        // fails the test instead of hanging it. By now all four items are disabled.
        Assert.True(Task.Run(() => menu.MenuDown()).Wait(5000));
    }

    [Fact]
    public void MenuItemStatesChangeOnlyWhereTheirRulesAllow()
    {
        MenuItem item = new MenuItem();
        item.SetSelect(true);
        // Turning highlighting off does not touch a selected item, and re-enabling also leaves it
        // selected.
        item.SetHighlight(false, false);
        Assert.True(item.IsSelected());
        item.SetDisable(false);
        Assert.True(item.IsSelected());
        // Deselecting leaves the item highlighted, not back at default.
        item.SetSelect(false);
        Assert.True(item.IsHighlighted());
        // A disabled item ignores highlighting, and enabling it returns it to Default.
        item.SetDisable(true);
        item.SetHighlight(false, false);
        Assert.True(item.IsDisabled());
        item.SetDisable(false);
        Assert.Equal(MenuItemState.Default, item.state);
        // The item is still expected to be hidden and not activated after all the state changes
        // above.
        Assert.True(item.IsHidden());
        Assert.False(item.IsActivated());
        Color c = MenuItem.GetHighlightedColor(new Color(0.8f, 0.8f, 0.76f));
        Assert.Equal(1, c.r, 3);
        Assert.Equal(1, c.b, 3);
    }

    [Fact]
    public void NextLanguageSwitchesEveryTextBetweenEnglishAndRussian()
    {
        Scene.Start();
        // Only the current language's flag is shown; the other reads as null.
        Assert.Equal("Play", Scene.Shown("PlayLabel"));
        Assert.Equal("English", Scene.Shown("Flag-en"));
        Assert.Null(Scene.Shown("Flag-ru"));
        Scene.Input("ui NextLanguage");
        Assert.Equal("Играть", Scene.Shown("PlayLabel"));
        Assert.Equal("Русский", Scene.Shown("Flag-ru"));
        Assert.Null(Scene.Shown("Flag-en"));
        // Texts beyond the menus, such as the door prompt, switch language too.
        Assert.Equal("Используйте ключ", Scene.Shown("DoorAction"));
        Assert.Equal("ru", LanguageControl.GetLanguage());
        Scene.Input("Inventory");
        Assert.Equal("Инвентарь", Scene.Shown("Title"));
        Assert.Equal("Больше Кристаллов", Scene.Shown("Diamonds"));
        Scene.Input("ui NextLanguage");
        Assert.Equal("Play", Scene.Shown("PlayLabel"));
        Assert.Equal("More Diamonds", Scene.Shown("Diamonds"));
    }

    [Fact]
    public void TranslationLooksUpTheEnglishColumnAndKeepsWhatItCannotFind()
    {
        Scene.Start();
        // The language code is accepted in upper case.
        LanguageControl.SetLanguage("RU");
        Assert.Equal("Купить", LanguageControl.Translate("Buy"));
        // A text that is already Russian comes back as is. GetLangId gives −2 for a text missing
        // from the English column and 0 for Play.
        Assert.Equal("Купить", LanguageControl.Translate("Купить"));
        Assert.Equal(-2, LanguageControl.GetLangId("Купить"));
        Assert.Equal(0, LanguageControl.GetLangId("Play"));
        // An id of −1 falls back to the given text.
        Assert.Equal("unknown", LanguageControl.TranslateStr(-1, "unknown"));
        // Words are translated one by one, and numbers, punctuation, spaces and the line break are
        // kept.
        Assert.Equal("Урон: 5\nКупить Продать", LanguageControl.TranslateByWords("Damage: 5\nBuy Sell"));
        Assert.Equal(string.Empty, LanguageControl.TranslateByWords(null));
        // An unsupported code leaves the language as it was.
        LanguageControl.SetLanguage("de");
        Assert.Equal("ru", LanguageControl.GetLanguage());
        LanguageControl.SetLanguage("en");
        Assert.Equal("Buy", LanguageControl.Translate("Buy"));
    }

    [Fact]
    public void MessagesQueueAndEachShowsForThreeSecondsAfterASecondAndPauseHidesThem()
    {
        Scene.Start();
        MessageControl.ShowLevelUpMessage(2, true);
        // One level-up message and then six awards, all queued at once.
        for (int i = 0; i < 6; i++) MessageControl.ShowAwardMessage("Medal " + i);
        // Nothing shows in the first 45 steps; 10 steps later the first message is up.
        Scene.Input("wait 45");
        Assert.Null(Scene.Shown("MessageTitle"));
        Scene.Input("wait 10");
        Assert.Equal("Level Up", Scene.Shown("MessageTitle"));
        Assert.Equal(4, Scene.Shown("MessageBack").Split('/').Length);
        List<string> shown = new List<string>();
        // Each change of text is recorded once over 1200 steps. The expected run ends at Medal 3,
        // so two of the six awards never appear, and no text remains at the end.
        for (int i = 0; i < 1200; i++)
        {
            string text = Scene.Shown("MessageText");
            if (text != null && (shown.Count == 0 || shown[shown.Count - 1] != text)) shown.Add(text);
            Scene.Input("wait 1");
        }
        Assert.Equal(new[] { "You have reached level 2 / Get New Items", "Medal 0", "Medal 1", "Medal 2", "Medal 3" }, shown);
        Assert.Null(Scene.Shown("MessageText"));

        MessageControl.ShowAchievementMessage();
        Scene.Input("wait 60");
        // Pause hides a message that is up.
        MessageControl.Pause(true);
        Scene.Input("wait 1");
        Assert.Null(Scene.Shown("MessageTitle"));

        // After Reset the area name shows at once. Calling ShowName with the same name on every
        // step does not keep it up: after 760 calls it is expected to be gone.
        MessageControl.Reset();
        MessageControl.ShowName("Hall", "Dungeon 1");
        Assert.Equal("Hall", Scene.Shown("AreaTitle"));
        for (int i = 0; i < 760; i++) MessageControl.ShowName("Hall", "Dungeon 1");
        Assert.Null(Scene.Shown("AreaTitle"));
    }

    [Fact]
    public void EveryAnalyticsCallSendsItsEventWithItsFieldsUntilDisabled()
    {
        Scene.Start();
        GameManager game = GameManager.game;
        game.levelIndex = 4;
        // Each call appends its events in order. The PlayTime events sent alongside some calls are
        // left out of the name list and counted separately (2).
        AnalyticsControl.SetGameStats(game, 1, LevelState.Start);
        AnalyticsControl.SetGameStats(game, 12, LevelState.GameOver);
        AnalyticsControl.SetLevelStats(game, 0);
        AnalyticsControl.SetAdsStats();
        AnalyticsControl.SetPurchaseStats("Knight Sword");
        AnalyticsControl.SetGameStoreStats("Inventory", "Pack", 2);
        AnalyticsControl.SetRateItStats(game, "1", true);
        AnalyticsControl.SetFacebookItStats(game, false);
        AnalyticsControl.SetVKItStats(game, true);
        AnalyticsControl.SetInvalidReceiptStats();
        AnalyticsControl.SetHackedBuyStats();
        AnalyticsControl.SetGameServiceStats(game, "Achievements");
        AnalyticsControl.SetDarkLevelStats(game);
        string[] names = Analytics.events.Select(e => e.Key).Where(n => !n.StartsWith("PlayTime")).ToArray();
        // SetLevelStats and SetDarkLevelStats each also send Rank0 and TotalWeapons. Level index 4
        // is reported as endlevel05.
        Assert.Equal(new[] { "GameStart", "GameOver", "endlevel05", "Rank0", "TotalWeapons", "VideoAds", "purchase", "GameStorePack",
            "OldGoldRateIt1", "OldGoldFacebookIt", "OldGoldVKIt", "InvalidReceipt", "HackedBuy", "Achievements", "darklevel01", "Rank0", "TotalWeapons" }, names);
        IDictionary<string, object> start = Analytics.events[0].Value;
        Assert.Equal("offline", start["play"]);
        Assert.Equal("lvl1", start["player_level"]);
        Assert.Equal(100f, start["money"]);
        // The start event has no attempt field. GameOver with 12 reports attemp10, and the
        // level-end event reports gameover.
        Assert.False(start.ContainsKey("attemp"));
        Assert.Equal("attemp10", Analytics.events[1].Value["attemp"]);
        Assert.Equal("gameover", Analytics.events[2].Value["attemp"]);
        Assert.Equal("true", Analytics.events.First(e => e.Key == "VideoAds").Value["offline"]);
        Assert.Equal(2, Analytics.events.First(e => e.Key == "GameStorePack").Value["packno"]);
        Assert.Equal(2, Analytics.events.Count(e => e.Key.StartsWith("PlayTime")));

        int count = Analytics.events.Count;
        // Once analytics are disabled through the UI, none of these calls adds an event.
        Scene.Input("ui DisableAnalytics true");
        AnalyticsControl.SetGameStats(game, -1, LevelState.Exit);
        AnalyticsControl.SetLevelStats(game, 3);
        AnalyticsControl.SetPurchaseStats("Bow");
        Assert.Equal(count, Analytics.events.Count);
    }

    [Fact]
    public void AchievementsFollowTheUnlockedWeaponsPayTheirRewardAndReachTheGameService()
    {
        Scene.Start();
        Assert.Equal("Collect 1 different weapons", Scene.Shown("WeaponHunterTitle"));
        Assert.Equal("0/1", Scene.Shown("WeaponHunterBarText"));
        // Buying the sword from the Melee tab unlocks the first weapon, which completes the first
        // tier of the Weapon Hunter achievement.
        Scene.Input("Inventory", "click 238 625", "click 1095 425", "Inventory");
        Assert.Equal("Weapon Hunter 1", Scene.Shown("WeaponHunterTitle"));
        Assert.Equal("*", Scene.Shown("WeaponHunterStar0"));
        Assert.Equal("1", Scene.Shown("ProfileNew"));
        Assert.Equal(" 1", Scene.Shown("WeaponHunterRewardValue1"));

        // Collecting the reward sets money, blue diamonds and XP to 60, 3 and 50. The title falls
        // back to the next goal and the new-count badge clears, and nothing is reported to the
        // game service.
        Scene.Input("click 980 65");
        Assert.Equal(new[] { "60", "3", "50" }, new[] { InventoryControl.GetMoney(), InventoryControl.GetBlueDiamond(), InventoryControl.GetPlayerXP() }.Select(v => v + ""));
        Assert.Equal("Collect 1 different weapons", Scene.Shown("WeaponHunterTitle"));
        Assert.Null(Scene.Shown("ProfileNew"));
        Assert.Empty(Social.reported);

        // Unlocking two more weapons and then updating reports the first tier's id to the service
        // and raises the shown reward to 2.
        GameManager.game.player.weapon.UnlockWeapon(1);
        GameManager.game.player.weapon.UnlockWeapon(2);
        PlayerProfileControl.UpdateAchievements();
        Assert.Equal(new[] { "achievement_weaponhunter_1" }, Social.reported);
        Assert.Equal(" 2", Scene.Shown("WeaponHunterRewardValue1"));
    }

    [Fact]
    public void AchievementTiersCountStepsAndRewardsAddUpWhatIsDue()
    {
        Scene.Start();
        AchievementControl a = Scene.Find<AchievementControl>();
        // After Reset, a value of 5 completes the tiers up to index 4. The rewards due add up to 7
        // diamonds, 70 money and 350 experience.
        a.Reset();
        a.SetValue(5);
        Assert.Equal(4, a.completedIndex);
        Assert.Equal(new[] { 7, 70, 350 }, new[] { a.GetDiamonds(), a.GetMoney(), a.GetExperience() });
        a.Show(true);
        Assert.Equal("*", Scene.Shown("WeaponHunterStar1"));
        Assert.Null(Scene.Shown("WeaponHunterStar2"));
        // UpdateReward pays what is due, so none remains.
        a.UpdateReward();
        Assert.Equal(0, a.GetDiamonds());
        Assert.False(a.IsCollect());
        a.SetValue(1000);
        Assert.True(a.IsCollect());
        // An id is set for the last tier so that the service update has something to report.
        a.ids[4] = "achievement_weaponhunter_5";
        a.UpdateAcievementService();
        Assert.Contains("achievement_weaponhunter_5", Social.reported);
        // The achievement is completed only once the final reward is paid, and the button caption
        // then says so.
        Assert.False(a.IsCompleted());
        a.UpdateReward();
        Assert.True(a.IsCompleted());
        a.Show(true);
        Assert.Equal("Completed", Scene.Shown("WeaponHunterButtonCaption"));
    }

    [Fact]
    public void SystemInfoShowsTheGraphicsAndScreenOnStart()
    {
        Scene.Start();
        // Only the end of the text is matched: the headless device, its shader level, DPI and the
        // 1280 by 720 screen.
        Assert.EndsWith(", Null Device (no graphics), / VideoMem(0), / ShaderLevel(3), / DPI(96), / Resolution(1280,720)", Scene.Shown("SysInfo"));
    }

    [Fact]
    public void ASoundObjectPlaysOnStart()
    {
        Scene.Start();
        // The torch's AudioSource is expected to be playing right after start, with no input
        // given.
        Assert.True(Scene.Object("Torch").GetComponent<AudioSource>().isPlaying);
    }
}
