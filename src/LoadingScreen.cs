/*
 * Shows a loading panel while Unity reports that a level is loading, and animates its label by
 * adding dots. Update polls Application.isLoadingLevel each frame and calls Show or Hide only when
 * that flag and isShown disagree.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	
	public static LoadingScreen Instance;
	
	public bool dontDestroy;
	public string labelPerfix = "Loading";
	public GameObject loadingScreen;
	public UILabel loadingLabel;
	public float labelUpdateTime = 1.0f;
	public bool isShown;
	
	private int maxPoints = 3;
	private float labelUpdateTimer;
	private int currentPoints;
	
	void Awake () {
		// With dontDestroy set, only the first instance becomes Instance; a later copy destroys
		// its own object.
		if (dontDestroy) {
			DontDestroyOnLoad(gameObject);
			if (Instance != null) {
				Destroy(gameObject);
			}else{
				Instance = this;
			}
		}else{
			Instance = this;
		}
		
		loadingScreen.SetActive(false);
		loadingLabel.text = labelPerfix;
		
	}
	
	void Update () {
		if (Application.isLoadingLevel && !isShown) {
			Show();
		}else if(!Application.isLoadingLevel && isShown) {
			Hide();
		}
		
	}
	
	public void Show() {
		loadingScreen.SetActive(true);
		isShown = true;
		loadingLabel.text = labelPerfix;
	}
	
	public void Hide() {
		loadingScreen.SetActive(false);
		isShown = false;
		labelUpdateTimer = 0.0f;
		loadingLabel.text = labelPerfix;
		currentPoints = 0;
		StopCoroutine("LabelUpdate");
	}
	
	public IEnumerator LabelUpdate () {
		yield return new WaitForSeconds(labelUpdateTime);
		currentPoints++;


		// With maxPoints 3, the label cycles through Loading, Loading., Loading.., Loading... and
		// back to Loading, one step every labelUpdateTime seconds.
		if (currentPoints > maxPoints) {

			currentPoints = 0;
			loadingLabel.text = labelPerfix;
		}else{
			loadingLabel.text = loadingLabel.text+".";
		}
		
			StartCoroutine("LabelUpdate");	
	}
	

	
	
}
