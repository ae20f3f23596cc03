/*
 * Drives the in-game HUD through a static Instance set in Awake: it shows the controls for the
 * scheme stored in GameSettings, a gear label, a distance label and a speedometer needle that
 * rotates on z.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour {
	
	public static GameUIController Instance;
	
	public GameObject controlsContainer;
	public GameObject accelerometerControls;
	public GameObject simpleControls;
	
	public UILabel gearLabel;
	public UILabel distanceLabel;
	
	public Transform speedometerSprite;
	
	private Vector3 speedometerRotation;
	public Vector2 speedometerAngles = new Vector2(132.0f, -132.0f);
	
	public float nStep = 0.5f;
	
	
	void Awake () {
		Instance = this;
		
		// The needle starts at the upper angle, which is where a value of 0 puts it.
		speedometerRotation = new Vector3 (0.0f, 0.0f, speedometerAngles.x );
		
		
	}
	
	void Start () {
		// Applies the choice made in the menu's ControlsChooser.
		if (GameSettings.Instance.controlsType == ControlsType.Accelerometer) {
			SelectAcceleration();
		} else {
			SelectSimpleControls();
		}
	}
	
	void Update () {
	}
	
	public void UpdateGearLabel (int gearValue, float speedValue)
	{
		// The gear index is shown counting from 1, and the speed can replace it: with nStep 0.5,
		// speed -1 shows R, 0.2 shows P, and 3 with gear 1 shows 2; exactly -0.5 or 0.5 still
		// shows the gear number.
		string newText = (gearValue + 1).ToString ();
		
		if (speedValue < -nStep) {
			newText = "R";
		} else if (speedValue < nStep && speedValue > -nStep) {
			newText = "P";
		}
		
		gearLabel.text = newText;
		
	}
	
	public void UpdateDistanceLabel (int value)
	{
		distanceLabel.text = value.ToString ();
	}
	
	
	public void UpdateSpeedometer (float value)
	{
		// Each unit of value turns the needle 10 degrees down from x, clamped into [y, x]: with
		// 132 and -132, value 5 gives 82, and value 30 gives -168, which clamps to -132.
		float angle = Mathf.Clamp (speedometerAngles.x - value*10, speedometerAngles.y, speedometerAngles.x);
		speedometerRotation.z = angle;
		speedometerSprite.localRotation = Quaternion.Euler(speedometerRotation);
	}
	
	public void OpenControlsChooser() {
		controlsContainer.SetActive(true);
	}
	
	public void CloseControlsChooser() {
		controlsContainer.SetActive(false);
	}
	
	public void SelectAcceleration() {
		simpleControls.SetActive(false);
		accelerometerControls.SetActive(true);
	}
	
	public void SelectSimpleControls() {
		simpleControls.SetActive(true);
		accelerometerControls.SetActive(false);
	}
	
}
