/*
 * Holds settings shared across scenes, reached through a static Instance: the control scheme, the
 * preference key names and the selected car.
 */
using UnityEngine;

public enum ControlsType {
	Simple,
	Accelerometer
};

public class GameSettings : MonoBehaviour {
	
	public static GameSettings Instance;
	public bool dontDestroy = true;
	public ControlsType controlsType;
	public string totalDistancePrefName = "TotalDistance";
	public string currentDistancePrefName = "CurrentDistance";
	public int selectedCar;

	void Awake () {
		// With dontDestroy set, the first instance survives scene loads and any later copy
		// destroys its own object; without it, each new instance takes over Instance.
		if (dontDestroy) {
			if (Instance != null) {
				Destroy(gameObject);
			}else{
				Instance = this;
				DontDestroyOnLoad(this);
			}
		}else{
			Instance = this;
		}

		selectedCar = 0;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ReloadNormalBanner() {
	}

	public void ShowInterstitialBanner() {
	}

	public void SaveToLeaderBoard() {
	}



}
