using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour
{
	public PlayerControl player;
	public string version = "1.0";
	public int levelIndex;
	public int darkLevelIndex;
	/// <summary>
	/// The tile template of each dungeon.
	/// </summary>
	public int[] dungeonTiles;
	[NonSerialized]
	public static GameManager game;
	internal float timer;
	private bool loaded;
	private int basePower;
	private int baseStrength;
	private int baseAccuracy;
	private int baseMaxLife;

	public static int GetDugeonTiles(int dungeon)
	{
		return (dungeon >= 0 && dungeon < game.dungeonTiles.Length) ? game.dungeonTiles[dungeon] : 0;
	}

	/// <summary>
	/// Stars are saved per level; a dungeon holds 15 levels.
	/// </summary>
	public virtual int GetDungeonStars(int dungeon)
	{
		int stars = 0;
		for (int i = dungeon * 15; i < dungeon * 15 + 15; i++)
		{
			stars += GameFiles.GetInt("stars" + i, 0);
		}
		return stars;
	}

	public virtual void Awake()
	{
		game = this;
	}

	/// <summary>
	/// In the editor's preview the level comes from the editor, and the player starts at its
	/// "PlayerStart", which is hidden meanwhile.
	/// </summary>
	public virtual void Start()
	{
		EditorControl editor = (EditorControl)FindObjectOfType(typeof(EditorControl));
		basePower = player.weapon.power;
		baseStrength = player.weapon.strength;
		baseAccuracy = player.weapon.accuracy;
		baseMaxLife = player.maxLife;
		if (editor != null)
		{
			editor.GetGameLevel();
			GameObject start = editor.level.FindObject("PlayerStart");
			if (start != null)
			{
				player.transform.position = start.transform.position;
				player.transform.rotation = start.transform.rotation;
				start.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The saved game is loaded on the first frame, once every Start has run.
	/// </summary>
	public virtual void Update()
	{
		int seconds;
		if (!loaded)
		{
			loaded = true;
			InventoryControl.LoadInventory();
		}
		seconds = GameUtils.FloatToInt(timer);
		timer += Time.deltaTime;
		if (GameUtils.FloatToInt(timer) > seconds)
		{
			UpdateBonuses(GameUtils.FloatToInt(timer) - seconds);
		}
		if (Input.GetButtonUp("Inventory"))
		{
			ShowInventoryMenu(!InventoryControl.control.gameObject.activeSelf);
		}
	}

	public virtual void OnApplicationQuit()
	{
		InventoryControl.UpdateInventory();
		InventoryControl.SaveInventory();
		player.weapon.Save();
		GameFiles.Save();
	}

	public virtual void ShowInventoryMenu(bool show)
	{
		((PlayerInput)player.GetComponent(typeof(PlayerInput))).enabled = !show;
		InventoryControl.SetActive(show);
	}

	/// <summary>
	/// Runs the bonus timers down by the seconds that passed, then applies the active bonuses to
	/// the player: 1, 7 double the power; 2, 6 the strength; 4, 5 the accuracy; 5, 7 raise the
	/// maximum life to 200; 6 adds 10 defense. Inactive bonuses leave the base values.
	/// </summary>
	public virtual void UpdateBonuses(int seconds)
	{
		WeaponControl weapon = player.weapon;
		BonusControl.RunTimers(seconds);
		weapon.power = (BonusControl.IsBonusActive(1) || BonusControl.IsBonusActive(7)) ? basePower * 2 : basePower;
		weapon.strength = (BonusControl.IsBonusActive(2) || BonusControl.IsBonusActive(6)) ? baseStrength * 2 : baseStrength;
		weapon.accuracy = (BonusControl.IsBonusActive(4) || BonusControl.IsBonusActive(5)) ? baseAccuracy * 2 : baseAccuracy;
		player.maxLife = (BonusControl.IsBonusActive(5) || BonusControl.IsBonusActive(7)) ? 200 : baseMaxLife;
		player.bonusDefense = BonusControl.IsBonusActive(6) ? 10 : 0;
		weapon.UpdatePowerShot();
	}
}
