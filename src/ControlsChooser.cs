/*
 * Menu component that shows or hides a controls panel and writes the chosen control scheme into
 * the shared GameSettings instance, where GameUIController reads it at its Start.
 */
using UnityEngine;

public class ControlsChooser : MonoBehaviour {
	
	public GameObject controlsContainer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OpenControlsChooser() {
		controlsContainer.SetActive(true);
	}
	
	public void CloseControlsChooser() {
		controlsContainer.SetActive(false);
	}
	
	public void SelectAcceleration() {
		GameSettings.Instance.controlsType = ControlsType.Accelerometer;
	}
	
	public void SelectSimpleControls() {
		GameSettings.Instance.controlsType = ControlsType.Simple;
	}
	
}
