using UnityEngine;

/// <summary>
/// Car picker that shows one car icon of items at a time and opens the chosen car.
/// </summary>
public class FenneVelSelect : MonoBehaviour {
	
	public static FenneVelSelect Instance;
	public GameObject selectContainer;
	public GameObject gameContainer;
	public GameObject[] items;
	private int carIndex;
	private int maxIndex;
	private int prevIndex;

	// Use this for initialization
	void Awake () {
		Instance = this;
		
		// Indexes wrap between 0 and maxIndex; an empty items array throws on the next line.
		maxIndex = items.Length - 1;
		// Only the first icon is switched on here, matching carIndex starting at 0.
		items[0].SetActive(true);
	}
	
	void Start () {
		ShowSelect();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SwitchLeft() {
		prevIndex = carIndex;
		
		// Wraps around: stepping left from 0 lands on the last item.
		if (carIndex == 0) {
			carIndex = maxIndex;
		}else{
			carIndex--;
		}

		items[prevIndex].SetActive(false);
		items[carIndex].SetActive(true);
	}
	
	public void SwitchRight() {
		prevIndex = carIndex;
		
		// Wraps around: stepping right from the last item lands on 0.
		if (carIndex == maxIndex) {
			carIndex = 0;
		}else{
			carIndex++;
		}


		items[prevIndex].SetActive(false);
		items[carIndex].SetActive(true);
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
		// The car is opened with the index shown before the selection panel is hidden.
		FenneVelGame.Instance.Open(carIndex);
		CloseSelect();
	}
	
	public void Close() {
		ShowSelect();
		FenneVelGame.Instance.Close();
	}
}
