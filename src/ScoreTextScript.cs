using UnityEngine;

public class ScoreTextScript : MonoBehaviour {
	
	/// <summary>
	/// Seconds for alpha to fall from 1 to 0. With 2, alpha is 0.5 after 1 s.
	/// </summary>
	public float fadeTime = 1.0f;
	
	private float startTime;
	private Vector3 moveDirection;
	private UILabel label;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		startTime = Time.time;
		
		// Constructs a random view direction, looking upwards in the y
     	moveDirection = new Vector3 (Random.Range (-0.5f, 0.5f)*Time.deltaTime, Random.Range (0.1f, 0.4f)*Time.deltaTime, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
		// Moves the scoretext in random direction for one second. 
		transform.Translate (moveDirection);
		
		// Calculates the visibility of the text. If the fade time is over after 1 second, the object will self destroy.
		float alpha = 1 - ((Time.time - startTime) / fadeTime);
		label.alpha = alpha;
		
		// Removes itself once fully transparent.
		if (alpha <= 0) {
			Destroy(gameObject);
		}
	}
}
