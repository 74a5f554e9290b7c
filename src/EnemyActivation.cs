using UnityEngine;

[System.Serializable]
public class EnemyActivation : MonoBehaviour
{
	public float rangeActivation = 15f;
	/// <summary>
	/// A negative value makes InitPrefab use the shared index from SetPrefabIndex; either index is
	/// then clamped into the bounds of enemyPrefab.
	/// </summary>
	public int enemyIndex = -1;
	[System.NonSerialized]
	static int maxIdelCount = 3;
	[System.NonSerialized]
    static int prefabIndex;
	/// <summary>
	/// Counts down once per FixedUpdate, so the distance check runs on every fourth fixed step (3,
	/// 2, 1, 0, then check).
	/// </summary>
	int idleCount = maxIdelCount;
	Transform playerTransform;
	
	//---------------------------------------
	// Script Functions
	//---------------------------------------
	public void Start()
	{
		// Squared once so FixedUpdate can compare against sqrMagnitude without a square root: 15
		// becomes 225.
		rangeActivation *= rangeActivation;
		playerTransform = GameManager.game.player.gameObject.transform;
	}
	
	public void FixedUpdate()
	{
		if (idleCount > 0) idleCount--;
		else
		{
			idleCount = maxIdelCount;
			if ((playerTransform.position -  transform.position).sqrMagnitude <= rangeActivation)
			{
				InitPrefab();
				// Removing this placeholder after spawning keeps the activation from firing again.
				Destroy(gameObject);
			}
		}
	}

	void InitPrefab()
	{
		GameObject setPrefab = null;
		GameObject prefab = null;
		int index = 0;
		
		//if a specific prefab index is given
		if (enemyIndex >= 0) index = enemyIndex;
		else index = prefabIndex;
		
		//check bound
		if (index < 0) index = 0;
		else if (index > TemplateControl.control.enemyPrefab.Length -1) index = TemplateControl.control.enemyPrefab.Length -1;
		
		//instantiate prefab
		prefab = TemplateControl.control.enemyPrefab[index];
		setPrefab = Instantiate(prefab, transform.position, transform.rotation);
			
		//init transform & others parameter
		setPrefab.transform.parent = transform.parent;
			
		setPrefab.layer = prefab.layer;
		// Copying the name keeps the "(Clone)" suffix that Instantiate adds off the spawned enemy.
		setPrefab.name = prefab.name;
			
		setPrefab.SetActive(true);
	}
	
	/// <summary>
	/// The value is static, so it applies to every instance whose enemyIndex is negative.
	/// </summary>
	public static void SetPrefabIndex(int i)
	{
		prefabIndex = i;
	}
}
