/*
 * Keeps up to itemPerRoute bot cars on this object's waypoint circuit. It spawns one at a random
 * spawn point whenever the count is short and no delay is running, and destroys them through
 * RemoveItem.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Utility;

public class WaypointRoute : MonoBehaviour {
	
	public static WaypointRoute Instance;
	
	public int itemPerRoute = 3;
	public float itemSpawnDelay = 5.0f;
	public Transform[] spawnPoints;
	public List<GameObject> itemList = new List<GameObject>();
	private bool startTimer;
	private float currentTimer;
	private WaypointCircuit currentCircuit;
	FenneVelGame game;
	
	void Awake() {
		Instance = this;
		currentCircuit = GetComponent<WaypointCircuit>();

	}
	
	void Start () {
		game = FenneVelGame.Instance;
	}
	
	void Update () {
		UpdateDelayTimer();
		CheckForSpawn();
	}
	
	void UpdateDelayTimer () {
		if (startTimer) {
			currentTimer += Time.deltaTime;
			// Each spawn is followed by at least itemSpawnDelay seconds before the next one: with
			// 3 per route and 5 seconds, an empty route is full about 10 seconds after its first
			// spawn.
			if (currentTimer >= itemSpawnDelay) {
				currentTimer = 0.0f;
				startTimer = false;
			}
		}
	}
	
	void CheckForSpawn() {
		if (!startTimer && itemList.Count < itemPerRoute) {
			SpawnItem();
		}
	}
	
	void SpawnItem() {
		Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
		GameObject itemModel = Instantiate(game.GetRandomBotPrefab(), spawnPoint.position, spawnPoint.rotation) as GameObject;
		if (currentCircuit) {
			itemModel.GetComponent<WaypointProgressTracker>().SetCircuit(currentCircuit);
		}
		
		itemList.Add(itemModel);
		
		startTimer = true;
	}
	
	public void RemoveItem(GameObject item) {
		// Removing the bot from the list frees a slot, which CheckForSpawn refills once any
		// pending delay ends.
		itemList.Remove(item);
		Destroy(item);
	}
}
