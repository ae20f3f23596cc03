/*
 * Runs one drive session in one of two modes chosen by isCollectedItem: distance with fuel, or a
 * countdown with a pickup score. Awake freezes time. Open shows the chosen car and scene and,
 * outside 2D mode, unfreezes time. Engine sets isStart, plays the start sound and waits its
 * length, then activates carDummy and, in 2D mode, unfreezes time. After that, Update feeds
 * per-frame values to GameUIController until GameOver saves the record under the "BestScore" key,
 * which both modes share, and freezes time again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Utility;

/// Скрипт управляет контроллерами каждой машины и началом игры

public class FenneVelGame : MonoBehaviour
{
    public static FenneVelGame Instance;

    GameUIController ui;

    public bool isStart;
    public bool is2dMode;
    public bool isCollectedItem;

    public EVP.VehicleController carController;
    public bool isOneCarController;

    public GameObject player;
    public GameObject scene3D;
    public GameObject[] carModels;

    public float carSpeed;
    public int carGear;

    private float distance;
    public float totalDistance;
    public float currentDistance;

    int bestscore;
    public int countPickUpItems;

    public UILabel scoreUI;
    public UILabel endScoreUI;

    public GameObject endGame;

    float delayStart;

    public GameObject carDummy;
    public AudioClip startEngine;

    public UI2DSprite leverSprite;
    public Sprite leverOff;
    public Sprite leverOn;

    public float fuel;
    public float factor;

    public float jerrycan;
    public UISlider fuelFill;

    public AudioClip pickUpItemSound;

    public UILabel timerLabel;
    public float timeToGameOver;
    float timeInSeconds;
    int seconds;
    int minutes;

    // Waypoints
    public bool debugModeWaypoint;
    public GameObject[] botsPrefabs;

    public List<WaypointCircuit> routes = new List<WaypointCircuit>();

    void Awake()
    {
        Instance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Time stays frozen until Open or the end of the engine start delay sets timeScale back to
        // 1.
        Time.timeScale = 0.0f;
    }

    void Start()
    {
        ui = GameUIController.Instance;

        if (isCollectedItem)
        {
            bestscore = PlayerPrefs.GetInt("BestScore", 0);

            countPickUpItems = 0;

            timeInSeconds = timeToGameOver;           
        }
        else
        {
            // In distance mode the stored best is kept in totalDistance and serves only as the
            // record that SaveRecords compares against.
            totalDistance = PlayerPrefs.GetInt("BestScore", 0);

            currentDistance = 0;
        }

        if (isOneCarController)
        {
            // With one shared controller it comes from carDummy; otherwise Open takes it from the
            // chosen car model.
            carController = carDummy.GetComponent<EVP.VehicleController>();
        }
    }

    void Update()
    {
        if (isStart)
        {
            if (delayStart > 0)
            {
                // Unscaled time is needed because in 2D mode timeScale is still 0 here, so scaled
                // deltaTime would be zero and the countdown would never end.
                delayStart -= Time.unscaledDeltaTime;

                if (delayStart <= 0)
                {
                    if (isOneCarController && !carDummy.activeSelf)
                    {
                        carDummy.SetActive(true);
                    }

                    if (is2dMode)
                    {
                        Time.timeScale = 1;
                    }
                }
            }
            else
            {
                if (!isCollectedItem)
                {
                    // UpdateDistance must run before UpdateFuel, since fuel use reads the distance
                    // field set for this frame.
                    UpdateDistance();
                    UpdateFuel();
                }
                else
                {
                    UpdateTime();
                    UpdateUI();
                }

                UpdateSpeed();
                UpdateGear();
            }
        }
    }

    void UpdateTime()
    {
        if(timeInSeconds > 0)
        {
            timeInSeconds -= Time.deltaTime;
        }
        else
        {
            // GameOver clears isStart, so Update stops calling this method on later frames.
            GameOver();
        }

        // For example, 125.7 seconds gives minutes 2 and seconds 5, shown as "02:05". A slightly
        // negative final value casts to 0 and shows "00:00".
        seconds = (int)(timeInSeconds % 60);
        minutes = (int)(timeInSeconds / 60);

        timerLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    void UpdateUI()
    {
        scoreUI.text = countPickUpItems.ToString();
        endScoreUI.text = "SCORE: " + countPickUpItems.ToString();
    }

    public void Open(int index)
    {
        player = carModels[index];
        player.SetActive(true);

        scene3D.SetActive(true);

        if (!isOneCarController)
        {
            carController = player.GetComponent<EVP.VehicleController>();
        }

        if (!is2dMode)
        {
            Time.timeScale = 1;
        }
    }

    public void Close()
    {
        scene3D.SetActive(false);
    }
        
    void UpdateDistance()
    {
        // Abs counts movement at negative speed as positive distance too.
        distance = Mathf.Abs(carController.speed * Time.deltaTime);

        currentDistance += distance;

        ui.UpdateDistanceLabel((int)currentDistance);
        endScoreUI.text = "SCORE: " + (int)currentDistance;
    }

    void UpdateSpeed()
    {
        carSpeed = carController.speed;
        ui.UpdateSpeedometer(carSpeed);
    }

    void UpdateGear()
    {
        // The gear is read from the VehicleAudio component on the same object as the controller.
        carGear = carController.GetComponent<EVP.VehicleAudio>().simulatedGear;
        ui.UpdateGearLabel(carGear, carSpeed);
    }

    public void Engine()
    {
        // Repeated presses are ignored while a session is running.
        if (!isStart)
        {
            isStart = true;
            FenneVelAudioPlayer.Instance.PlaySound(startEngine);

            // The start delay lasts as long as the engine clip, in seconds.
            delayStart = startEngine.length;

            if (leverOn != null)
            {
                leverSprite.sprite2D = leverOn;
            }
        }
    }

    public void SetLeverSprite(UI2DSprite newSprite)
    {
        leverSprite = newSprite;
    }

    void UpdateFuel()
    {
        // For example, a distance of 0.5 with a factor of 0.01 lowers fuel by 0.005. The slider
        // shows the same value, which IncraseFuel caps at 1.
        fuel -= distance * factor;
        fuelFill.value = fuel;

        // The game ends only once fuel drops below zero; exactly 0 keeps running.
        if (fuel < 0)
        {
            GameOver();
        }
    }

    public void IncraseFuel()
    {
        // The refill varies by up to ±0.1; with fuel 0.8 and jerrycan 0.3 the sum is about 1.1,
        // which is then clamped to 1.
        fuel += jerrycan + Random.Range(-0.1f, 0.1f);

        if (fuel > 1)
        {
            fuel = 1;
        }
    }

    public void IncraseCountPickUpItems()
    {
        countPickUpItems++;
    }

    public void GameOver()
    {
        isStart = false;
        carDummy.SetActive(false);
        endGame.SetActive(true);

        SaveRecords();

        Time.timeScale = 0;
    }

    public void SaveRecords()
    {
        if (isCollectedItem)
        {
            // Ties also rewrite the record here, while distance mode needs a strictly greater
            // value.
            if (countPickUpItems >= bestscore)
            {
                PlayerPrefs.SetInt("BestScore", countPickUpItems);
            }
        }
        else
        {
            if (currentDistance > totalDistance)
            {
                PlayerPrefs.SetInt("BestScore", (int)currentDistance);
            }
        }
    }

    public GameObject GetRandomBotPrefab()
    {
        // The integer overload's upper bound is exclusive, so the index falls in 0..Length-1.
        return botsPrefabs[Random.Range(0, botsPrefabs.Length)];
    }
}
