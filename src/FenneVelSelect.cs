using UnityEngine;

/// <summary>
/// Level picker that shows one entry of items at a time and opens the chosen level.
/// </summary>
public class FenneVelSelect : MonoBehaviour {
	
	public static FenneVelSelect Instance;
	public GameObject selectContainer;
	public GameObject gameContainer;
	public GameObject[] items;
	private int levelIndex;
	private int maxIndex;
	private int prevIndex;

	// Use this for initialization
	void Awake () {
		Instance = this;
		
		// Indexes wrap between 0 and maxIndex; an empty items array throws on the next line.
		maxIndex = items.Length - 1;
		// Only the first entry is switched on here, matching levelIndex starting at 0.
		items[0].SetActive(true);
	}
	
	void Start () {
		ShowSelect();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SwitchLeft() {
		prevIndex = levelIndex;
		
		// Wraps around: stepping left from 0 lands on the last item.
		if (levelIndex == 0) {
			levelIndex = maxIndex;
		}else{
			levelIndex--;
		}

		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}
	
	public void SwitchRight() {
		prevIndex = levelIndex;
		items[levelIndex].SetActive(false);
		
		// Wraps around: stepping right from the last item lands on 0.
		if (levelIndex == maxIndex) {
			levelIndex = 0;
		}else{
			levelIndex++;
		}


		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}
	
	public void ShowSelect() {
		selectContainer.SetActive(true);
		gameContainer.SetActive(false);
	}
	
	public void CloseSelect() {
		selectContainer.SetActive(false);
		gameContainer.SetActive(true);
	}
	
	public void Load() {
		// The level is opened with the index shown before the selection panel is hidden.
		FenneVelGame.Instance.Open(levelIndex);
		CloseSelect();
	}
	
	public void Close() {
		ShowSelect();
		FenneVelGame.Instance.Close();
	}
}
