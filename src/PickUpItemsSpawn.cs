/*
 * Brings an item back: SetTimer starts a countdown of timeToRespawn seconds, and Update switches
 * itemModel on again once it ends.
 */
using UnityEngine;

public class PickUpItemsSpawn : MonoBehaviour {

	public GameObject itemModel;
	public float timeToRespawn;
	public float respawnTimer;
	public bool  isSpawn;
	
	
	// Use this for initialization
	void Start () {
		isSpawn = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isSpawn)
			UpdateTimer();
		
	}
	void UpdateTimer()
	{
		// The item comes back on in the first frame after respawnTimer reaches 0 or less.
		if(respawnTimer > 0)
		{
			respawnTimer -= Time.deltaTime;	
		}else {
			isSpawn = true;
			itemModel.SetActive(true);

		}
	}
	
	public void SetTimer()
	{
		 respawnTimer = timeToRespawn;
		 isSpawn = false;
	}
}
