/*
 * Decides when a placeholder object appears and, once the player is near, replaces it with a
 * prefab from TemplateControl. In Awake, IsRemove thins placeholders using name counters shared by
 * all instances; a removed one is destroyed and its score cleared. SetMaxCreationCount and
 * SetLowLoot set those shared rules and must run before the placeholders awake. FixedUpdate then
 * checks player range every fourth step. It either shows the object once the player is in line of
 * sight, or calls InitPrefab and destroys the placeholder.
 */
using System;
using UnityEngine;

// This is a template script to be used as a base for creating additional enemies/traps/collectibles and NPCs

public class TemplateActivation : MonoBehaviour
{
	[NonSerialized] private static int maxIdelCount = 3;
	[NonSerialized] private static int prefabIndex = -1;
	[NonSerialized] private static int maxCreationCount = 1;
	[NonSerialized] private static int maxInvertCount = 1;
	/// <summary>
	/// Holds the distinct placeholder names seen so far; only the first creationCount entries
	/// count, and past 30 names nothing more is thinned.
	/// </summary>
	[NonSerialized] private static string[] names = {
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty};
	[NonSerialized] private static int[] counts = new int[30];

	public float rangeActivation = 15;
	// Next index variables are used to reference which object(s) to display in the InitPrefab function shown below.
	public int enemyIndex = -1;
	public int containerIndex = -1;
	public int openedContainerIndex = -1;
	public int trapIndex = -1;
	public int lootIndex = -1;
	public bool visibleActivation = false;

	private int idleCount = maxIdelCount;
	private Transform playerTransform = null;
	private Vector3 viewPos = new Vector3(0,0,0);
	private Vector3 targetPos = new Vector3(0,0,0);
	private Vector3 targetDir = new Vector3(0,0,1);
	private float targetDistance = 0;
	private LayerMask maskVisible;
	private int visibleFlag = 0;

	public bool invertCreation = false;
	public bool raiseMinCreation = false;
	public int minCreationCount = 1;
	public int difficultyCreation = 0;

	/// <summary>
	/// Number of distinct names registered; resetting it to 0 makes old entries get overwritten.
	/// </summary>
	[NonSerialized] private static int creationCount = 0;
	[NonSerialized] private static int deltaCreationCount = 0;
	[NonSerialized] private static int difficulty = 0;
	[NonSerialized] private static bool lowLoot = false;

	private bool createOpenedContainer = false;

	public static void SetLowLoot(bool yes)
	{
		lowLoot = yes;
	}

	/// <summary>
	/// Resets the name registry so the new limits apply from the next placeholder onward.
	/// </summary>
	public static void SetMaxCreationCount(int c, int ic, int dc, int d)
	{
		maxCreationCount = c;
		maxInvertCount = ic;
		deltaCreationCount = dc;
		creationCount = 0;
		difficulty = d;
	}

	/// <summary>
	/// Returns true to remove the object. With minCreationCount 1 and a limit of 3, a name's
	/// counter goes 0, 1, 2, 3→0, so objects 1, 4, 7 are kept and the rest removed. With
	/// minCreationCount 2, the first two are kept before the cycle starts.
	/// </summary>
	bool IsRemove(string n)
	{
		int i, j, c;

		if( creationCount >= names.Length )
			return false;

		if( difficultyCreation > difficulty )
			return true;

		if( (lootIndex >= 0) && lowLoot && (UnityEngine.Random.Range(0,1.0f) < 0.3f) )
			return true;

		createOpenedContainer = false;

		// The container stays, but it gives no score and InitPrefab uses the opened-container
		// prefab.
		if( (containerIndex >= 0) && lowLoot && (UnityEngine.Random.Range(0,1.0f) < 0.3f) )
		{
			( GetComponent( typeof(ScoreControl) ) as ScoreControl ).scoreType = ScoreType.None;
			createOpenedContainer = true;

			return false;
		}

		j = creationCount;
		i = 0;

		while( i < creationCount )
		{
			if ( names[i] == n )
			{
				j = i;
				break;
			}

			i++;
		}

		// First time this name is seen: register it and start its counter below zero, so the first
		// minCreationCount objects are kept.
		if( j == creationCount )
		{
			creationCount++;
			names[j] = n;

			if( raiseMinCreation )
				minCreationCount += deltaCreationCount;

			if( minCreationCount == 0 )
				counts[j] = 0;
			else
				counts[j] = -minCreationCount;
		}

		counts[j]++;

		if( invertCreation )
			c = maxInvertCount;
		else
			c = maxCreationCount;

		if( (counts[j] > 0) && (counts[j] < c) )
			return true;

		// Reaching the limit keeps this object and restarts the cycle.
		if( counts[j] == c )
			counts[j] = 0;

		return false;
	}

	bool TryCreateObject()
	{
		if( IsRemove( gameObject.name ) )
		{
			( GetComponent( typeof(ScoreControl) ) as ScoreControl ).scoreType = ScoreType.None;
			Destroy( gameObject );

			return false;
		}

		return true;
	}

	public virtual void Awake()
	{
		if( !TryCreateObject() )
			return;

		if( visibleActivation )
		{
			rangeActivation = 25;
			SetVisible( false );
		}

		// Squared once here so FixedUpdate can compare against sqrMagnitude; 15 becomes 225.
		rangeActivation *= rangeActivation;
		// Line-of-sight origin: one local unit above the object, in world space.
		viewPos = transform.TransformPoint( new Vector3(0,1,0) );
		maskVisible = LayerMask.GetMask( new string[] { "Default", "Floor", "Player" } );
	}

	public virtual void Start()
	{
		playerTransform = GameManager.game.player.gameObject.transform;
	}

	// Within the activation radius the object either becomes visible or is replaced by its prefab.
	public virtual void FixedUpdate()
	{
		// The range test runs on one fixed step out of every maxIdelCount + 1, that is, every
		// fourth.
		if( idleCount > 0 )
		{
			idleCount--;
			return;
		}

		idleCount = maxIdelCount;

		if( (playerTransform.position - transform.position).sqrMagnitude > rangeActivation )
			return;

		if( visibleActivation )
		{
			if( TestVisible() )
			{
				SetVisible( true );
				// Disabling stops further checks, so an object shown once stays shown.
				enabled = false;
			}
		}
		else
		{
			InitPrefab();
			Destroy( gameObject );
		}
	}

	bool TestVisible()
	{
		RaycastHit hit;
		bool retValue;

		if( !visibleActivation )
		{
			retValue = true;
		}
		else 
		{
			targetPos = playerTransform.position;
			targetPos.y += 1;
			targetDir = targetPos - viewPos;
			targetDistance = targetDir.magnitude;

			// Visible only if the first hit on these layers, aimed one unit above the player's
			// feet, is tagged Player; walls or floor in between block it.
			retValue = Physics.Raycast( viewPos, targetDir, out hit, targetDistance, maskVisible ) && hit.collider.gameObject.CompareTag( "Player" );
		}

		return retValue;
	}

	void SetVisible( bool v )
	{
		// visibleFlag starts at 0, so the first call always applies; repeated calls with the same
		// state are skipped.
		int i = v? 1: -1;

		if( visibleFlag == i )
			return;
		visibleFlag = i;

		GameUtils.SetVisible( gameObject, visibleFlag == 1 );
	}

	// Instantiate the selected prefab.  Created prefab has the same parent as this gameObject.
	void InitPrefab()
	{
		GameObject instance_object = null;
		GameObject original_object = null;
		GameObject[] goArr = null;
		int i;

		// Trap wins over loot, loot over container, and the enemy list is the fallback.
		if( trapIndex >= 0 )
		{
			i = trapIndex;
			goArr = TemplateControl.control.trapPrefab;
		}
		else if( lootIndex >= 0 )
		{
			i = lootIndex;
			goArr = TemplateControl.control.lootPrefab;
		}
		else if( containerIndex >= 0 )
		{
			if( createOpenedContainer )
			{
				i = openedContainerIndex;
				goArr = TemplateControl.control.openedContainerPrefab;
			}
			else
			{
				i = containerIndex;
				goArr = TemplateControl.control.containerPrefab;
			}
		}
		else
		{
			// A static prefabIndex set through SetPrefabIndex overrides enemyIndex for every enemy
			// placeholder.
			if( prefabIndex >= 0 )
				i = prefabIndex;
			else
				i = enemyIndex;
			goArr = TemplateControl.control.enemyPrefab;
		}

		// An out-of-range index is clamped to the first or last prefab instead of failing.
		if( i < 0 )
			i = 0;
		else if( i > goArr.Length-1 )
			i = goArr.Length-1;

		original_object = goArr[i];
		instance_object = Instantiate( original_object, transform.position, transform.rotation );
		instance_object.transform.parent = transform.parent;
		instance_object.layer = original_object.layer;
		instance_object.name = original_object.name;
		instance_object.SetActive( true );
	}

	public static void SetPrefabIndex( int i )
	{
		prefabIndex = i;
	}

	public virtual void Main() {  }
}
