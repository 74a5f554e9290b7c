/*
 * Queues up to five title-and-text messages in static arrays and shows them one at a time through
 * a single scene instance. Awake registers that instance, and it stays disabled until ShowMessage
 * queues something. Each message waits constShowDelay seconds; Update then copies the queue head
 * into the GUI texts, sizes the background, plays a sound and shifts the queue, and hides the
 * message after constShowTime seconds. Pause freezes this cycle, and ShowName separately times how
 * long a name panel stays visible after Reset.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class MessageControl : MonoBehaviour
{
	public GameObject msgObject;
	public GUIText msgTile;
	public GUIText msgText;
	public GUIText msgName;
	public GUIText msgBack;
	public GUIText msgDungeon;
	[NonSerialized]
	public static bool isShowMessage;
	[NonSerialized]
	static float nameTime = -1;
	[NonSerialized]
	static float constNameTime = 15f;
	[NonSerialized]
	static float showDelay;
	[NonSerialized]
	static float showTime;
	[NonSerialized]
	static float constShowDelay = 1f;
	[NonSerialized]
	static float constShowTime = 3f;
	/// <summary>
	/// Slots 0 to msgCount-1 hold pending messages in arrival order, and titles and textes share
	/// the same indices.
	/// </summary>
	[NonSerialized]
	static string[] titles = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	[NonSerialized]
	static string[] textes = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	[NonSerialized]
	static MessageControl control;
	[NonSerialized]
	static bool isPause;
	[NonSerialized]
	static int msgCount;
	[NonSerialized]
	static int maxMsgCount = 5;
	[NonSerialized]
	static string levelUpStr1 = "Level Up";
	[NonSerialized]
	static string levelUpStr2 = "You have reached level";
	[NonSerialized]
	static string NewItemsStr = "Get New Items";
	[NonSerialized]
	static string AwardStr = "Award";
	[NonSerialized]
	static string RewardStr = "Get Reward";
	[NonSerialized]
	static string AchievementStr = "New Achievement";
  	
  	public static void ShowLevelUpMessage (int playerLevel, bool newItems)
	{
		string str = null;
		
		str = RuntimeServices.op_Addition (RuntimeServices.op_Addition (LanguageControl.Translate (levelUpStr2), " "), playerLevel);
		
		if (newItems)
			str = RuntimeServices.op_Addition (RuntimeServices.op_Addition (str, "\n"), LanguageControl.Translate (NewItemsStr));

		ShowMessage (LanguageControl.Translate (levelUpStr1), str);
	}
  
  	public static void ShowAwardMessage (string medalName)
	{
  		ShowMessage (LanguageControl.Translate (AwardStr), medalName);
  	}
  
  	public static void ShowAchievementMessage ()
	{
  		ShowMessage (LanguageControl.Translate (AchievementStr), LanguageControl.Translate (RewardStr));
  	}
  
  	public static void Pause (bool p)
	{
		isPause = p;
		
		if (p && control != null)
			control.msgObject.SetActive (false);
		else if (isShowMessage && control != null)
			control.msgObject.SetActive (true);
	}

  	public static void Reset ()
	{
  		// A negative nameTime marks a pending start, and the next ShowName call flips it to +15
  		// seconds.
  		nameTime = -constNameTime;
  	}

  	public static void ShowName (string n, string d)
	{
  		// Positive values count down on each call and clamp to 0, which keeps the panel hidden
  		// until the next Reset. The initial -1 means the first call before any Reset shows the
  		// panel for one second.
  		if (nameTime >= 0)
		{
  			if (nameTime > 0)
			{
	  			nameTime -= Time.deltaTime;
	  			
				if (nameTime < 0)
		  			nameTime = 0;
			}
  		}
		else
	  		nameTime = -nameTime;
  	
  		if (control != null)
		{
  			control.msgName.transform.parent.gameObject.SetActive (n != string.Empty && nameTime > 0);
			control.msgName.text = n;
			
			control.msgDungeon.text = d;
		}
  	}
  
	public static void ShowMessage (string t, string m)
	{
		// When five messages are already pending, the new one is dropped.
		if (msgCount < maxMsgCount)
		{
			titles[msgCount] = t;
			textes[msgCount] = m;
			
			// Timers restart only for a fresh cycle. A message added while another is on screen
			// waits until Update restarts the timers after the current one expires.
			if (msgCount == 0 && !isShowMessage)
			{
				showDelay = constShowDelay;
				showTime = constShowTime;
			}
			
			msgCount++;
			
			if (control != null)
				control.enabled = true;
		}
	}
  
	public virtual void Awake ()
	{
		control = this;
		msgObject.SetActive (false);
		enabled = false;
	}
  
	public virtual void Update ()
	{
		int lineBreaks;
		int i;
		string s;
		
		// Returning early freezes showDelay and showTime while paused.
		if (isPause)
			return;
			
		if (showDelay <= 0)
    	{
			// showTime still equals its full value only on the first frame after the delay, so the
			// queue head is taken exactly once per message.
			if (showTime == constShowTime)
			{
				msgTile.text = titles[0];
				s = textes[0];
				msgText.text = s;
				
				// Line breaks in the text decide the background height, e.g. "a\nb" splits into 2
				// parts, giving lineBreaks = 1.
				lineBreaks = s.Split ("\n"[0]).Length - 1;
				msgBack.text = GetMsgBack (lineBreaks);
			
				msgObject.SetActive (true);
				isShowMessage = true;
				
				SoundControl.PlayEffects (msgObject);
				
				for (i = 1; i < msgCount; i++)
				{
					titles[i - 1] = titles[i];
					textes[i - 1] = textes[i];
				}
				
				msgCount--;
			}
			
			if (showTime <= 0 && msgCount == 0)
				enabled = false;
			else
			{
				showTime -= Time.deltaTime;
				
				if (showTime <= 0)
				{
					// Restarting both timers here makes the next pending message wait another
					// second before it appears.
					if (msgCount > 0)
					{
						showDelay = constShowDelay;
						showTime = constShowTime;
					}
					
					msgObject.SetActive (false);
					isShowMessage = false;
				}
			}
		}
		else
			showDelay -= Time.deltaTime;
	}
  
	string GetMsgBack (int count)
	{
		int i;
		string str = "LBBBBBBBBBBBBBBBBD\n";
		
		// There is one more middle row than there are line breaks, so lineBreaks = 1 gives two
		// middle rows between the top and bottom rows.
		count++;
		
		for (i = 0; i < count; i++)
			str = RuntimeServices.op_Addition (str, "MFFFFFFFFFFFFFFFFN\n");
		
		return RuntimeServices.op_Addition (str, "PJJJJJJJJJJJJJJJJH");
	}
}
