/*
 * Runs the gameplay scene in one of two modes chosen through PlayerPrefs. In level mode the player
 * drives a series of vehicles to a series of parking spots: EnableLevel activates the level, its
 * vehicle group and its spot group. Parking triggers then call UpdateObjective, which advances
 * objCount, steps the dummy truck ramps and calls UpdateVehicle to pass control to the next
 * vehicle. In challenge mode one vehicle clears rings on a timer. Both modes end in GameOver,
 * which shows the result screen and reports to GameAnalytics; in level mode a win also pays donuts
 * and can unlock the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; CheckParkingSpot and DestroyRingsChallenge reach the manager through it.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// In level mode each child is one level's vehicle group; in challenge mode each child is a
    /// single vehicle, indexed by challenge number.
    /// </summary>
    public GameObject vehicles;
    public GameObject mainLevels;
    /// <summary>
    /// Starts as the container of per-level spot groups; EnableLevel overwrites it with the chosen
    /// level's group.
    /// </summary>
    public GameObject parkingSpot;

    public GameObject activeLevel;
    public GameObject activeVehicle;
    public GameObject activeParkingSpot;

    GameObject levelVehicles;
    public GameObject[] levelObj, levelObjVehicles;
    /// <summary>
    /// The vehicle and spot from the objective just finished; CheckParkingSpot.DelayParking snaps
    /// the first onto the second.
    /// </summary>
    public GameObject previousVehicle;
    public GameObject previousParkingSpot;

    public RCC_Camera rcc_cam;
    /// <summary>
    /// Index 0 serves level 8 and index 1 serves level 9; rampDownCount decides which of their two
    /// children is shown.
    /// </summary>
    public GameObject[] DummyLoadingTruck;

    public UIManager uiManager;
    public GameObject Environment;

    public GameObject ChallengeVehicle;
    public GameObject challenges;
    public Camera shipCam;
    public GameObject shipCamtarget;

    int objLength, objCount;
    int VehicleLength, VehicleCount;
    int rampDownCount, enabledLevel, leveltoActivate;
    /// <summary>
    /// ObjOnce blocks UpdateObjective while an advance runs, VehicleOnce allows one vehicle switch
    /// per advance, and lastlevelOnce limits the level 9 swap to a single run.
    /// </summary>
    bool ObjOnce = true, VehicleOnce = true, lastlevelOnce = true;
    public int challengeNo;
    public int mode; // 0=Game, 1=Challenge
    public float TargetTime;
    private LevelTimer TimerScript;
    public Sprite CityMapSprite, SeaMapSprite;
    public GameObject CityMapCamera, SeaMapCamera, ChallengeMapImage;
    public GameObject DamageTxt;
    public Text AchievementText, CurrentDonutsText;
    public int levelForGA;
    void Awake()
    {
        TimerScript = GetComponent<LevelTimer>();
        instance = this;
        // Outside the Windows editor, the vehicle controller switches to mobile controls.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // LevelSelection and ChallengeSelection write these keys. A missing key reads as 0, so
        // with no saved choice level 0 opens in level mode.
        leveltoActivate = PlayerPrefs.GetInt("OpenSelectedLevel");
        challengeNo = PlayerPrefs.GetInt("ChallengeNo");
        mode = PlayerPrefs.GetInt("ChallengeMode");

        if (mode == 0) // enable game mode
        {
            EnableLevel(leveltoActivate);
        }
        else
        {
            enableChallengeLevel(); // enable challenge mode
        }
    }
    void Update()
    {
        ShowCurrentDonuts();
    }

    void EnableLevel(int activateLevel)
    {
        enabledLevel = activateLevel;
        // Levels above 6 use environment child 1 and levels below 6 use child 0. Level 6 matches
        // neither branch and keeps the scene's own state.
        if (activateLevel > 6)
        {
            Environment.transform.GetChild(0).gameObject.SetActive(false);
            Environment.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (activateLevel < 6)
        {
            Environment.transform.GetChild(0).gameObject.SetActive(true);
            Environment.transform.GetChild(1).gameObject.SetActive(false);
        }
        activeLevel = mainLevels.transform.GetChild(activateLevel).gameObject;
        activeLevel.SetActive(true);
        levelVehicles = vehicles.transform.GetChild(activateLevel).gameObject;
        levelVehicles.SetActive(true);
        // The group's first child is the first vehicle. It also starts as previousVehicle, so
        // DelayParking has a target from the first park.
        activeVehicle = levelVehicles.transform.GetChild(0).gameObject;
        activeVehicle.transform.GetChild(0).gameObject.SetActive(true);
        previousVehicle = activeVehicle;
        parkingSpot = parkingSpot.transform.GetChild(activateLevel).gameObject;
        parkingSpot.SetActive(true);
        activeParkingSpot = parkingSpot.transform.GetChild(0).gameObject;
        previousParkingSpot = activeParkingSpot;
        levelObj = activeLevel.GetComponent<Objectives>().objectives;

        // objCount is 0 here, so only the first objective shows; UpdateObjective reveals the rest
        // one at a time.
        levelObj[objCount].SetActive(true);
        levelObjVehicles = levelVehicles.GetComponentInChildren<ObjVehicles>().objectivesVehicles;

        // Only the first vehicle becomes drivable here; UpdateVehicle enables each later one.
        if (levelObjVehicles[0].name != "Ship")
        {
            levelObjVehicles[0].GetComponent<RCC_CarControllerV3>().canControl = true;
            levelObjVehicles[0].GetComponent<Rigidbody>().drag = 0;
            rcc_cam.gameObject.SetActive(true);
            rcc_cam.enabled = true;
        }
        else { rcc_cam.gameObject.SetActive(false); }

        if (activateLevel == 5)
        {

            rcc_cam.enabled = false;
            rcc_cam.transform.position = new Vector3(-24.8f, 14.9f, 411.6f);
            rcc_cam.transform.rotation = Quaternion.Euler(18, 62.4f, 0);
        }
        else if (activateLevel == 6)
        {
            uiManager.ActivateShipControls();
        }
        else if (activateLevel == 8)
        {
            // rampDownCount is 0 on entry, so this branch runs and leaves it at 1.
            if (rampDownCount < 2)
            {
                rampDownCount++;
                DummyLoadingTruck[0].transform.GetChild(0).gameObject.SetActive(true);
                DummyLoadingTruck[0].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                DummyLoadingTruck[0].transform.GetChild(0).gameObject.SetActive(false);
                DummyLoadingTruck[0].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (enabledLevel == 9)
        {
            activeLevel.transform.GetChild(0).gameObject.SetActive(false);
        }
        // Cached counts let UpdateObjective and UpdateVehicle tell when their sequences run out.
        objLength = levelObj.Length;
        VehicleLength = levelObjVehicles.Length;

        // The level's time is loaded here; StartTimerNow later sets the stop flag to false.
        TargetTime = activeLevel.GetComponent<Objectives>().levelTime;
        TimerScript.StartTimer(TargetTime);

        CheckDialog();

        // The first visit to level 0 pays a one-time 3 donut bonus, guarded by the FirstTimeLevel1
        // key.
        int firstTimeLevel1 = PlayerPrefs.GetInt("FirstTimeLevel1");
        if (activateLevel == 0 && firstTimeLevel1 == 0)
        {
            PlayerPrefs.SetInt("FirstTimeLevel1", 1);
            PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 3);
        }
        // Each rank banner shows once per save: the key Rank4, for example, becomes 1 after level
        // 4 first shows it.
        if (activateLevel == 1 && PlayerPrefs.GetInt("Rank" + activateLevel) == 0)
        {
            RankSlider("Station Sergeant");
            PlayerPrefs.SetInt("Rank" + activateLevel, 1);
        } else if (activateLevel == 2 && PlayerPrefs.GetInt("Rank" + activateLevel) == 0)
        {
            RankSlider("Deputy Transport Officer");
            PlayerPrefs.SetInt("Rank" + activateLevel, 1);
        }
        else if (activateLevel == 4 && PlayerPrefs.GetInt("Rank" + activateLevel) == 0)
        {
            RankSlider("Assistant Transporter");
            PlayerPrefs.SetInt("Rank" + activateLevel, 1);
        }
        else if (activateLevel == 6 && PlayerPrefs.GetInt("Rank" + activateLevel) == 0)
        {
            RankSlider("Transport Agent");
            PlayerPrefs.SetInt("Rank" + activateLevel, 1);
        }
        else if (activateLevel == 8 && PlayerPrefs.GetInt("Rank" + activateLevel) == 0)
        {
            RankSlider("Chief Transport Manager");
            PlayerPrefs.SetInt("Rank" + activateLevel, 1);
        }
        levelForGA = leveltoActivate + 1;
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level "+levelForGA+" Started");
    }
    void RankSlider(string rank)
    {
        AchievementText.transform.parent.gameObject.SetActive(true);
        AchievementText.text = rank;
        // The banner hides itself after six seconds.
        Invoke("DisableSlider", 6);
    }
    public void DisableSlider()
    {
        AchievementText.transform.parent.gameObject.SetActive(false);
    }
    public void UpdateObjective()
    {
        if (mode == 0)
        {
            if (ObjOnce)
            {
                // Cleared at once so repeat calls during this advance are ignored. It is set back
                // to true only while objectives remain, so after the last one every later call is
                // blocked.
                ObjOnce = false;
                Fader.Instance.FadeOut(0.1f);
                if (activeVehicle.name != "Ship")
                {
                    activeVehicle.GetComponent<RCC_CarControllerV3>().StopCarSound();
                }
                levelObj[objCount].SetActive(false);
                // With three objectives, the second advance leaves objCount at 2 and shows
                // levelObj[2]. The third makes it 3, which is not below 3, so the level is won.
                objCount++;
                if (objCount < objLength)
                {
                    previousParkingSpot = activeParkingSpot;
                    activeParkingSpot = levelObj[objCount];
                    activeParkingSpot.SetActive(true);
                    // On level 9's first advance, child 0 is revealed, vehicle 0 is hidden, the
                    // other vehicles are shown and the ramp count restarts. Across later advances,
                    // counts 0 and 1 show ramp child 0, counts 2 and 3 show child 1, and from 4 on
                    // both are hidden.
                    if (enabledLevel == 9)
                    {
                        if (lastlevelOnce)
                        {
                            lastlevelOnce = false;
                            activeLevel.transform.GetChild(0).gameObject.SetActive(true);
                            levelVehicles.transform.GetChild(0).gameObject.SetActive(false);
                            for (int i = 1; i < levelObjVehicles.Length; i++)
                            {
                                levelVehicles.transform.GetChild(i).gameObject.SetActive(true);
                            }
                            rampDownCount = 0;
                        }
                        if (rampDownCount < 2)
                        {
                            rampDownCount++;
                            DummyLoadingTruck[1].transform.GetChild(0).gameObject.SetActive(true);
                            DummyLoadingTruck[1].transform.GetChild(1).gameObject.SetActive(false);
                        }
                        else
                        {
                            if (rampDownCount > 1 && rampDownCount < 4)
                            {
                                rampDownCount++;
                                DummyLoadingTruck[1].transform.GetChild(0).gameObject.SetActive(false);
                                DummyLoadingTruck[1].transform.GetChild(1).gameObject.SetActive(true);
                            }
                            else
                            {
                                DummyLoadingTruck[1].transform.GetChild(0).gameObject.SetActive(false);
                                DummyLoadingTruck[1].transform.GetChild(1).gameObject.SetActive(false);
                            }
                        }
                    }
                    // Level 8 continues from the 1 set in EnableLevel. The first advance raises it
                    // to 2 with no change, the next two show ramp child 1, and after that it only
                    // keeps counting.
                    if (enabledLevel == 8)
                    {
                        if (rampDownCount > 1 && rampDownCount < 4)
                        {
                            rampDownCount++;
                            DummyLoadingTruck[0].transform.GetChild(0).gameObject.SetActive(false);
                            DummyLoadingTruck[0].transform.GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            rampDownCount++;
                        }
                    }
                    // Rearmed before UpdateVehicle, which needs VehicleOnce to be true before it
                    // switches vehicles.
                    ObjOnce = true;
                    VehicleOnce = true;
                    UpdateVehicle();
                }
                else
                {
                    rampDownCount = 0;
                    GameOver("win");
                }
            }
        }
    }
    public void GameOver(string status)
    {
        // Set first, so the timer's stop flag is raised for every outcome in either mode.
        TimerScript.stop = true;
        if (mode == 0)
        {
            if (status == "win")
            {
                // Donut rewards by level index: 0 gives 3, 1 gives 9, 2 gives 12, 3 gives 17, 4
                // gives 20, 5 gives 14, 6 gives 9, 7 and 8 give 7, and 9 gives 3.
                if (leveltoActivate == 0)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 3);
                }
                else if (leveltoActivate == 1)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 9);
                }
                else if (leveltoActivate == 2)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 12);
                }
                else if (leveltoActivate == 3)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 17);
                }
                else if (leveltoActivate == 4)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 20);
                }
                else if (leveltoActivate == 5)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 14);
                }
                else if (leveltoActivate == 6)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 9);
                }
                else if (leveltoActivate == 7)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 7);
                }
                else if (leveltoActivate == 8)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 7);
                }
                else if (leveltoActivate == 9)
                {
                    PlayerPrefs.SetInt("Donuts", PlayerPrefs.GetInt("Donuts") + 3);
                }
                uiManager.ShowLevelClearedScreen();
                // Unlocks only when the level just won is the highest unlocked one and is not
                // level 9. UnlockedLevels 2 plus a win on level 2 gives 3, while replaying level 1
                // changes nothing.
                if (PlayerPrefs.GetInt("UnlockedLevels") == PlayerPrefs.GetInt("OpenSelectedLevel") && PlayerPrefs.GetInt("OpenSelectedLevel") != 9)
                {
                    PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("OpenSelectedLevel") + 1);
                }
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level " + levelForGA + " Win");
                // Interstitial ads appear only on Android and iPhone players, and only while
                // RemoveAds is still 0.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        ConsoliAds.Instance.ShowInterstitial(3);
                    }
                }
            }
            else if (status == "lose")
            {
                uiManager.ShowLevelFailedScreen();
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level " + levelForGA + " Lose");
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        ConsoliAds.Instance.ShowInterstitial(4);
                    }
                }
            }
        }

        else if (mode == 1) 
        {
            if (status == "win")
            {
                uiManager.ShowLevelClearedScreen();
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Challenge "+ levelForGA + " Win");
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        ConsoliAds.Instance.ShowInterstitial(3);
                    }
                }
            }
            else if (status == "lose")
            {
                uiManager.ShowLevelFailedScreen();
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Challenge " + levelForGA + " Lose");
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (PlayerPrefs.GetInt("RemoveAds") == 0)
                    {
                        ConsoliAds.Instance.ShowInterstitial(4);
                    }
                }
            }
        }
        
    }

    private void UpdateVehicle()
    {
        // Rises on every call, even when VehicleOnce blocks the switch.
        VehicleCount++;
       
        // activeVehicle is still the vehicle just used, so its arrow is hidden before control
        // moves on.
        activeVehicle.GetComponentInChildren<ArrowLookAt>().gameObject.SetActive(false);

        if (VehicleOnce)
        {
            VehicleOnce = false;
            // The count comes from levelObjVehicles, but the next vehicle is read from
            // levelVehicles' children at the same index.
            if (VehicleCount < VehicleLength)
            {
                previousVehicle = activeVehicle;
                activeVehicle = levelVehicles.transform.GetChild(VehicleCount).gameObject;
                activeVehicle.GetComponent<RCC_CarControllerV3>().canControl = true;
                activeVehicle.GetComponent<RCC_CarControllerV3>().ResumeCarSound();
                activeVehicle.transform.GetChild(0).gameObject.SetActive(true);
                // After SetCar, level 4 and one named vehicle in level 9 disable rcc_cam and place
                // it at a fixed pose; every other case re-enables it.
                rcc_cam.SetCar();
                if (enabledLevel == 9 && activeVehicle.name == "Land_Cruiser(1)")
                {
                    rcc_cam.enabled = false;
                    rcc_cam.transform.position = new Vector3(-7.97f, 2.43f, -697.98f);
                    rcc_cam.transform.rotation = Quaternion.Euler(17.953f, -85.395f, -0.001f);
                }
                else if (enabledLevel == 4)
                {
                    rcc_cam.enabled = false;
                    rcc_cam.transform.position = new Vector3(58.7f, 2.64f, 444.05f);
                    rcc_cam.transform.rotation = Quaternion.Euler(12.86f, 89.903f, 0);
                }
                else
                {
                    rcc_cam.enabled = true;
                }
            }
            else
            {
                print("NO More Vehicle");
            }

        }
    }

    void enableChallengeLevel()
    {
        // challengeNo indexes the challenge, its vehicle and the reported number: challengeNo 2 is
        // reported as Challenge 3.
        levelForGA = challengeNo + 1;
        challenges.transform.GetChild(challengeNo).gameObject.SetActive(true);
        activeVehicle = vehicles.transform.GetChild(challengeNo).gameObject;
        activeVehicle.SetActive(true);
        activeVehicle.transform.position = challenges.transform.GetChild(challengeNo).GetChild(1).position;
        activeVehicle.transform.rotation = challenges.transform.GetChild(challengeNo).GetChild(1).rotation;
        // Cars get rcc_cam and the city map; the Ship gets its own camera posed at shipCamtarget,
        // the sea map and ship controls.
        if (activeVehicle.name != "Ship")
        {
            activeVehicle.GetComponent<RCC_CarControllerV3>().canControl = true;
            rcc_cam.gameObject.SetActive(true);
            rcc_cam.enabled = true;
            CityMapCamera.SetActive(true);
            ChallengeMapImage.GetComponent<SpriteRenderer>().sprite = CityMapSprite;
        }
        else 
        { 
            rcc_cam.gameObject.SetActive(false);
            shipCam.gameObject.SetActive(true);
            SeaMapCamera.SetActive(true);
            ChallengeMapImage.GetComponent<SpriteRenderer>().sprite = SeaMapSprite;
            uiManager.ActivateShipControls();
            shipCam.transform.position = shipCamtarget.transform.position;
            shipCam.transform.rotation = shipCamtarget.transform.rotation;
        }
        uiManager.ShowChallengeDialog();
    }
    public void isCheckPointEmpty()
    {
        // DestroyRingsChallenge calls this 0.1 s after destroying a ring. An empty ring container
        // wins the challenge; otherwise the vehicle's once flag is rearmed so the next ring can
        // count.
        if (challenges.transform.GetChild(challengeNo).GetChild(0).childCount == 0)
        {
            GameOver("win");
        }
        else
        {
            activeVehicle.GetComponent<DestroyRingsChallenge>().once = true;
        }
    }

    void ShowCurrentDonuts()
    {
        // Read every frame, so rewards added in GameOver show immediately.
        CurrentDonutsText.text = PlayerPrefs.GetInt("Donuts").ToString();
    }
    public void CheckDialog()
    {
       if (leveltoActivate == 0)
       {
           uiManager.FirstLevelDialog();
       }
       else
       {
           uiManager.WriteInDialog(leveltoActivate);
       }
   }
    public void StartTimerNow()
    {
        // Level mode only clears the stop flag, since EnableLevel already called StartTimer.
        // Challenge mode reads its time from the challenge's ChallengeTimer and starts the timer
        // here.
        if (mode == 0)
        {
            TimerScript.stop = false;
        }
        else if (mode == 1)
        {
            TargetTime = challenges.transform.GetChild(challengeNo).GetComponent<ChallengeTimer>().Timer;
            TimerScript.StartTimer(TargetTime);
            TimerScript.stop = false;
        }

        uiManager.PlayVehicleSound();
    }
    public void EnableDamageText()
    {
        // The damage text shows only in level mode and hides itself after 1.6 seconds.
        if (mode == 0)
        {
            DamageTxt.SetActive(true);
            Invoke("DisableDamageText", 1.6f);
        }
    }
    void DisableDamageText()
    {
        DamageTxt.SetActive(false);
    }

}
