// Jobs 4 to 10: the inventory screen, the shop, its actions, pick-ups, saving, repair and the
// more-money prompt, run from the game scene with the input a player gives.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class InventoryTests
{
    // Screen positions of the inventory's texts (see the README).
    const string Melee = "click 238 625", Ranged = "click 405 625", Magic = "click 571 625", Items = "click 738 625", Armor = "click 904 625";
    /// <summary>
    /// The side menu's actions, stacked 36 pixels apart at x 1095.
    /// </summary>
    const string Buy = "click 1095 425", Sell = "click 1095 389", Equip = "click 1095 353", Repair = "click 1095 317";
    /// <summary>
    /// Cells 1 to 4 sit on row y 532 and cells 5 to 8 on y 388, with the column chosen by (i − 1) %
    /// 4. For example, Cell(6) is click 226 388.
    /// </summary>
    static string Cell(int i) { return "click " + new[] { 72, 226, 380, 533 }[(i - 1) % 4] + " " + (i <= 4 ? 532 : 388); }

    static InventoryControl Inventory { get { return InventoryControl.control; } }
    static PlayerControl Player { get { return GameManager.game.player; } }

    [Fact]
    public void InventoryOpensWithTheResourceBarShowsTheShopsAndClosesGivingBackTheWeapon()
    {
        Scene.Start();
        // The picked-up sword reaches the player after a short wait and is held (weapon index 0).
        Scene.Input("ui PickupToInventory 1 1", "wait 2");
        Assert.Equal(0, Player.weapon.weaponIndex);

        // Opening the inventory shows the resource bar and puts the held weapon away (−1). The
        // sword shows as equipped in cell 1.
        Scene.Input("Inventory");
        Assert.Equal(new[] { "100", "2", "1", "0/100", "100/100", "100/100" },
            new[] { "MoneyCount", "DiamondCount", "PlayerLevel", "PlayerXP", "PlayerHealth", "PlayerMagic" }.Select(Scene.Shown));
        Assert.Equal(-1, Player.weapon.weaponIndex);
        Assert.Equal("Equip", Scene.Shown("Cell1Equiped"));

        // In the Items shop, the vial in cell 4 costs 1 in diamonds, marked E.
        Scene.Input(Items);
        Assert.Equal("Shop", Scene.Shown("Title"));
        Assert.Equal("Life Potion Vial", Scene.Shown("ItemName"));
        Assert.Equal("Recovery: 20", Scene.Shown("ItemInfo"));
        Assert.Equal("1", Scene.Shown("Cell4Price"));
        Assert.Equal("E", Scene.Shown("Cell4PriceIcon"));
        // A magic item locked behind level 2 shows that level in place of a price.
        Scene.Input(Magic);
        Assert.Equal("Level 2", Scene.Shown("Cell1Unlock"));
        Assert.Null(Scene.Shown("Cell1Price"));
        Scene.Input(Ranged, Cell(2));
        Assert.Equal("Arrows: 10", Scene.Shown("ItemInfo"));

        // Closing hides the screen and the bar and hands the sword back.
        Scene.Input("Inventory", "wait 2");
        Assert.Null(Scene.Shown("Title"));
        Assert.Null(Scene.Shown("MoneyCount"));
        Assert.Equal(0, Player.weapon.weaponIndex);
    }

    [Fact]
    public void BuyingPaysUnlocksAndEquipsTheWeaponAndBringsTheAchievementMessage()
    {
        Scene.Start();
        // Buying the sword from 100 money leaves 50, unlocks and equips it, and completes the
        // first achievement tier; exactly one purchase event names it.
        Scene.Input("Inventory", Melee, Buy);
        Assert.Equal("50", Scene.Shown("MoneyCount"));
        Assert.True(Player.weapon.weapons[0].unlocked);
        Assert.True(Inventory.inventory[0].equiped);
        Assert.Equal("Weapon Hunter 1", Scene.Shown("WeaponHunterTitle"));
        Assert.Single(Analytics.events, e => e.Key == "purchase" && (string)e.Value["item"] == "Knight Sword");

        // A second buy pays again, down to 0, but sends no second purchase event.
        Scene.Input(Buy);
        Assert.Equal("0", Scene.Shown("MoneyCount"));
        Assert.Single(Analytics.events, e => e.Key == "purchase");

        // The vial's price of 1 diamond takes diamonds from 2 to 1.
        Scene.Input(Items, Cell(4), Buy);
        Assert.Equal("1", Scene.Shown("DiamondCount"));

        // The armor in cell 2 needs level 3, so Buy is disabled.
        Scene.Input(Armor, Cell(2));
        Assert.Equal("Level 3", Scene.Shown("Cell0Unlock"));
        Assert.True(Inventory.menu.IsMenuItemDisabled("Buy"));

        // After closing, the achievement message appears within 60 steps.
        Scene.Input("Inventory", "wait 60");
        Assert.Equal("New Achievement", Scene.Shown("MessageTitle"));
        Assert.Equal("Get Reward", Scene.Shown("MessageText"));
    }

    [Fact]
    public void TooLittleMoneyOpensTheMoreMoneyPromptWhoseGetOpensTheBankAndBackReturns()
    {
        Scene.Start();
        // With 30 money, the 50-money sword falls short by 20, and the prompt replaces the shop.
        InventoryControl.SetMoney(30);
        Scene.Input("Inventory", Melee, Buy);
        Assert.Equal("You need more money!", Scene.Shown("MoreMoneyText"));
        Assert.Equal("20", Scene.Shown("MoreMoneyQuantity"));
        Assert.Equal("Get Money", Scene.Shown("Get"));
        Assert.Null(Scene.Shown("Title"));

        // Get opens the bank, and back returns to the shop rather than to the prompt.
        Scene.Input("click 520 281");
        Assert.Equal("Bank", Scene.Shown("BankTitle"));
        Assert.Null(Scene.Shown("MoreMoneyText"));
        Assert.Null(Scene.Shown("Title"));
        Scene.Input("click 520 209");
        Assert.Null(Scene.Shown("BankTitle"));
        Assert.Equal("Shop", Scene.Shown("Title"));

        // Level 2 unlocks the magic item, but diamonds fall short by 3; Cancel returns to the
        // shop.
        InventoryControl.SetPlayerLevel(2);
        Scene.Input(Magic, Buy);
        Assert.Equal("You need more diamonds!", Scene.Shown("MoreMoneyText"));
        Assert.Equal("3", Scene.Shown("MoreMoneyQuantity"));
        Scene.Input("Cancel");
        Assert.Null(Scene.Shown("MoreMoneyText"));
        Assert.Equal("Shop", Scene.Shown("Title"));
    }

    [Fact]
    public void SellEquipUnequipAndArrowsFollowingTheBow()
    {
        Scene.Start();
        // The bow is picked up first, then ten arrows, then the sword. The bow takes cell 1 and is
        // equipped, so Sell is hidden and Equip reads Unequip.
        InventoryControl.PickupToInventory(2, 1);
        InventoryControl.PickupToInventory(3, 10);
        InventoryControl.PickupToInventory(1, 1);
        Scene.Input("wait 2", "Inventory", Cell(1));
        Assert.Equal("Short Bow", Scene.Shown("ItemName"));
        Assert.Null(Scene.Shown("Sell"));
        Assert.Equal("Unequip", Scene.Shown("Equip"));

        // Unequipping makes the bow sellable. The sale adds 4 to the 100 money and empties the
        // slot (index −1).
        Scene.Input(Equip);
        Assert.False(Inventory.inventory[0].equiped);
        Scene.Input(Sell);
        Assert.Equal("104", Scene.Shown("MoneyCount"));
        Assert.Equal(-1, Inventory.inventory[0].itemIndex);

        // With the bow sold, closing leaves the sword in hand and the bow off.
        Scene.Input(Cell(2), "Inventory", "wait 2");
        Assert.False(Player.weapon.weapons[1].enabled);
        Assert.True(Player.weapon.weapons[0].enabled);

        // A new bow, picked up and equipped, takes the 10 arrows still in the inventory as its
        // shot count.
        InventoryControl.PickupToInventory(2, 1);
        Scene.Input("Inventory", Cell(1), Equip, "Inventory", "wait 2");
        Assert.True(Player.weapon.weapons[1].enabled);
        Assert.Equal(10, Player.weapon.weapons[1].GetShotCount());
    }

    [Fact]
    public void PotionsRestoreUnlessFullAndABoosterDoublesStrengthAndClosesTheScreen()
    {
        Scene.Start();
        InventoryControl.PickupToInventory(5, 2);
        InventoryControl.PickupToInventory(8, 2);
        // Use is disabled at full health. After health drops to 50, selecting another cell and
        // back refreshes the menu.
        Scene.Input("Inventory", Cell(1));
        Assert.Equal("Use", Scene.Shown("Equip"));
        Assert.True(Inventory.menu.IsMenuItemDisabled("Equip"));

        Player.life = 50;
        Scene.Input(Cell(2), Cell(1));
        Assert.False(Inventory.menu.IsMenuItemDisabled("Equip"));
        // Using one vial restores 20 (50 → 70) and leaves one of the two.
        Scene.Input(Equip);
        Assert.Equal("70/100", Scene.Shown("PlayerHealth"));
        Assert.Equal(1, Inventory.inventory[0].GetQuantity());

        // Using the booster closes the screen, doubles strength to 2 and starts bonus 2.
        Scene.Input(Cell(2), Equip, "wait 2");
        Assert.Null(Scene.Shown("Title"));
        Assert.Equal(2, Player.weapon.strength);
        Assert.True(BonusControl.IsBonusActive(2));

        // While the bonus runs, the cell's action reads Wait. Advancing bonuses by 300 ends it,
        // and strength returns to 1.
        Scene.Input("Inventory", Cell(3));
        Assert.StartsWith("Wait ", Scene.Shown("Equip"));
        GameManager.game.UpdateBonuses(300);
        Assert.Equal(1, Player.weapon.strength);
    }

    [Fact]
    public void PickupsReachThePlayerAndExperienceRaisesLevels()
    {
        Scene.Start();
        // After the wait, the picked-up keys, armor and weapon reach the player: 2 keys of type 1
        // and armor index 0. Weapon 2 stays off until it is equipped.
        Assert.True(InventoryControl.PickupToInventory(7, 2));
        Assert.True(InventoryControl.PickupToInventory(9, 1));
        Assert.True(InventoryControl.PickupToInventory(4, 1));
        Scene.Input("wait 2");
        Assert.Equal(2, Player.GetKeyCount(1));
        Assert.Equal(0, Player.weapon.armorIndex);
        Assert.False(Player.weapon.weapons[2].enabled);

        // 350 XP is enough for level 3. LevelUp goes one level further, to 4, and sets XP to 600.
        InventoryControl.AddXP(350);
        Assert.Equal(3, InventoryControl.GetPlayerLevel());
        InventoryControl.LevelUp();
        Assert.Equal(4, InventoryControl.GetPlayerLevel());
        Assert.Equal(600, InventoryControl.GetPlayerXP());
        InventoryControl.SetPlayerLevel(2);
        // At level 2 the unlocked items are listed by name with a trailing line break, and the
        // staff appears twice.
        Assert.Equal("Magic Staff, Magic Staff\n", InventoryControl.GetUnlockedItemsNames());
        Scene.Input("Inventory", Cell(3), Equip, "Inventory", "wait 2");
        Assert.True(Player.weapon.weapons[2].enabled);
    }

    static string RunGame(string dataPath, string input)
    {
        // Runs the built program in game mode as a child process, with its save folder given by
        // PERSISTENT_DATA_PATH.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" game")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        start.Environment["PERSISTENT_DATA_PATH"] = dataPath;
        using (Process p = Process.Start(start))
        {
            // The whole input is written up front and stdin is closed, so the run ends when its
            // input runs out. Stdout is returned; stderr is read and dropped.
            p.StandardInput.Write(input);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void QuittingSavesTheGameAndANewRunLoadsIt()
    {
        // A new folder for each test run keeps saves from other runs out.
        string data = Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
        // Bow and arrows picked up, the sword bought, the reward collected; then, turned to the
        // right wall and near it, the sword worn on the wall and an arrow shot.
        RunGame(data, string.Join("\n", "ui PickupToInventory 2 1", "ui PickupToInventory 3 10", "Inventory", Melee, Buy, "Inventory", "click 980 65",
            "axis Horizontal 1", "wait 48", "axis Horizontal 0", "axis Vertical 1", "wait 100", "axis Vertical 0",
            "hold Fire1", "wait 60", "release Fire1", "wait 20", "Next Weapon", "wait 10", "hold Fire1", "wait 30", "release Fire1", "wait 20") + "\n");
        Assert.True(File.Exists(Path.Combine(data, "game.sav")));
        // Lines before the echo of the Cell(3) click are dropped, so only the state shown after
        // loading and selecting cell 3 is checked.
        string[] second = RunGame(data, "Inventory\n" + Cell(3) + "\n").Split('\n').SkipWhile(l => l != "> " + Cell(3)).Select(l => l.Trim()).ToArray();
        Assert.Contains("MoneyCount: 70", second);
        Assert.Contains("DiamondCount: 4", second);
        // One arrow shot leaves 9. The sword's durability fell to 39 from use on the wall, and its
        // full repair costs 212. The collected achievement restarts at 0/1.
        Assert.Contains("Cell2Quantity: 9", second);
        Assert.Contains("ItemInfo: Damage: 5-10 / Range: 2 / Durability: 39 / Repair: 212", second);
        Assert.Contains("WeaponHunterBarText: 0/1", second);
        Assert.DoesNotContain("WeaponHunterButtonCaption: Get Reward", second);
    }

    [Fact]
    public void RepairPaysAndRestoresDurabilityAtTheLevelsTheDamageAllows()
    {
        Scene.Start();
        InventoryControl.PickupToInventory(1, 1);
        // A shot count of 10 wears the sword enough for repair to be offered.
        Player.weapon.weapons[0].SetShotCount(10);
        Scene.Input("Inventory", Cell(1));
        Assert.Equal("Repair", Scene.Shown("Cell0Repair"));
        Scene.Input(Repair);
        Assert.Equal("Repair", Scene.Shown("RepairTitle"));
        Assert.Null(Scene.Shown("Title"));
        // Basic, medium and full repair cost 53, 106 and 212. With 100 money the two dearer prices
        // are grey and full repair is disabled.
        Assert.Equal(new[] { "53", "106", "212" }, new[] { 0, 1, 2 }.Select(i => Price(i)));
        Assert.True(Find<RepairControl>().menu.IsMenuItemDisabled("Full"));
        Assert.Equal(Color.grey, PriceText(1).color);
        Assert.Equal(Color.grey, PriceText(2).color);

        // Medium repair costs 106, which is 6 more than the 100 held, so the prompt asks for 6.
        Scene.Input("click 520 382");
        Assert.Equal("You need more money!", Scene.Shown("MoreMoneyText"));
        Assert.Equal("6", Scene.Shown("MoreMoneyQuantity"));
        Scene.Input("click 520 281");
        Assert.Equal("Bank", Scene.Shown("BankTitle"));
        Scene.Input("click 520 209");
        Assert.Equal("Repair", Scene.Shown("RepairTitle"));
        // Basic repair pays 53 (100 → 47) and brings the sword's value to 20.
        Scene.Input("click 520 425");
        Assert.Null(Scene.Shown("RepairTitle"));
        Assert.Equal("47", Scene.Shown("MoneyCount"));
        Assert.Equal(20, Inventory.inventory[0].GetValue());

        // This repair button goes straight to the bank and closes the repair screen.
        Scene.Input(Repair, "click 520 252");
        Assert.Equal("Bank", Scene.Shown("BankTitle"));
        Assert.Null(Scene.Shown("RepairTitle"));

        // Worn out in the same run, the full repair is offered again.
        Scene.Input("click 520 209", "click 520 295", "Inventory", "wait 2");
        // Wearing the sword out fully in the same run enables full repair again.
        Player.weapon.weapons[0].SetShotCount(0);
        Scene.Input("Inventory", Cell(1), Repair);
        Assert.False(Find<RepairControl>().menu.IsMenuItemDisabled("Full"));
    }

    static T Find<T>() where T : Component { return Scene.Find<T>(); }
    /// <summary>
    /// Each repair menu item holds its price in a child named Price.
    /// </summary>
    static GUIText PriceText(int i) { return (GUIText)Find<RepairControl>().menu.menuItems[i].text.transform.Find("Price").GetComponent(typeof(GUIText)); }
    static string Price(int i) { return PriceText(i).text; }

    [Fact]
    public void AddingStacksUpToTheMaximumAndCarriesTheRestIntoFreeSlots()
    {
        Scene.Start();
        // A stack holds 5, so 3 + 4 fills the first stack to 5 and starts a second with 2.
        Assert.True(Inventory.AddToInventory(5, 3));
        Assert.True(Inventory.AddToInventory(5, 4));
        Assert.Equal(new[] { 5, 2 }, Inventory.inventory.Take(2).Select(o => o.GetQuantity()));
        // A quantity of zero and the item index 11 are refused.
        Assert.False(Inventory.AddToInventory(5, 0));
        Assert.False(Inventory.AddToInventory(11, 1));
        // Six swords fill the other six of the eight slots, leaving only the 3 free places in the
        // second stack.
        for (int i = 0; i < 6; i++) Inventory.AddToInventory(1, 1);
        Assert.True(Inventory.CanAddToInventory(5, 3));
        // 4 vials exceed those 3 places and a sword finds no slot. Even so, AddToInventory(5, 4)
        // returns true and the second stack reaches 5.
        Assert.False(Inventory.CanAddToInventory(5, 4));
        Assert.False(Inventory.CanAddToInventory(1, 1));
        Assert.True(Inventory.AddToInventory(5, 4));
        Assert.Equal(5, Inventory.inventory[1].GetQuantity());
    }

    [Fact]
    public void PricesRoundAndTheShortfallIsCounted()
    {
        Scene.Start();
        InventoryControl.PickupToInventory(3, 10);
        InventoryControl.PickupToInventory(1, 1);
        // In inventory mode the price is the sell price: 1 for the arrows and 5 for the sword. In
        // shop mode the ranged shop's second item costs 10.
        Inventory.mode = Inventory.modeInventory;
        Assert.Equal(1, Inventory.GetPrice(Inventory.inventory[0]));
        Assert.Equal(5, Inventory.GetPrice(Inventory.inventory[1]));
        Inventory.mode = Inventory.modeShop;
        Assert.Equal(10, Inventory.GetPrice(Inventory.rangedShop[1]));
        // The 1-diamond vial is affordable with 2 diamonds, so nothing is short.
        Assert.Equal(0, Inventory.IsNeedMoneyOrDiamonds(Inventory.itemsShop[3]));
    }

    [Fact]
    public void ANewItemNeedsEquippingOnceAndEquippingFreesItsSlot()
    {
        Scene.Start();
        InventoryControl.SetPlayerLevel(3);
        Inventory.AddToInventory(9, 1);
        // The first new item needs equipping once; the check after that is false.
        Assert.True(Inventory.IsNeedEquip());
        Assert.False(Inventory.IsNeedEquip());
        Inventory.Equip(1);
        Inventory.AddToInventory(10, 1);
        Assert.False(Inventory.IsNeedEquip());
        Inventory.Equip(-1);
        Assert.True(Inventory.inventory[1].equiped);
        Assert.False(Inventory.inventory[0].equiped);

        Inventory.AddToInventory(5, 2);
        // Each removal takes one from a stack, and the last one empties the slot (index −1).
        Inventory.RemoveFromInventory(2);
        Assert.Equal(1, Inventory.inventory[2].GetQuantity());
        Inventory.RemoveFromInventory(2);
        Assert.Equal(-1, Inventory.inventory[2].itemIndex);

        // A saved item the list does not hold loads as no item.
        GameFiles.SetInt("itemIndex" + Inventory.inventory[2].cellIndex, InventoryObject.items.Length);
        Inventory.inventory[2].Load();
        Assert.Null(Inventory.inventory[2].GetItem());
    }

    [Fact]
    public void RepairPricesAreSignedByWhatTheDamageAllowsAndNeverFree()
    {
        Scene.Start();
        // With these arguments the prices are in diamonds: 3, 5 and 9 for basic, medium and full
        // repair.
        RepairControl.Activate(Inventory.gameObject, 0, 9, 0.8f);
        Assert.False(RepairControl.isMoney);
        Assert.Equal(new[] { 3f, 5f, 9f }, new[] { RepairControl.basicPrice, RepairControl.mediumPrice, RepairControl.fullPrice });
        // A small repair still costs at least 1.
        Assert.Equal(1, RepairControl.FixPrice(0.2f));
    }

    [Fact]
    public void TheMoreMoneyPromptReportsEachChoiceOnce()
    {
        Scene.Start();
        // Execute shows the prompt. Clicking Get closes it, IsGet then reads true once, and IsBack
        // stays false.
        MoreMoneyControl.Execute(5, true, null);
        Assert.True(MoreMoneyControl.IsExecuted());
        Scene.Input("wait 1", "click 520 281");
        Assert.False(MoreMoneyControl.IsExecuted());
        Assert.True(MoreMoneyControl.IsGet());
        Assert.False(MoreMoneyControl.IsGet());
        Assert.False(MoreMoneyControl.IsBack());
    }
}
