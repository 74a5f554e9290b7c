// Jobs 11 to 14: weapons and their shots, enemies, placeholders and portals in the game scene.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new scene through Scene.Start, so every test gets a fresh save folder, and
/// the tests run one after another. Scene.Input hands each line to the host in order, and the
/// asserts then read the objects directly.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Both shortcuts read through GameManager.game on every access, so they follow whatever scene
    /// the current test has just started.
    /// </summary>
    static PlayerControl Player { get { return GameManager.game.player; } }
    static WeaponControl Weapon { get { return GameManager.game.player.weapon; } }

    /// <summary>
    /// Copies the first enemy prefab from the template control at the given spot and activates the
    /// copy, so its EnemyControl is ready to use.
    /// </summary>
    static EnemyControl SpawnEnemy(Vector3 at)
    {
        GameObject e = Object.Instantiate(TemplateControl.control.enemyPrefab[0], at, Quaternion.identity);
        e.SetActive(true);
        return (EnemyControl)e.GetComponent(typeof(EnemyControl));
    }

    [Fact]
    public void FireAttacksWithTheCurrentWeaponItsShotsHitAndWearItAndABrokenOneIsDropped()
    {
        Scene.Start();
        InventoryControl.SetPlayerLevel(2);
        foreach (int item in new[] { 1, 2, 4, 9 }) InventoryControl.PickupToInventory(item, 1);
        InventoryControl.PickupToInventory(3, 10);
        EnemyControl enemy = SpawnEnemy(new Vector3(0, 0, 2));
        // The armor is not ready straight after start and becomes ready after "wait 2".
        Assert.False(Weapon.armorReady);
        Scene.Input("wait 2");
        Assert.True(Weapon.armorReady);
        Assert.Equal(0, Weapon.weaponIndex);
        Assert.True(Weapon.armors[0].armorObject.activeSelf);

        // The swing leaves the enemy awake, so inactive is false. It also costs one shot, and the
        // armor shows its Block pose.
        Scene.Input("hold Fire1", "wait 10", "release Fire1", "wait 20");
        Assert.False(enemy.inactive);
        Assert.Equal(39, Weapon.weapons[0].GetShotCount());
        Assert.True(Weapon.armors[0].animator.GetBool("Block"));

        // Walked right up to the left wall, the swing hits it.
        Scene.Input("axis Horizontal -1", "wait 48", "axis Horizontal 0", "axis Vertical 1", "wait 300", "axis Vertical 0", "hold Fire1", "wait 10", "release Fire1", "wait 20");
        Assert.Equal(38, Weapon.weapons[0].GetShotCount());

        // Changing weapon hides the armor object of weapon 0.
        Scene.Input("Next Weapon", "wait 5");
        Assert.Equal(1, Weapon.weaponIndex);
        Assert.False(Weapon.armors[0].armorObject.activeSelf);
        Scene.Input("hold Fire1", "wait 10", "release Fire1", "wait 20");
        Assert.Equal(9, Weapon.weapons[1].GetShotCount());

        // Weapon 2 draws on magic rather than on its own shots, and one use takes magic to 90.
        Scene.Input("Next Weapon", "wait 5", "hold Fire1", "wait 10", "release Fire1", "wait 20");
        Assert.Equal(2, Weapon.weaponIndex);
        Assert.Equal(90, Weapon.GetMagic());

        // From weapon 2 the next weapon wraps round to weapon 0. Setting its count to 1 makes the
        // next swing use its last shot.
        Scene.Input("Next Weapon", "wait 5");
        Weapon.weapons[0].SetShotCount(1);
        Scene.Input("hold Fire1", "wait 10", "release Fire1", "wait 20");
        // Once used up, weapon 0 is disabled and the controller ends on weapon 2.
        Assert.False(Weapon.weapons[0].enabled);
        Assert.Equal(2, Weapon.weaponIndex);
    }

    [Fact]
    public void AnEnemyWakesWhenThePlayerIsNearAndSeenChasesAttacksAndPatrolsWhenThePlayerDies()
    {
        Scene.Start();
        // Standing at z 21 is near enough for the placeholder at z 25 to become an enemy. Once it
        // has, no EnemyActivation is left in the scene.
        Player.transform.position = new Vector3(0, 0, 21);
        Scene.Input("wait 8");
        EnemyControl enemy = Scene.Find<EnemyControl>();
        Assert.Equal(new Vector3(0, 0, 25), enemy.transform.position);
        Assert.Null(Object.FindObjectOfType(typeof(EnemyActivation)));
        Scene.Input("wait 10");
        Assert.False(enemy.inactive);
        Assert.Equal(LayerMask.NameToLayer("Default"), enemy.gameObject.layer);
        Assert.True(enemy.GetComponent<Renderer>().enabled);

        // At a distance the enemy closes in and attacks with weapon 1. Standing 2 units in front
        // of it makes it change to weapon 0.
        Player.transform.position = new Vector3(0, 0, 12);
        Scene.Input("wait 300");
        Assert.True(enemy.transform.position.z < 22);
        Assert.Equal(1, enemy.weapon.weaponIndex);
        Assert.True(Player.GetLife() < 100);
        Player.transform.position = enemy.transform.position + new Vector3(0, 0, -2);
        Scene.Input("wait 100");
        Assert.Equal(0, enemy.weapon.weaponIndex);
        enemy.AddDamage(new WeaponDamage());
        Assert.True(enemy.GetComponent<Animator>().GetBool("Wound"));

        // Once the player's life is 0, the enemy stops attacking and sets its target to (0, 1.5,
        // 25), its start point raised 1.5. It then moves more than 1 unit away from where it was.
        Player.life = 0;
        Vector3 near = enemy.transform.position;
        Scene.Input("wait 100");
        Animator animator = enemy.GetComponent<Animator>();
        Assert.False(animator.GetBool("Attack"));
        Assert.True(animator.GetBool("Move"));
        Assert.Equal(new Vector3(0, 1.5f, 25), enemy.targetPos);
        Assert.True(Vector3.Distance(enemy.transform.position, near) > 1);

        // An enemy placed far below the floor is back above y -1 after 20 waits.
        enemy.transform.position = new Vector3(0, -10, 25);
        Scene.Input("wait 20");
        Assert.True(enemy.transform.position.y > -1);
    }

    [Fact]
    public void PlaceholdersBecomeTheirPrefabsWhenThePlayerComesNear()
    {
        Scene.Start();
        // The watcher placeholder starts hidden.
        GameObject watcher = Scene.Object("WatcherPlaceholder");
        Assert.False(watcher.GetComponent<Renderer>().enabled);
        // From z 8, the trap and coin placeholders at z 8 and the chest one at z 18 are all
        // replaced. Each object keeps its position, and the trap keeps its parent SectionA.
        Player.transform.position = new Vector3(0, 0, 8);
        Scene.Input("wait 8");
        GameObject trap = Scene.Object("Arrow Shooting Trap"), chest = Scene.Object("Closed Wooden Chest");
        Assert.Equal(new Vector3(3, 0, 8), trap.transform.position);
        Assert.Equal("SectionA", trap.transform.parent.name);
        Assert.True(trap.activeSelf);
        Assert.Equal(new Vector3(-3, 0, 8), Scene.Object("Gold Coins").transform.position);
        Assert.Equal(new Vector3(5, 0, 18), chest.transform.position);
        Assert.DoesNotContain(EngineHost.AllObjects(), go => go.name == "TrapPlaceholder" || go.name == "ChestPlaceholder");

        // Near the watcher, it turns its own renderer on and disables its TemplateActivation
        // instead of being replaced.
        Player.transform.position = new Vector3(-5, 0, 30);
        Scene.Input("wait 8");
        Assert.True(watcher.GetComponent<Renderer>().enabled);
        Assert.False(watcher.GetComponent<TemplateActivation>().enabled);
    }

    [Fact]
    public void WalkingIntoAPortalMovesThePlayerToTheLinkedOneWithInputOffMeanwhile()
    {
        Scene.Start();
        PlayerInput input = Player.GetComponent<PlayerInput>();
        // Backing into the portal turns player input off. After 150 waits input is back on and the
        // player stands at the linked point facing 180 degrees. SectionB is then active and
        // SectionA is not.
        Scene.Input("axis Vertical -1", "wait 30", "axis Vertical 0");
        Assert.False(input.enabled);
        Scene.Input("wait 150");
        Assert.True(input.enabled);
        Assert.Equal(new Vector3(30, 0.01f, 1), Player.transform.position);
        Assert.Equal(180, Player.transform.eulerAngles.y, 1);
        Assert.True(Scene.Object("SectionB").activeSelf);
        Assert.False(Scene.Object("SectionA").activeSelf);
    }

    [Fact]
    public void ChangingWeaponsIsLockedWhileAChangeRunsAndGoesInOrder()
    {
        Scene.Start();
        foreach (GameWeapon w in Weapon.weapons) { w.enabled = true; w.SetShotCount(5); }
        // While ready is false, neither NextWeapon nor ChangeWeapon changes anything, and the
        // index stays at -1.
        Weapon.ready = false;
        Weapon.NextWeapon();
        Weapon.StartCoroutine(Weapon.ChangeWeapon(1));
        Assert.Equal(-1, Weapon.weaponIndex);
        Weapon.ready = true;
        Weapon.NextWeapon();
        Assert.Equal(0, Weapon.weaponIndex);
        // This ChangeWeapon(2) starts while the change to weapon 0 is still running, so it is
        // ignored. Three waits later the index is still 0.
        Weapon.StartCoroutine(Weapon.ChangeWeapon(2));
        Scene.Input("wait 3");
        Assert.Equal(0, Weapon.weaponIndex);
        Assert.True(Weapon.ready);
        Weapon.NextWeapon();
        Scene.Input("wait 5");
        Assert.Equal(1, Weapon.weaponIndex);
        // With weapon 0 disabled, NextBestWeapon moves from 1 to 2. NextWeapon from 2 then wraps
        // round, skips the disabled weapon 0 and lands on 1.
        Weapon.weapons[0].enabled = false;
        Weapon.NextBestWeapon();
        Scene.Input("wait 5");
        Assert.Equal(2, Weapon.weaponIndex);
        Weapon.NextWeapon();
        Scene.Input("wait 5");
        Assert.Equal(1, Weapon.weaponIndex);

        // Without animations the weapon left is put away at once.
        Weapon.animate = false;
        Weapon.Init();
        foreach (GameWeapon w in Weapon.weapons) { w.enabled = true; w.SetShotCount(5); }
        Weapon.NextWeapon();
        Weapon.NextWeapon();
        Assert.Equal(1, Weapon.weaponIndex);
        Assert.False(Weapon.weapons[0].weapon.activeSelf);
    }

    [Fact]
    public void AmmoAndMagicStopAtTheirLimitsAndPowerFollowsTheWeaponKind()
    {
        Scene.Start();
        // Magic starts at its limit, so adding 10 fails. Taking 95 and then 10 stops at 0 instead
        // of going below it, and a further -1 fails.
        Assert.False(Weapon.AddMagic(10));
        Assert.True(Weapon.AddMagic(-95));
        Assert.True(Weapon.AddMagic(-10));
        Assert.Equal(0, Weapon.GetMagic());
        Assert.False(Weapon.AddMagic(-1));
        // Weapon 1 holds at most 30 shots, so adding 50 fills it to 30 and adding 1 more fails.
        // Ammo for weapon 2 goes to magic. Index 5 is refused.
        Assert.True(Weapon.AddWeaponAmmo(1, 50));
        Assert.Equal(30, Weapon.weapons[1].GetShotCount());
        Assert.False(Weapon.AddWeaponAmmo(1, 1));
        Assert.True(Weapon.AddWeaponAmmo(2, 30));
        Assert.Equal(30, Weapon.GetMagic());
        Assert.False(Weapon.AddWeaponAmmo(5, 1));

        Weapon.strength = 3; Weapon.accuracy = 4; Weapon.power = 5;
        int[] powers = new int[3];
        // The power shot comes from strength for weapon 0, accuracy for weapon 1 and power for
        // weapon 2, giving 3, 4 and 5.
        for (int i = 0; i < 3; i++) { Weapon.weaponIndex = i; Weapon.UpdatePowerShot(); powers[i] = Weapon.powerShot; }
        Assert.Equal(new[] { 3, 4, 5 }, powers);
    }

    [Fact]
    public void WeaponsAreSavedUnderTheObjectsNameAndLoadedBack()
    {
        Scene.Start();
        InventoryControl.PickupToInventory(1, 1);
        Scene.Input("wait 3");
        Weapon.SetMagic(42);
        Weapon.Save();
        // Keys are built from the object name "Player", so the weapons are stored under
        // Player.weapon0 and the like.
        Assert.Equal(40, GameFiles.GetInt("Player.weapon0.shotCount", -1));
        Assert.True(GameFiles.GetBool("Player.weapon0.unlocked", false));
        Assert.Equal(0, GameFiles.GetInt("Player.weapon.weaponIndex", -1));
        // Init clears the shot count to 0. Load brings back the 40 shots, the 42 magic and index
        // 0.
        Weapon.Init();
        Assert.Equal(0, Weapon.weapons[0].GetShotCount());
        Weapon.Load();
        Scene.Input("wait 2");
        Assert.Equal(42, Weapon.GetMagic());
        Assert.Equal(40, Weapon.weapons[0].GetShotCount());
        Assert.Equal(0, Weapon.weaponIndex);
    }

    [Fact]
    public void AnIdleEnemyWakesOnlyWithinRangeWhenSeenOrVeryNear()
    {
        Scene.Start();
        // The placeholder is removed so that the spawned enemy is the only one counted.
        Object.DestroyImmediate(Scene.Object("EnemyPlaceholder"));
        EnemyControl enemy = SpawnEnemy(new Vector3(0, 0, 40));
        // At 15 units the enemy stays idle with its animator off. At 8 units with the moved wall
        // in between, it still stays idle.
        Player.transform.position = new Vector3(0, 0, 25);
        Scene.Input("wait 12");
        Assert.True(enemy.inactive);
        Assert.False(enemy.GetComponent<Animator>().enabled);

        Scene.Object("WallBack").transform.position = new Vector3(0, 2, 36);
        Player.transform.position = new Vector3(0, 0, 32);
        Scene.Input("wait 12");
        Assert.True(enemy.inactive);

        // Once distanceActivation is 9, the player at 8 units wakes the enemy even with the wall
        // in between. Destroying the enemy brings the active count back to 0.
        enemy.distanceActivation = 9;
        Scene.Input("wait 12");
        Assert.False(enemy.inactive);
        Assert.Equal(1, EnemyControl.activeEnemyCount);
        Object.DestroyImmediate(enemy.gameObject);
        Assert.Equal(0, EnemyControl.activeEnemyCount);
    }

    [Fact]
    public void AnEnemyThatCannotSeeItsTargetTurnsAsideAtAWall()
    {
        Scene.Start();
        EnemyControl enemy = SpawnEnemy(new Vector3(0, 0, -3));
        Scene.Input("wait 1");
        enemy.Activate(1);
        enemy.UpdateViewPosition();
        enemy.SetTarget(new Vector3(0, 0, -20), 0);
        Quaternion before = enemy.transform.rotation;
        // Facing the wall at -z, MoveToTarget detects a forward collision. It turns the enemy away
        // but leaves its position unchanged.
        enemy.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        enemy.MoveToTarget(true);
        Assert.True(enemy.isCollideForward);
        Assert.NotEqual(Quaternion.LookRotation(new Vector3(0, 0, -1)), enemy.transform.rotation);
        Assert.Equal(new Vector3(0, 0, -3), enemy.transform.position);
    }

    [Fact]
    public void ANewDirectionTurnsTheSmallerComponentAgainstTheLarger()
    {
        Scene.Start();
        EnemyControl enemy = new GameObject("Enemy").AddComponent<EnemyControl>();
        // The smaller component, or x on a tie, takes the larger magnitude with its own sign
        // flipped. For example, (3,0,1) has z as the smaller part, positive, so it becomes
        // (3,0,-3). For (-2,0,2), x becomes 2.
        Assert.Equal(new Vector3(3, 0, -3), enemy.GetNewDir(new Vector3(3, 0, 1)));
        Assert.Equal(new Vector3(3, 0, 3), enemy.GetNewDir(new Vector3(3, 0, -1)));
        Assert.Equal(new Vector3(-3, 0, 3), enemy.GetNewDir(new Vector3(1, 0, 3)));
        Assert.Equal(new Vector3(2, 0, 2), enemy.GetNewDir(new Vector3(-2, 0, 2)));
    }

    static GameObject Placeholder(string name, int difficulty)
    {
        // Both components are added while the object is inactive, so their fields are set before
        // it is activated.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<ScoreControl>().scoreType = ScoreType.Enemy;
        go.AddComponent<TemplateActivation>().difficultyCreation = difficulty;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void RepeatedPlacementsAreThinnedByCreationCountsAndDifficulty()
    {
        Scene.Start();
        // Of seven identical barrels, the first, fourth and seventh are kept and the rest are
        // destroyed. A destroyed object converts to false.
        TemplateActivation.SetMaxCreationCount(3, 1, 0, 1);
        GameObject[] placed = new GameObject[7];
        for (int i = 0; i < 7; i++) placed[i] = Placeholder("Barrel", 0);
        Scene.Input("wait 1");
        Assert.Equal(new[] { true, false, false, true, false, false, true }, placed.Select(go => (bool)go));

        // A placeholder with difficulty 2 has its score type set to None as soon as it is
        // activated. It is gone after one wait.
        GameObject hard = Placeholder("Spikes", 2);
        Assert.Equal(ScoreType.None, hard.GetComponent<ScoreControl>().scoreType);
        Scene.Input("wait 1");
        Assert.False(hard);
    }
}
