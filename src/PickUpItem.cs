/*
 * A collectible that moves only after the game has started. When the Player touches it, it adds
 * fuel or a pickup count by its own tag, plays a sound, starts its spawner's respawn timer and
 * switches itself off.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour {
	
	FenneVelGame game;
	public PickUpItemsSpawn ItemSpawn;
	public string tagForFuel;
	public string tagForPickUpItems;
	public float speed;
	private Vector3 direction = new Vector3();
	public bool isBillBoard;
	public bool isRotate;
	public bool isMoved;
	
	void Start()
	{
		game = FenneVelGame.Instance;
	}
	
	void Update()
	{
		if(game.isStart)
			AnimationSprite2d();	
	}
	
	
	void AnimationSprite2d()
	{
		// A billboard item only faces the camera; bobbing and spinning apply only when isBillBoard
		// is false.
		if(isBillBoard == true)
		{
		transform.LookAt(Camera.main.transform);
		
		}else					
		{
			if(isMoved == true)
			{
				// The direction flips only at y 1.3 or below and 1.8 or above; in between, the
				// last direction is kept.
				if(transform.position.y <= 1.3)
		  			direction = Vector3.up;
		  		else 
		     	if(transform.position.y >= 1.8)
			 		direction = Vector3.down;
	  
	   			transform.Translate(direction * Time.deltaTime * speed);	
			}
			
			if(isRotate == true)
			{			
				transform.Rotate(Vector3.up, 100 * Time.deltaTime * speed);
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			if(this.gameObject.tag == tagForFuel )
			{
				game.IncraseFuel();	
			}else 
			if(this.gameObject.tag == tagForPickUpItems )
			{
				game.IncraseCountPickUpItems();	
			}
			
			
			FenneVelAudioPlayer.Instance.PlaySound(game.pickUpItemSound);
			ItemSpawn.SetTimer();
			this.gameObject.SetActive(false);
		}
		
	}
	
	
}
