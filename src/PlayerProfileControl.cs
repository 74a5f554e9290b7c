/*
 * Keeps the achievements in step with saved reward progress and the game's state. Awake
 * initialises each one, loads its saved reward index and stores this instance in control. Start
 * reports current values and shows them. Update pays an achievement's diamonds, money and
 * experience when its button is selected while it can be collected. The static methods go through
 * control, so they need Awake to have run first.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's achievements: fed from the game, reported to the game service, and their rewards
/// paid when their buttons are selected.
/// </summary>
[Serializable]
public class PlayerProfileControl : MonoBehaviour
{
	public AchievementControl[] achievements;
	public AchievementControl weaponsAchievement;
	public GUIText newCount;
	public GUIMenuControl menu;
	[NonSerialized]
	public static PlayerProfileControl control;

	/// <summary>
	/// The save key of the last reward collected for achievement i.
	/// </summary>
	static string RewardIndexKey(int i)
	{
		// The key depends on the position in the achievements array (index 2 gives
		// "achievement2.rewardIndex"), so reordering the array pairs saved progress with other
		// achievements.
		return "achievement" + i + ".rewardIndex";
	}

	public virtual void Awake()
	{
		control = this;
		for (int i = 0; i < achievements.Length; i++)
		{
			achievements[i].Init();
			achievements[i].rewardIndex = GameFiles.GetInt(RewardIndexKey(i), -1);
		}
	}

	public virtual void Start()
	{
		UpdateAchievements();
		UpdateNewCollectCount();
	}

	public static void UpdateAchievements()
	{
		// The weapons achievement is set from the unlocked weapon count before any achievement is
		// reported, so that count goes out current.
		control.weaponsAchievement.SetValue(GameManager.game.player.weapon.GetUnlockedCount());
		for (int i = 0; i < control.achievements.Length; i++)
		{
			control.achievements[i].UpdateAcievementService();
			control.achievements[i].Show(true);
		}
	}

	public static int AchievementCollectCount()
	{
		int count = 0;
		for (int i = 0; i < control.achievements.Length; i++)
		{
			if (control.achievements[i].IsCollect())
			{
				count++;
			}
		}
		return count;
	}

	public static void UpdateNewCollectCount()
	{
		int count = AchievementCollectCount();
		control.newCount.enabled = count > 0;
		// A count of 3 shows "3"; a count of 0 hides the text and clears it.
		control.newCount.text = (count > 0) ? string.Empty + count : string.Empty;
	}

	public virtual void Update()
	{
		AchievementControl a = null;
		for (int i = 0; i < achievements.Length; i++)
		{
			a = achievements[i];
			if (menu.GetMenuItem(a.buttonCaption.gameObject.name) && a.IsCollect())
			{
				InventoryControl.AddBlueDiamonds(a.GetDiamonds());
				InventoryControl.AddMoney(a.GetMoney());
				InventoryControl.AddXP(a.GetExperience());
				a.UpdateReward();
				GameFiles.SetInt(RewardIndexKey(i), a.rewardIndex);
				a.Show(true);
				// The count is taken again after each payout, so the badge drops as rewards are
				// collected.
				UpdateNewCollectCount();
			}
		}
	}
}
