using UnityEngine;

public class Lever : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Start runs after every Awake in the scene, so an Instance assigned in Awake is already
		// set here.
		FenneVelGame.Instance.SetLeverSprite(GetComponent<UI2DSprite>());
	}
}
