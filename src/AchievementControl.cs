/*
 * Tracks one tiered achievement and draws its panel. SetValue walks a raw progress number through
 * a flat run of steps, and each step belongs to a tier whose target and rewards come from the
 * per-tier arrays. Init must run once first, because it lowers every configured table entry by one
 * and the getters add that one back. completedIndex and rewardIndex together decide whether
 * rewards are waiting. FillReward sums those rewards, and UpdateGUI picks the title, stars, bar or
 * button and reward labels.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class AchievementControl : MonoBehaviour
{
	public GameObject achievementObject;
	public GameObject[] starObjects;
	public GUIText titleText;
	public GameObject barObject;
	public GUIBarControl barControl;
	public GUIText barText;
	public GameObject buttonObject;
	public GUIText buttonCaption;
	public GUIText rewardIcon1;
	public GUIText rewardValue1;
	public GUIText rewardIcon2;
	public GUIText rewardValue2;
	public GUIText countText;
	[NonSerialized]
	public static int maxLength = 100;
	public string title;
	public string masteryTitle;
	public bool absoluteValues;
	public string[] ids = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	/// <summary>
	/// These per-tier tables are indexed by the tier that GetIndex returns. After Init, each of
	/// these tables, counts included, holds the configured number minus one.
	/// </summary>
	public int[] values = new int[5];
	public int[] counts = new int[]{15, 50, 20, 14, 1};
	public int[] diamond = new int[5];
	public int[] money = new int[5];
	public int[] experience = new int[5];
	/// <summary>
	/// Flat index of the last finished step, or -1 when none is finished. rewardIndex is the last
	/// step whose reward was collected.
	/// </summary>
	public int completedIndex = -1;
	public int rewardIndex = -1;
	private int count;
	private int stars;
	private int value;
	private int maxValue;
	/// <summary>
	/// Reward sums are stored minus one, so -1 means nothing; the private getters add the one back.
	/// </summary>
	private int rewardDiamonds = -1;
	private int rewardMoney = -1;
	private int rewardXP = -1;
	private bool inited;
	
	private int GetRewardDiamonds()
	{
		return this.rewardDiamonds + 1;
	}
	
	private int GetRewardMoney()
	{
		return this.rewardMoney + 1;
	}
	
	private int GetRewardXP()
	{
		return this.rewardXP + 1;
	}
	
	/// <summary>
	/// Maps a flat step index to its tier, where tier i spans counts[i] + 1 steps (the configured
	/// count after Init). With the defaults 15, 50, 20, 14, 1, steps 0-14 give tier 0, step 15
	/// gives tier 1 and step 65 gives tier 2. Negative indices come back unchanged, and indices
	/// past the end give the last tier.
	/// </summary>
	private int GetIndex( int ci )
	{
		int i;
		int count;
		if ( ci < 0 )
		{
			return ci;
		}
		for ( i = 0; i < this.counts.Length; i++ )
		{
			count = this.counts[i] + 1;
			if ( ci < count )
			{
				return i;
			}
			ci -= count;
		}
		return this.counts.Length - 1;
	}
	
	/// <summary>
	/// Clears progress and rewards but leaves inited and the lowered tables as they are, so a later
	/// Init does nothing.
	/// </summary>
	public virtual void Reset()
	{
		this.completedIndex = -1;
		this.rewardIndex = -1;
		this.stars = 0;
		this.value = 0;
		this.maxValue = 0;
		this.rewardDiamonds = -1;
		this.rewardMoney = -1;
		this.rewardXP = -1;
	}
	
	public virtual void Init()
	{
		if ( this.inited == true )
		{
			return;
		}
		int i;
		for ( i = 0; i < this.values.Length; i++ )
		{
			this.values[i]--;
		}
		for ( i = 0; i < this.diamond.Length; i++ )
		{
			this.diamond[i]--;
		}
		for ( i = 0; i < this.money.Length; i++ )
		{
			this.money[i]--;
		}
		for ( i = 0; i < this.experience.Length; i++ )
		{
			this.experience[i]--;
		}
		for ( i = 0; i < this.counts.Length; i++ )
		{
			this.counts[i]--;
		}
		this.barControl.Init();
		this.inited = true;
	}
	
	public virtual void Show( bool yes )
	{
		this.achievementObject.SetActive( yes );
		this.UpdateGUI();
	}
	
	/// <summary>
	/// Walks the steps in order and marks each one whose target the value reaches. In relative mode
	/// each target is spent, leaving value as the progress inside the current step. With a tier
	/// target of 10 and newValue 25, steps 0 and 1 complete, value ends at 5, maxValue is 10 and
	/// stars is 1. completedIndex only grows here.
	/// </summary>
	public virtual void SetValue( int newValue )
	{
		int index = 0;
		this.value = newValue;
		for ( int i = 0; i < maxLength; i++ )
		{
			if ( this.value < this.GetValues( i ) )
			{
				index = i;
				break;
			}
			if ( this.completedIndex < i )
			{
				this.completedIndex = i;
			}
			if ( this.absoluteValues == false )
			{
				this.value -= this.GetValues( i );
			}
		}
		// GetIndex(-1) is -1, so when no step is finished stars is 0.
		this.stars = this.GetIndex( this.completedIndex ) + 1;
		// If every step was reached the loop never breaks, so index stays 0 and maxValue falls
		// back to the first tier's target.
		this.maxValue = this.GetValues( index );
		this.FillReward();
	}
	
	/// <summary>
	/// While rewards are pending, this sums steps rewardIndex + 1 through completedIndex; otherwise
	/// it previews only step completedIndex + 1. With 2 diamonds configured per step and two
	/// pending steps, rewardDiamonds ends at -1 + 2 + 2 = 3 and GetRewardDiamonds returns 4.
	/// </summary>
	private void FillReward()
	{
		int index;
		int startIndex;
		int endIndex;
		if ( this.IsCollect() == true )
		{
			startIndex = this.rewardIndex + 1;
			endIndex = this.completedIndex + 1;
		}
		else
		{
			startIndex = this.completedIndex + 1;
			endIndex = this.completedIndex + 2;
		}
		this.rewardDiamonds = -1;
		this.rewardMoney = -1;
		this.rewardXP = -1;
		for ( int i = startIndex; i < endIndex; i++ )
		{
			index = this.GetIndex( i );
			if ( index < this.diamond.Length )
			{
				this.rewardDiamonds += this.diamond[index] + 1;
			}
			if ( index < this.money.Length )
			{
				this.rewardMoney += this.money[index] + 1;
			}
			if ( index < this.experience.Length )
			{
				this.rewardXP += this.experience[index] + 1;
			}
		}
	}
	
	/// <summary>
	/// Marks every finished step as collected, so IsCollect turns false and the reward switches to
	/// a preview of the next step.
	/// </summary>
	public virtual void UpdateReward()
	{
		this.rewardIndex = this.completedIndex;
		this.FillReward();
	}
	
	public virtual void UpdateAcievementService()
	{
		// GetIndex(completedIndex + 1) is the tier of the next unfinished step, so only the ids of
		// tiers left behind are unlocked; after the last step every tier is. Empty ids are skipped.
		int tiers = ( this.completedIndex == maxLength - 1 ) ? this.counts.Length : this.GetIndex( this.completedIndex + 1 );
		for ( int i = 0; i < tiers && i < this.ids.Length; i++ )
		{
			if ( this.ids[i] != string.Empty )
			{
				AndroidGameServices.UnlockAchievement( this.ids[i] );
			}
		}
	}
	
	public virtual bool IsCollect()
	{
		return this.rewardIndex != this.completedIndex;
	}
	
	/// <summary>
	/// True only once the last step is finished and its rewards are collected.
	/// </summary>
	public virtual bool IsCompleted()
	{
		bool result = this.completedIndex == maxLength - 1;
		if ( result == true )
		{
			result = !this.IsCollect();
		}
		return result;
	}
	
	/// <summary>
	/// Target of step i, taken from its tier; a negative or out-of-range tier gives 0.
	/// </summary>
	public virtual int GetValues( int i )
	{
		i = this.GetIndex( i );
		return ( i >= 0 && i < this.values.Length ) ? ( this.values[i] + 1 ) : 0;
	}
	
	/// <summary>
	/// These report the sums from the last FillReward, and only while rewards are pending.
	/// </summary>
	public virtual int GetDiamonds()
	{
		return ( this.IsCollect() != true ) ? 0 : this.GetRewardDiamonds();
	}
	
	public virtual int GetMoney()
	{
		return ( this.IsCollect() != true ) ? 0 : this.GetRewardMoney();
	}
	
	public virtual int GetExperience()
	{
		return ( this.IsCollect() != true ) ? 0 : this.GetRewardXP();
	}
	
	/// <summary>
	/// Joins the translated mastery title, a space and the number of finished steps.
	/// </summary>
	public virtual string GetMasteryName()
	{
		return RuntimeServices.op_Addition( RuntimeServices.op_Addition( LanguageControl.Translate( this.masteryTitle ), " " ), ( this.completedIndex + 1 ) );
	}
	
	private void UpdateGUI()
	{
		if ( this.IsCompleted() == true || this.IsCollect() == true )
		{
			this.titleText.text = this.GetMasteryName();
		}
		else
		{
			// The translated title must hold a '#'; the text is split there and the current step's
			// target goes in between.
			string[] t = LanguageControl.Translate( this.title ).Split( "#"[0] );
			this.titleText.text = RuntimeServices.op_Addition( RuntimeServices.op_Addition( t[0], this.maxValue ), t[1] );
		}
		for ( int i = 0; i < this.starObjects.Length; i++ )
		{
			this.starObjects[i].SetActive( i < this.stars );
		}
		if ( this.IsCompleted() == true )
		{
			this.buttonObject.SetActive( true );
			this.barObject.SetActive( false );
			this.buttonCaption.text = LanguageControl.Translate( "Completed" );
		}
		else
		{
			if ( this.IsCollect() == true )
			{
				this.buttonObject.SetActive( true );
				this.barObject.SetActive( false );
				this.buttonCaption.text = LanguageControl.Translate( "Get Reward" );
			}
			else
			{
				this.barObject.SetActive( true );
				this.buttonObject.SetActive( false );
				this.barText.text = RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( string.Empty, GameUtils.LongFloatToStr( this.value ) ), "/" ), GameUtils.LongFloatToStr( this.maxValue ) );
				// Percent is value over maxValue, so 5 of 10 scales the bar to 50.
				this.barControl.ScaleProgressBar( ( ( 100f * this.value ) / this.maxValue ) );
			}
		}
		// A completed achievement hides all four reward labels, since the branches below only set
		// text or hide more.
		this.rewardIcon1.enabled = ( this.IsCompleted() != true );
		this.rewardValue1.enabled = ( this.IsCompleted() != true );
		this.rewardIcon2.enabled = ( this.IsCompleted() != true );
		this.rewardValue2.enabled = ( this.IsCompleted() != true );
		this.FillReward();
		// Two labels show the first pair that matches, in the order diamonds+money, diamonds+XP,
		// money+XP, so with all three XP is left out. Otherwise a single label shows diamonds,
		// then XP, then money, or both labels stay hidden.
		if ( this.GetRewardDiamonds() > 0 && this.GetRewardMoney() > 0 )
		{
			this.rewardIcon1.text = "E";
			this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardDiamonds() );
			this.rewardIcon2.text = "A";
			this.rewardValue2.text = RuntimeServices.op_Addition( " ", this.GetRewardMoney() );
		}
		else
		{
			if ( this.GetRewardDiamonds() > 0 && this.GetRewardXP() > 0 )
			{
				this.rewardIcon1.text = "E";
				this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardDiamonds() );
				this.rewardIcon2.text = "H";
				this.rewardValue2.text = RuntimeServices.op_Addition( " ", this.GetRewardXP() );
			}
			else
			{
				if ( this.GetRewardXP() > 0 && this.GetRewardMoney() > 0 )
				{
					this.rewardIcon1.text = "A";
					this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardMoney() );
					this.rewardIcon2.text = "H";
					this.rewardValue2.text = RuntimeServices.op_Addition( " ", this.GetRewardXP() );
				}
				else
				{
					this.rewardIcon2.enabled = false;
					this.rewardValue2.enabled = false;
					if ( this.GetRewardDiamonds() > 0 )
					{
						this.rewardIcon1.text = "E";
						this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardDiamonds() );
					}
					else
					{
						if ( this.GetRewardXP() > 0 )
						{
							this.rewardIcon1.text = "H";
							this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardXP() );
						}
						else
						{
							if ( this.GetRewardMoney() > 0 )
							{
								this.rewardIcon1.text = "A";
								this.rewardValue1.text = RuntimeServices.op_Addition( " ", this.GetRewardMoney() );
							}
							else
							{
								this.rewardIcon1.enabled = false;
								this.rewardValue1.enabled = false;
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
	/// <summary>
	/// Sets the same defaults as the field initializers: five tiers, empty ids, no rewards, nothing
	/// finished.
	/// </summary>
	public AchievementControl()
	{
		this.counts = new int[]{15, 50, 20, 14, 1};
		this.ids = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		this.values = new int[5];
		this.diamond = new int[5];
		this.money = new int[5];
		this.experience = new int[5];
		this.completedIndex = -1;
		this.rewardIndex = -1;
		this.rewardDiamonds = -1;
		this.rewardMoney = -1;
		this.rewardXP = -1;
	}
}
