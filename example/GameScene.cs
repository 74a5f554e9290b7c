// The game scene ("GameManager"), as its scene file would lay it out: the player with its weapons,
// the inventory and shop, the screens over it, the templates, a level with placeholders and two
// linked portals, and the labels.
using UnityEngine;

/// <summary>
/// Builds the game scene in a fixed order: player and weapons, inventory UI and its item data,
/// overlay screens, messages, profile, templates and labels, then optionally the level. The
/// inventory data refers back to the player's weapon and armor arrays by index.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Makes a display object under the given screen, with a MeshRenderer and a GUIText showing the
    /// name. It returns an InventoryItem record that points at that object; info stays null unless
    /// given.
    /// </summary>
    static InventoryItem Item(Transform screen, string name, InventoryType type, float price, string info = null)
    {
        GameObject obj = Kit.Obj("Item", screen, -0.2f, 0.5f);
        obj.AddComponent<MeshRenderer>();
        obj.AddComponent<GUIText>().text = name;
        return new InventoryItem { name = name, type = type, inventoryObject = obj, price = price, info = info };
    }

    /// <summary>
    /// itemIndex points into inv.items and cellIndex picks a cell. Quantity defaults to 1;
    /// itemIndex -1 with quantity 0 marks an empty slot.
    /// </summary>
    static InventoryObject Slot(int itemIndex, int cellIndex, int quantity = 1)
    {
        return new InventoryObject { itemIndex = itemIndex, cellIndex = cellIndex, quantity = quantity };
    }

    /// <summary>
    /// Builds one player weapon: an animated model as a child of the owner and an inactive shot
    /// under the model. It returns the GameWeapon that ties them together with range and speed.
    /// </summary>
    static GameWeapon Weapon(Transform owner, string name, float range, float speed, string mask)
    {
        GameObject model = Kit.Obj(name, owner, 0.4f, 1.2f, 0.3f);
        model.AddComponent<MeshRenderer>();
        model.AddComponent<Animator>();
        model.AddComponent<WeaponAnimator>();
        // The shot starts at the player's centre, under the model, so a swing hits what the player touches.
        GameObject shot = Kit.Obj(name + " Shot", model.transform, -0.4f, -0.2f, -0.3f);
        shot.SetActive(false);
        // The mask string is split on commas, so "Default,Player" would give the two layers
        // Default and Player.
        shot.AddComponent<WeaponShot>().mask = LayerMask.GetMask(mask.Split(','));
        return new GameWeapon { name = name, weapon = model, shot = shot, range = range, speed = speed };
    }

    public static void Build(bool withLevel)
    {
        LayerMask.NameToLayer("Floor");
        LayerMask.NameToLayer("Player");
        LayerMask.NameToLayer("Hidden");
        GameManager game = Kit.Obj("GameManager").AddComponent<GameManager>();
        game.gameObject.AddComponent<AnalyticsControl>();
        game.version = "1.0";
        game.dungeonTiles = new[] { 0, 1, 2, 3, 4, 5 };

        // The player: a sword, a bow shooting arrows, a magic staff and a shield.
        GameObject p = Kit.Obj("Player");
        p.tag = "Player";
        // The Player layer is what the enemy shots' "Default","Player" mask includes. The player's
        // own movement collides with Default only.
        p.layer = LayerMask.NameToLayer("Player");
        Kit.Box(p, 1, 2, 1, 1);
        PlayerControl player = p.AddComponent<PlayerControl>();
        p.AddComponent<PlayerInput>();
        p.AddComponent<MoveControl>().colliderMask = LayerMask.GetMask("Default");
        WeaponControl weapon = p.AddComponent<WeaponControl>();
        // animate is set only for the player's WeaponControl; the enemy's keeps its default.
        weapon.animate = true;
        player.weapon = weapon;
        game.player = player;
        GameWeapon sword = Weapon(p.transform, "Knight Sword", 2, 0, "Default");
        sword.melee = true; sword.shotMax = 40; sword.shotStartTime = 0.1f; sword.shotEndTime = 0.2f;
        sword.damage = new WeaponDamage { minValue = 5, maxValue = 10 };
        GameWeapon bow = Weapon(p.transform, "Short Bow", 30, 20, "Default");
        bow.ranged = true; bow.twoHanded = true; bow.shotMax = 30; bow.shotStartTime = 0.1f; bow.shotEndTime = 0.3f;
        bow.damage = new WeaponDamage { minValue = 4, maxValue = 8 };
        GameWeapon staff = Weapon(p.transform, "Magic Staff", 20, 15, "Default");
        // The staff's shot object is moved to magicShot and shot is set to null, so the staff has
        // no ordinary shot.
        staff.magicShot = staff.shot; staff.shot = null;
        staff.magical = true; staff.twoHanded = true; staff.shotMagic = 10; staff.shotStartTime = 0.1f; staff.shotEndTime = 0.3f;
        staff.damage = new WeaponDamage { minValue = 8, maxValue = 12 };
        // The order sword, bow, staff gives indices 0, 1, 2, which the inventory items'
        // weaponIndex values use.
        weapon.weapons = new[] { sword, bow, staff };
        // The shield sits at x = -0.4, mirroring the weapon models at x = 0.4.
        GameObject shield = Kit.Obj("Round Shield", p.transform, -0.4f, 1.2f, 0.3f);
        shield.AddComponent<Animator>();
        shield.AddComponent<WeaponAnimator>();
        shield.AddComponent<MeshRenderer>();
        // With minValue equal to maxValue, defense is a fixed 2. Both shield items use armorIndex
        // 0, so they share this one entry.
        weapon.armors = new[] { new GameArmor { armorObject = shield, defense = new WeaponDamage { minValue = 2, maxValue = 2 }, durability = 50 } };

        // The inventory screen and the shop.
        GameObject bar = Kit.Obj("ResourceBar");
        GameObject ui = Kit.Obj("Inventory");
        InventoryControl inv = ui.AddComponent<InventoryControl>();
        inv.player = player;
        inv.resourceBar = bar;
        inv.moneyText = Kit.Text("MoneyCount", bar.transform, "0", 0.05f, 0.99f);
        inv.diamondText = Kit.Text("DiamondCount", bar.transform, "0", 0.15f, 0.99f);
        inv.levelText = Kit.Text("PlayerLevel", bar.transform, "0", 0.25f, 0.99f);
        inv.experienceText = Kit.Text("PlayerXP", bar.transform, "0", 0.35f, 0.99f);
        GameObject xpBar = Kit.Obj("XPBar", bar.transform, 0.35f, 0.96f);
        xpBar.AddComponent<MeshRenderer>();
        inv.experienceBar = xpBar.AddComponent<GUIBarControl>();
        inv.healthText = Kit.Text("PlayerHealth", bar.transform, "0", 0.5f, 0.99f);
        inv.magicText = Kit.Text("PlayerMagic", bar.transform, "0", 0.6f, 0.99f);
        inv.title = Kit.Text("Title", ui.transform, "Inventory", 0.45f, 0.95f);
        // Six shop tabs. The six newCounts texts below use the same 0.13 step, one per tab.
        inv.shopMenu = Kit.Menu("ShopMenu", ui.transform, false, 0.05f, 0.88f, 0.13f, "Inventory", "Melee", "Ranged", "Magic", "Items", "Armor");
        inv.menu = Kit.Menu("Menu", ui.transform, true, 0.85f, 0.6f, 0.05f, "Buy", "Sell", "Equip", "Repair", "Diamonds=More Diamonds");
        inv.newCounts = new GUIText[6];
        for (int i = 0; i < 6; i++) inv.newCounts[i] = Kit.Text("New" + i, ui.transform, string.Empty, 0.1f + i * 0.13f, 0.91f);
        // There are nine cells but eight menu items: cell 0 is the detail cell outside the menu,
        // and cells 1 to 8 map to menu items 0 to 7.
        inv.cells = new InventoryCell[9];
        inv.menuCells = Kit.Obj("Cells", ui.transform).AddComponent<GUIMenuControl>();
        inv.menuCells.menuItems = new MenuItem[8];
        for (int i = 0; i < 9; i++)
        {
            // Cell 0 is at (0.6, 0.75). The others form a 4×2 grid. For example, i = 4 gives (0.05
            // + 3·0.12, 0.75) = (0.41, 0.75), and i = 5 gives row 1, so (0.05, 0.55).
            float x = i == 0 ? 0.6f : 0.05f + (i - 1) % 4 * 0.12f, y = i == 0 ? 0.75f : 0.75f - (i - 1) / 4 * 0.2f;
            GUIText frame = Kit.Text("Cell" + i, inv.menuCells.transform, "[" + i + "]", x, y);
            Transform f = frame.transform;
            // Each cell's child texts are offset from the frame's x and y, mostly downward in 0.03
            // steps.
            inv.cells[i] = new InventoryCell
            {
                frameGUI = frame,
                quantityText = Kit.Text("Cell" + i + "Quantity", f, string.Empty, x, y - 0.03f),
                unlockLevelText = Kit.Text("Cell" + i + "Unlock", f, string.Empty, x, y - 0.06f),
                newText = Kit.Text("Cell" + i + "New", f, string.Empty, x + 0.05f, y),
                priceText = Kit.Text("Cell" + i + "Price", f, string.Empty, x + 0.03f, y - 0.09f),
                priceIcon = Kit.Text("Cell" + i + "PriceIcon", f, string.Empty, x, y - 0.09f),
                collectedText = Kit.Text("Cell" + i + "Collected", f, string.Empty, x, y - 0.12f),
                equipedText = Kit.Text("Cell" + i + "Equiped", f, string.Empty, x + 0.05f, y - 0.03f),
                repairText = Kit.Text("Cell" + i + "Repair", f, string.Empty, x + 0.05f, y - 0.06f),
            };
            // Only the detail cell gets a name text above and an info text below. The continue
            // keeps it out of the menu grid.
            if (i == 0)
            {
                inv.cells[0].nameText = Kit.Text("ItemName", f, string.Empty, x, y + 0.04f);
                inv.cells[0].infoText = Kit.Text("ItemInfo", f, string.Empty, x, y - 0.15f);
                continue;
            }
            // Neighbours use -1 at the grid edges. For example, k = 0 has left -1, right 1, up -1,
            // down 4; k = 7 has left 6, right -1, up 3, down -1.
            int k = i - 1, col = k % 4;
            inv.menuCells.menuItems[k] = new MenuItem
            {
                text = frame,
                leftIndex = col > 0 ? k - 1 : -1, rightIndex = col < 3 ? k + 1 : -1,
                upIndex = k >= 4 ? k - 4 : -1, downIndex = k < 4 ? k + 4 : -1
            };
        }
        // Links the menus: the shop tabs lead down to the cells, the cells lead up to the tabs and
        // right to the action menu, and the action menu leads back left to the cells.
        inv.shopMenu.menuDown = inv.menuCells;
        inv.menuCells.menuUp = inv.shopMenu;
        inv.menuCells.menuRight = inv.menu;
        inv.menu.menuLeft = inv.menuCells;
        inv.selectedFrame = Kit.Obj("SelectedFrame", ui.transform);
        inv.gameInterface = Kit.Obj("GameInterface");
        // Nothing is selected at first: itemIndex -1 on the detail cell.
        inv.selectedObject = new InventoryObject { itemIndex = -1, cellIndex = 0 };

        InventoryItem knightSword = Item(ui.transform, "Knight Sword", InventoryType.Weapon, 50, null);
        // weaponAmmo 40 matches the sword's shotMax of 40.
        knightSword.weaponIndex = 0; knightSword.weaponAmmo = 40; knightSword.unlockLevel = 1;
        InventoryItem shortBow = Item(ui.transform, "Short Bow", InventoryType.Weapon, 40);
        shortBow.weaponIndex = 1; shortBow.isBow = true; shortBow.unlockLevel = 1;
        InventoryItem arrow = Item(ui.transform, "Arrow", InventoryType.Ammo, 1);
        // maxQuantity 30 matches the bow's shotMax of 30. equipIndex 2 separates arrows from the
        // shields, which use 1.
        arrow.isBowAmmo = true; arrow.maxQuantity = 30; arrow.equipIndex = 2;
        InventoryItem magicStaff = Item(ui.transform, "Magic Staff", InventoryType.Weapon, 5);
        // Priced in BlueDiamond, so its 5 is a diamond price. Most other items keep the default
        // price type.
        magicStaff.weaponIndex = 2; magicStaff.priceType = PriceType.BlueDiamond; magicStaff.unlockLevel = 2;
        InventoryItem lifePotion = Item(ui.transform, "Life Potion Vial", InventoryType.Health, 10, "Adds 20 point of life");
        lifePotion.health = 20; lifePotion.maxQuantity = 5;
        InventoryItem magicPotion = Item(ui.transform, "Magic Potion Vial", InventoryType.Magic, 10, "Adds 20 point of magic");
        magicPotion.magic = 20; magicPotion.maxQuantity = 5;
        InventoryItem oldKey = Item(ui.transform, "Old Key", InventoryType.Key, 5, "Use it to open door");
        oldKey.keyIndex = 1; oldKey.maxQuantity = 3;
        InventoryItem booster = Item(ui.transform, "Power Warrior Potion", InventoryType.Booster, 1);
        booster.bonus = 2; booster.priceType = PriceType.BlueDiamond;
        InventoryItem roundShield = Item(ui.transform, "Round Shield", InventoryType.Armor, 30);
        roundShield.armorIndex = 0; roundShield.equipIndex = 1;
        InventoryItem kiteShield = Item(ui.transform, "Kite Shield", InventoryType.Armor, 60);
        kiteShield.armorIndex = 0; kiteShield.equipIndex = 1; kiteShield.unlockLevel = 3;
        // Entry 0 is a blank item, so real items are numbered 1 to 10. The shop slots below rely
        // on this: 1 is the sword, 2 and 3 are the bow and arrows, 4 is the staff, 5 to 8 are the
        // consumables and key, and 9 and 10 are the shields.
        inv.items = new[] { new InventoryItem { name = string.Empty }, knightSword, shortBow, arrow, magicStaff, lifePotion, magicPotion, oldKey, booster, roundShield, kiteShield };
        inv.meleeShop = new[] { Slot(1, 1) };
        // The arrow slot starts with quantity 10.
        inv.rangedShop = new[] { Slot(2, 1), Slot(3, 2, 10) };
        inv.magicShop = new[] { Slot(4, 1) };
        inv.itemsShop = new[] { Slot(5, 1), Slot(6, 2), Slot(7, 3), Slot(8, 4) };
        inv.armorShop = new[] { Slot(9, 1), Slot(10, 2) };
        inv.inventory = new InventoryObject[8];
        // Eight empty slots (item -1, quantity 0) fill cells 1 to 8, one per grid cell.
        for (int i = 0; i < 8; i++) inv.inventory[i] = Slot(-1, i + 1, 0);

        // The screens over the inventory: more money, repair, bank.
        GameObject more = Kit.Obj("MoreMoney");
        MoreMoneyControl mm = more.AddComponent<MoreMoneyControl>();
        mm.menu = Kit.Menu("MoreMoneyMenu", more.transform, true, 0.4f, 0.4f, 0.05f, "Get", "Back");
        mm.text = Kit.Text("MoreMoneyText", more.transform, string.Empty, 0.4f, 0.6f);
        mm.quantity = Kit.Text("MoreMoneyQuantity", more.transform, string.Empty, 0.4f, 0.55f);
        mm.backgroundMoney = Kit.Obj("BackgroundMoney", more.transform);
        mm.iconMoney = Kit.Text("IconMoney", more.transform, "A", 0.37f, 0.55f).gameObject;
        mm.backgroundDiamonds = Kit.Obj("BackgroundDiamonds", more.transform);
        mm.iconDiamonds = Kit.Text("IconDiamonds", more.transform, "E", 0.37f, 0.55f).gameObject;

        GameObject repair = Kit.Obj("Repair");
        RepairControl rc = repair.AddComponent<RepairControl>();
        rc.priceColor = new Color(1, 0.8f, 0.2f);
        rc.guiObject = repair;
        Kit.Text("RepairTitle", repair.transform, "Repair", 0.4f, 0.7f);
        rc.menu = Kit.Menu("MenuItems", repair.transform, true, 0.4f, 0.6f, 0.06f, "Basic=Repair 25%", "Medium=Repair 50%", "Full=Repair 100%", "Back", "Diamonds=More Diamonds");
        // Each repair option gets a price icon and a price text 0.15 and 0.17 to the right of its
        // label. The label position is read after the menu has placed it.
        foreach (MenuItem item in rc.menu.menuItems)
        {
            Vector3 at = item.text.transform.position;
            Kit.Text("PriceIcon", item.text.transform, string.Empty, at.x + 0.15f, at.y);
            Kit.Text("Price", item.text.transform, string.Empty, at.x + 0.17f, at.y);
        }

        GameObject bank = Kit.Obj("Bank");
        StoreControl store = bank.AddComponent<StoreControl>();
        store.guiObject = bank;
        Kit.Text("BankTitle", bank.transform, "Bank", 0.4f, 0.7f);
        store.menu = Kit.Menu("BankMenu", bank.transform, true, 0.4f, 0.3f, 0.05f, "Back");

        // Messages.
        GameObject msgRoot = Kit.Obj("Messages");
        MessageControl msg = msgRoot.AddComponent<MessageControl>();
        msg.msgObject = Kit.Obj("Message", msgRoot.transform);
        msg.msgObject.AddComponent<AudioSource>();
        msg.msgTile = Kit.Text("MessageTitle", msg.msgObject.transform, string.Empty, 0.4f, 0.5f);
        msg.msgText = Kit.Text("MessageText", msg.msgObject.transform, string.Empty, 0.4f, 0.45f);
        msg.msgBack = Kit.Text("MessageBack", msg.msgObject.transform, string.Empty, 0.38f, 0.52f);
        GameObject area = Kit.Obj("AreaName", msgRoot.transform);
        msg.msgName = Kit.Text("AreaTitle", area.transform, string.Empty, 0.4f, 0.2f);
        msg.msgDungeon = Kit.Text("AreaDungeon", area.transform, string.Empty, 0.4f, 0.17f);

        // The profile with its achievements.
        GameObject profile = Kit.Obj("Profile");
        PlayerProfileControl ppc = profile.AddComponent<PlayerProfileControl>();
        ppc.newCount = Kit.Text("ProfileNew", profile.transform, string.Empty, 0.95f, 0.95f);
        AchievementControl weapons = Achievement(profile.transform, "WeaponHunter", "Collect # different weapons", "Weapon Hunter", 0.1f);
        ppc.achievements = new[] { weapons };
        ppc.weaponsAchievement = weapons;
        ppc.menu = profile.AddComponent<GUIMenuControl>();
        // The profile menu has a single item, which reuses the achievement's button caption text.
        ppc.menu.menuItems = new[] { new MenuItem { text = weapons.buttonCaption } };

        // Templates: enemy, trap, loot, container and opened container.
        GameObject templates = Kit.Obj("Templates", null, 0, -100, 0);
        TemplateControl tc = templates.AddComponent<TemplateControl>();
        // Each template array has one entry at index 0, matching the enemyIndex, trapIndex,
        // lootIndex and container indices set in Level.
        tc.enemyPrefab = new[] { Enemy(templates.transform) };
        tc.trapPrefab = new[] { Prefab(templates.transform, "Arrow Shooting Trap", ScoreType.None) };
        tc.lootPrefab = new[] { Prefab(templates.transform, "Gold Coins", ScoreType.None) };
        // The closed chest counts as ScoreType.Chest; its opened version scores nothing.
        tc.containerPrefab = new[] { Prefab(templates.transform, "Closed Wooden Chest", ScoreType.Chest) };
        tc.openedContainerPrefab = new[] { Prefab(templates.transform, "Old Wooden Chest", ScoreType.None) };

        // Labels.
        Kit.Text("SysInfo", null, string.Empty, 0.01f, 0.1f).gameObject.AddComponent<ShowSysInfo>();
        Kit.Text("PlayLabel", null, "Play", 0.01f, 0.3f).gameObject.AddComponent<LanguageControl>();
        Kit.Text("Flag-en", null, "English", 0.01f, 0.27f).gameObject.AddComponent<LanguageControl>();
        Kit.Text("Flag-ru", null, "Русский", 0.01f, 0.27f).gameObject.AddComponent<LanguageControl>();
        GameObject torch = Kit.Obj("Torch", null, 2, 2, 2);
        torch.AddComponent<AudioSource>();
        torch.AddComponent<SoundPlay>();

        // When withLevel is false, the scene has no sections or portals.
        if (withLevel) Level();
    }

    /// <summary>
    /// Builds one achievement with five tiers. The parallel arrays counts, values, diamond, money
    /// and experience each hold five values, one per tier. Only the first two tiers get ids.
    /// </summary>
    static AchievementControl Achievement(Transform parent, string name, string title, string mastery, float y)
    {
        GameObject root = Kit.Obj(name, parent);
        AchievementControl a = root.AddComponent<AchievementControl>();
        a.achievementObject = Kit.Obj(name + "Panel", root.transform);
        Transform t = a.achievementObject.transform;
        a.title = title;
        a.masteryTitle = mastery;
        a.counts = new[] { 3, 3, 3, 3, 88 };
        a.values = new[] { 1, 1, 1, 1, 1 };
        a.diamond = new[] { 1, 2, 3, 4, 5 };
        a.money = new[] { 10, 20, 30, 40, 50 };
        a.experience = new[] { 50, 100, 150, 200, 250 };
        // For example, "WeaponHunter" gives "achievement_weaponhunter_1" and
        // "achievement_weaponhunter_2".
        a.ids = new[] { "achievement_" + name.ToLowerInvariant() + "_1", "achievement_" + name.ToLowerInvariant() + "_2", string.Empty, string.Empty, string.Empty };
        a.starObjects = new GameObject[5];
        // Five stars at x = 0.70 to 0.74, all on the row's y.
        for (int i = 0; i < 5; i++) a.starObjects[i] = Kit.Text(name + "Star" + i, t, "*", 0.7f + i * 0.01f, y).gameObject;
        a.titleText = Kit.Text(name + "Title", t, string.Empty, 0.5f, y);
        a.barObject = Kit.Obj(name + "Bar", t, 0.76f, y);
        a.barObject.AddComponent<MeshRenderer>();
        a.barControl = a.barObject.AddComponent<GUIBarControl>();
        a.barText = Kit.Text(name + "BarText", a.barObject.transform, string.Empty, 0.76f, y);
        a.buttonObject = Kit.Obj(name + "Button", t);
        a.buttonCaption = Kit.Text(name + "ButtonCaption", a.buttonObject.transform, string.Empty, 0.76f, y);
        a.rewardIcon1 = Kit.Text(name + "RewardIcon1", t, string.Empty, 0.86f, y);
        a.rewardValue1 = Kit.Text(name + "RewardValue1", t, string.Empty, 0.87f, y);
        a.rewardIcon2 = Kit.Text(name + "RewardIcon2", t, string.Empty, 0.92f, y);
        a.rewardValue2 = Kit.Text(name + "RewardValue2", t, string.Empty, 0.93f, y);
        return a;
    }

    /// <summary>
    /// A 1×1×1 block whose collider is raised by 0.5. It is returned inactive, to serve as a
    /// template.
    /// </summary>
    static GameObject Prefab(Transform templates, string name, ScoreType score)
    {
        GameObject go = Kit.Block(name, templates, Vector3.zero, new Vector3(1, 1, 1));
        go.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        go.AddComponent<ScoreControl>().scoreType = score;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds the inactive enemy template: two shots, two preset weapons, movement and scoring.
    /// </summary>
    static GameObject Enemy(Transform templates)
    {
        GameObject e = Kit.Block("Skeleton Warrior Swordsman", templates, Vector3.zero, new Vector3(1, 2, 1), "Default", "Enemy");
        // The body is 2 tall, so its collider centre is raised by 1, half its height.
        e.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        e.SetActive(false);
        e.AddComponent<EnemyControl>();
        WeaponControl w = e.AddComponent<WeaponControl>();
        GameObject claw = Kit.Obj("Claw Shot", e.transform, 0, 1.2f, 0.6f);
        GameObject arrow = Kit.Obj("Bone Arrow", e.transform, 0, 1.2f, 0.6f);
        foreach (GameObject shot in new[] { claw, arrow })
        {
            shot.SetActive(false);
            // The enemy's shots hit both Default and Player.
            shot.AddComponent<WeaponShot>().mask = LayerMask.GetMask("Default", "Player");
        }
        // rangeAttack 8 lies between the claw's range 3 and the bow's range 10.
        e.GetComponent<EnemyControl>().rangeAttack = 8;
        w.weapons = new[]
        {
            new GameWeapon { name = "Claw", shot = claw, enabled = true, melee = true, range = 3, shotMax = 100, shotCount = 100, shotStartTime = 0.5f, shotEndTime = 0.2f, damage = new WeaponDamage { minValue = 5, maxValue = 10 } },
            new GameWeapon { name = "Bone Bow", shot = arrow, enabled = true, ranged = true, range = 10, speed = 15, shotMax = 100, shotCount = 100, shotStartTime = 0.5f, shotEndTime = 0.5f, damage = new WeaponDamage { minValue = 2, maxValue = 4 } }
        };
        // An empty array rather than null, so the enemy has no armor entries.
        w.armors = new GameArmor[0];
        e.AddComponent<MoveControl>().colliderMask = LayerMask.GetMask("Default", "Floor", "Player");
        e.AddComponent<Animator>();
        e.AddComponent<EnemyAnimator>();
        e.AddComponent<ScoreControl>().scoreType = ScoreType.Enemy;
        e.AddComponent<AudioSource>();
        return e;
    }

    /// <summary>
    /// Places an object at (x, 0, z) with a renderer and a score, and returns the added component
    /// so the caller can set its indices.
    /// </summary>
    static T Placeholder<T>(Transform parent, string name, float x, float z, ScoreType score) where T : Component
    {
        GameObject go = Kit.Obj(name, parent, x, 0, z);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ScoreControl>().scoreType = score;
        return go.AddComponent<T>();
    }

    // Section A: the hall with its placeholders and portal A; section B: a room with portal B.
    static void Level()
    {
        GameObject a = Kit.Obj("SectionA");
        // The floor is 20 wide on the Floor layer. The side walls sit at x = ±10.5 and are 1
        // thick.
        Kit.Block("Floor", a.transform, new Vector3(0, -0.5f, 25), new Vector3(20, 1, 70), "Floor");
        Kit.Block("Ceiling", a.transform, new Vector3(0, 4.5f, 25), new Vector3(20, 1, 70));
        Kit.Block("WallLeft", a.transform, new Vector3(-10.5f, 2, 25), new Vector3(1, 4, 70), "Default", "Wall");
        Kit.Block("WallRight", a.transform, new Vector3(10.5f, 2, 25), new Vector3(1, 4, 70), "Default", "Wall");
        Kit.Block("WallBack", a.transform, new Vector3(0, 2, -5.5f), new Vector3(20, 4, 1), "Default", "Wall");
        GameObject door = Kit.Obj("Door", a.transform, 0, 0, 59);
        door.AddComponent<PlayerActionObject>().texts = new[]
        {
            Kit.Text("DoorName", door.transform, "Old Wooden Door", 0.45f, 0.35f),
            Kit.Text("DoorAction", door.transform, "Use key to open it", 0.45f, 0.32f)
        };
        Placeholder<EnemyActivation>(a.transform, "EnemyPlaceholder", 0, 25, ScoreType.None).enemyIndex = 0;
        Placeholder<TemplateActivation>(a.transform, "TrapPlaceholder", 3, 8, ScoreType.None).trapIndex = 0;
        Placeholder<TemplateActivation>(a.transform, "LootPlaceholder", -3, 8, ScoreType.None).lootIndex = 0;
        // The chest placeholder uses container 0 and opened container 0, and scores as a Chest.
        TemplateActivation chest = Placeholder<TemplateActivation>(a.transform, "ChestPlaceholder", 5, 18, ScoreType.Chest);
        chest.containerIndex = 0;
        chest.openedContainerIndex = 0;
        TemplateActivation seen = Placeholder<TemplateActivation>(a.transform, "WatcherPlaceholder", -5, 40, ScoreType.None);
        seen.visibleActivation = true;

        GameObject b = Kit.Obj("SectionB");
        Kit.Block("RoomFloor", b.transform, new Vector3(30, -0.5f, 0), new Vector3(10, 1, 10), "Floor");
        Kit.Block("RoomCeiling", b.transform, new Vector3(30, 4.5f, 0), new Vector3(10, 1, 10));
        // Portal A in section A and portal B in section B each take their own objectPosition and
        // angle: (0, 0, -1) at 0° and (30, 0, 1) at 180°.
        PortalControl portalA = Portal(a.transform, "PortalA", new Vector3(0, 0, -3), new Vector3(0, 0, -1), 0);
        PortalControl portalB = Portal(b.transform, "PortalB", new Vector3(30, 0, -3), new Vector3(30, 0, 1), 180);
        portalA.level = a;
        portalB.level = b;
        // The portals point at each other's GameObjects.
        portalA.nextPortal = portalB.gameObject;
        portalB.nextPortal = portalA.gameObject;
        // Section B starts inactive, so only section A is active at first.
        b.SetActive(false);
    }

    static PortalControl Portal(Transform section, string name, Vector3 pos, Vector3 exit, float angle)
    {
        GameObject go = Kit.Obj(name, section, pos.x, pos.y, pos.z);
        // Ignore Raycast is Unity's built-in layer that raycasts skip under the default mask.
        go.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The box collider is a trigger, so it does not block movement.
        Kit.Box(go, 2, 3, 1, 1.5f).isTrigger = true;
        PortalControl portal = go.AddComponent<PortalControl>();
        portal.objectPosition = exit;
        portal.objectAngle = angle;
        return portal;
    }
}
