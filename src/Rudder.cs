/*
 * In 2D mode, each frame eases the steering-wheel sprite toward twice the negated steer angle of
 * the first wheel entry, but only while the active car object is visible.
 */
using UnityEngine;

public class Rudder : MonoBehaviour {
	
	public	UI2DSprite  rudder;
	public float smooth;
	private FenneVelGame game;


	// Use this for initialization
	void Start () {
		game = FenneVelGame.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	  if(game.is2dMode == true)
		{	
		// The object that must be active is carDummy when isOneCarController is set and player
		// otherwise; the rotation is the same in both cases.
		if(game.isOneCarController)
		{
			if(game.carDummy.activeSelf == true)
			{
			 rudder.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0,0,-2*game.carController.wheelData[0].steerAngle),Time.deltaTime * smooth);
			}
		}else
		{
			if(game.player.activeSelf == true)
			{
				rudder.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0,0,-2*game.carController.wheelData[0].steerAngle),Time.deltaTime * smooth);
			}
		}
		}
	}
}
