/*
 * Runs one play session. Start loads the stored best time and coin count, may start pedestrian
 * spawning, and opens the round already wanted at level 2. Each physics step then advances a
 * survival timer that sets the wanted level from 2 to 4. The first time a level is reached, a
 * blinking star display starts, along with a coroutine that restarts itself and spawns police
 * cars, helicopters or SWAT vans up to per-type caps kept in static counters. Once playerDead is
 * set, Update slows time, swaps to the game-over panel and calls GameOver every frame, which saves
 * the coins and the best time.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using System;


public class GameManager : MonoBehaviour {

    /// <summary>
    /// The object the wanted-level code measures from: radios spawn at its position and helicopters
    /// at the spawn point furthest from it. Start sets it to the player, EnterVehicle to the
    /// vehicle and ExitVehicle back to the player.
    /// </summary>
    public static GameObject currentTarget;
    public static int currentWeapon;

    public GameObject player;
    public GameObject vehicle;

    private GameObject characterClone;
    public GameObject characterPrefab;

    private GameObject sheriffClone;
    public GameObject sheriffPrefab;

    private GameObject radioClone;
    public GameObject radioPrefab;

    public GameObject playerControls;
    public GameObject vehicleControls;
    public GameObject helicopterControls;
    public GameObject vehicleEnterBtn;
    public GameObject vehicleExitBtn;

    public GameObject aimCamera;
    public GameObject standardCamera;
    public GameObject carCamera;

    /// <summary>
    /// Pedestrian spawn points; PublicSpawn places one character at each, in array order.
    /// </summary>
    public Transform[] spawnLocations;
    public Transform[] lawSpawns;

    /// <summary>
    /// PublicSpawn picks an index from 0 to 37, so this array needs at least 38 entries.
    /// </summary>
    public Material[] characterMaterial;

    public float maxCharacters = 20f;
    public GameObject skyBox;
    public Renderer rend;
    /// <summary>
    /// Time scale that Update applies whenever the game is neither paused nor in weapon select.
    /// </summary>
    public float timeMain;
    /// <summary>
    /// Used as the horizontal texture offset of the skybox material.
    /// </summary>
    public float timeOfDay;
    public float lightOfDay;

    public Light mainLight;

    public bool midnight;      //Is it midnight?
    /// <summary>
    /// When set in the inspector, Start runs PublicSpawn once.
    /// </summary>
    public bool spawningOn;

    public bool inVehicle;

    public static bool isCharacterWanted;
    public static int wantedLevel;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject star4;
    public GameObject star5;

    public GameObject wantedText1;
    public GameObject wantedText2;
    public GameObject wantedText3;
    public GameObject wantedText4;
    public GameObject wantedText5;

    /// <summary>
    /// Each is set by ShowWantedText as a level's display begins; FixedUpdate checks them so that
    /// each level's display and spawner start only once.
    /// </summary>
    public bool wantedLevel1Shown;
    public bool wantedLevel2Shown;
    public bool wantedLevel3Shown;
    public bool wantedLevel4Shown;
    public bool wantedLevel5Shown;

    /// <summary>
    /// More than 4 sets wanted level 3 before the timer bands are applied.
    /// </summary>
    public static float deadLawEnforcementCount;
    public static float deadPublicCount;
    public bool noWantedLevel;

    public static float characterCount;

    private GameObject policeCarClone;
    public GameObject policeCarPrefab;

    private GameObject swatVanClone;
    public GameObject swatVanPrefab;

    private GameObject policeHelicopterClone;
    public GameObject policeHelicopterPrefab;

    /// <summary>
    /// Each spawner compares its static counter with its cap and spawns only on a pass where the
    /// counter is below it, but it keeps rescheduling itself either way.
    /// </summary>
    public int maxCopCars = 6;

    public int maxHelicopters = 2;

    public int maxSwatVan = 4;

    public Transform[] policeCarSpawnPoints;
    public Transform[] policeHelicopterSpawnPoints;

    public static int maxCops=12;

    /// <summary>
    /// Number of active objects tagged Sheriff, refreshed by CopCountCheck.
    /// </summary>
    public static int copCount=2;
    /// <summary>
    /// Reset in Start with the helicopter and SWAT van counts, so a restart begins with the first
    /// run's counts.
    /// </summary>
    public static int copCarsCount= 2;

    public static bool officerDown;
    public static Vector3 lastOfficerDownLocation;

    /// <summary>
    /// Seconds survived since gameStarted, advanced in FixedUpdate; it drives the wanted level, the
    /// on-screen timer and the best time.
    /// </summary>
    public float wantedTimer;

    /// <summary>
    /// Copies of the static counters made by Update so they show in the inspector.
    /// </summary>
    public int copCountDisplay;
    public int copCarCountDisplay;
    public int helicopterCountDisplay;
    public int swatVanCountDisplay;

    public static int helicopterCount;
    public static int swatVanCount;

    /// <summary>
    /// When true, Update skips the live-game logic and runs the game-over sequence every frame.
    /// </summary>
    public static bool playerDead;

    public GameObject gamePanel;
    public GameObject characterPanel;
    public GameObject vehiclePanel;
    public GameObject helicopterPanel;
    public GameObject inventoryPanel;
    public GameObject gameOverPanel;

    public Text wantedTime;
    public Text levelTime;
    public Text bestTime;
    public Text bestEndTime;

    public bool paused;
    public bool weaponSelect;

    /// <summary>
    /// Limits Advert to one request per scene, though Update and GameOver both reach it every frame
    /// after death.
    /// </summary>
    private bool advertRunning;

    /// <summary>
    /// In-memory coin total; PlayerPrefs key CoinCount holds the saved copy, written by Pause and
    /// GameOver and read back by Start, UnPause and CoinUpdate.
    /// </summary>
    public static float coins;
    public Text coinText;

    public static bool gameOver;
    public static bool gameStarted;

    public Animator titleCamAnim;

    public AudioSource standardCamAudio;
    public AudioClip deadClip;

    /// <summary>
    /// Lets GameOver start the death sound only on its first call.
    /// </summary>
    public bool dying;

    void Start()
    {

        // Seeds BestTime with 0 on first launch; a value of 0 is then shown as --:-- instead of
        // 00:00.
        if (!PlayerPrefs.HasKey("BestTime"))
        {
            PlayerPrefs.SetFloat("BestTime", 0);
        }

        if (PlayerPrefs.GetFloat("BestTime") == 0)
        {
            bestTime.text = "--:--";
        }

        else
        {
            // Only the minutes and seconds parts are formatted, so 125 seconds shows as 02:05 and
            // any hours are not shown.
            TimeSpan t1 = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("BestTime"));
            String textTimer1 = String.Format("{0:00}:{1:00}", t1.Minutes, t1.Seconds);
            bestTime.text = textTimer1;
        }

        coins = PlayerPrefs.GetFloat("CoinCount");

        standardCamAudio = standardCamera.GetComponent<AudioSource>();

        // Static fields keep their values across a scene reload, so these flags are cleared here
        // for every new round.
        playerDead = false;
        gameStarted = false;
        advertRunning = false;

        characterCount = 0;
        
        currentTarget = player;       //Sets current target to be the player

        inVehicle = false;

        noWantedLevel = false;

        rend = skyBox.GetComponent<Renderer>();

        timeMain = 1.0f;

        timeOfDay = 0.0f;

        lightOfDay = 0.5f;

        // Pushes the time-of-day offset to the skybox texture; at 0 the texture starts unshifted.
        rend.material.mainTextureOffset = new Vector2(timeOfDay, 0.0f);

        if (spawningOn)
        {
            StartCoroutine(PublicSpawn());
        }


        // copCarsCount starts at 2 rather than 0, so with the default cap of 6 only four more cars
        // can spawn.
        deadLawEnforcementCount = 0f;
        copCarsCount = 2;
        helicopterCount = 0;
        swatVanCount = 0;

        // The round opens already wanted at level 2, and FixedUpdate shows it once gameStarted is
        // true.
        wantedTimer=0;
        wantedLevel=2;
        isCharacterWanted = true;
        
        // Refreshes copCount every 5 seconds, starting after 5 seconds; InvokeRepeating finds the
        // method by its name.
        InvokeRepeating("CopCountCheck",5.0f,5.0f);

    }


    void Update()
    {
        // A time scale of 0 stops FixedUpdate from running, so pausing or opening weapon select
        // also halts the wanted timer.
        if (!playerDead)
        {
            copCountDisplay = copCount;
            copCarCountDisplay = copCarsCount;
            helicopterCountDisplay = helicopterCount;
            swatVanCountDisplay = swatVanCount;

            if (!paused && !weaponSelect)
            {
                Time.timeScale = timeMain;// Time not paused //Speed of game time
            }

            else
            {
                Time.timeScale = 0;
            }

            coinText.text = "" + coins;

        }

        else
        {
            // advertRunning stays true after the first request, so only the first frame after
            // death asks for an ad.
            if (!advertRunning)
            {
                Advert();//Show ad
            }


            // Slows the world to a fifth of normal speed behind the game-over panel rather than
            // freezing it.
            Time.timeScale = 0.2f;

            gamePanel.SetActive(false);
            characterPanel.SetActive(false);
            vehiclePanel.SetActive(false);
            helicopterPanel.SetActive(false);
            inventoryPanel.SetActive(false);
            gameOverPanel.SetActive(true);

            GameOver();
        }

    }


    void FixedUpdate()
    {
        // Time.deltaTime read inside FixedUpdate returns the fixed step, so wantedTimer counts
        // game seconds.
        if (!playerDead && gameStarted)
        {
            wantedTimer += 1 * Time.deltaTime;

            if (deadLawEnforcementCount > 4f)
            {
                wantedLevel = 3;
            }

            // The timer bands are checked after the police-death rule and overwrite it, so below
            // 60 seconds the level ends at 2 even with more than four dead officers. At exactly 60
            // or 90 seconds no band matches, and the previous level stays.
            if (wantedTimer > 0 && wantedTimer < 60)
            {
                wantedLevel = 2;
            }

            if (wantedTimer > 60 && wantedTimer < 90)
            {
                wantedLevel = 3;
            }

            if (wantedTimer > 90)
            {
                wantedLevel = 4;
            }

            if (deadLawEnforcementCount > 0f && wantedLevel == 1)
            {
                officerDown = true;
                wantedLevel = 2;
            }

            if (wantedLevel == 2)
            {
                // StartCoroutine runs ShowWantedText up to its first yield at once, and that part
                // sets wantedLevel2Shown, so this block runs on one physics step only.
                if (!wantedLevel2Shown)
                {
                    // The radio appears where the player or the occupied vehicle is at that
                    // moment.
                    radioClone = Instantiate(radioPrefab, currentTarget.transform.position, Quaternion.identity) as GameObject;
                    StartCoroutine(ShowWantedText(2));
                    // Both car spawners start together and never stop; the level 1 one spawns at
                    // once, the level 2 one after 5 seconds, and both share the copCarsCount cap.
                    StartCoroutine(WantedLevel1Actions());
                    StartCoroutine(WantedLevel2Actions());

                    isCharacterWanted = true;
                }

                // GetComponent with a string looks up a component by its type name; SendMessage
                // then calls SetWantedLevel on the scripts of this GameObject.
                GetComponent("GameManagerJS").SendMessage("SetWantedLevel", wantedLevel);
            }

            // Level 3 adds helicopter spawning, while the car spawners keep running.
            if (wantedLevel == 3 && !wantedLevel3Shown)
            {
                StartCoroutine(ShowWantedText(3));
                StartCoroutine(WantedLevel3Actions());
                isCharacterWanted = true;
            }

            // Level 4 adds SWAT vans, while the lower-level spawners continue.
            if (wantedLevel == 4 && !wantedLevel4Shown)
            {
                StartCoroutine(ShowWantedText(4));
                StartCoroutine(WantedLevel4Actions());
            }

            TimeSpan t = TimeSpan.FromSeconds(wantedTimer);
            String textTimer = String.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            wantedTime.text = textTimer;

            // Sent on every step, so the other component always holds the current level and the
            // started state.
            GetComponent("GameManagerJS").SendMessage("SetWantedLevel", wantedLevel);
            GetComponent("GameManagerJS").SendMessage("SetGameStart", true);

        }

    }

    void GameOver()
    {
        // This runs every frame after death, so each step below repeats; only the sound is guarded
        // by dying.
        gameOver = true;
        GetComponent("GameManagerJS").SendMessage("SetGameOver", true);

        if (!dying)
        {
            dying = true;

            standardCamAudio.clip = deadClip;
            standardCamAudio.Play();
            standardCamAudio.pitch = 2f;
        }


        // Saving here keeps the coin count through a scene reload.
        PlayerPrefs.SetFloat("CoinCount", coins);


        TimeSpan t = TimeSpan.FromSeconds(wantedTimer);
        String textTimer = String.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        levelTime.text = "" + textTimer;

        // Read before it may be overwritten. On the first call a new record saves, turns the text
        // yellow and still shows the old best; wantedTimer stops growing once playerDead is set,
        // so from the next call the stored value equals it. Example: old best 80 s, run 95 s: the
        // first frame shows 01:20, later frames 01:35.
        float getBestTime = PlayerPrefs.GetFloat("BestTime");

        if (wantedTimer > getBestTime)
        {
            PlayerPrefs.SetFloat("BestTime", wantedTimer);
            bestEndTime.color = Color.yellow;
        }

        TimeSpan t2 = TimeSpan.FromSeconds(getBestTime);
        String textTimer2 = String.Format("{0:00}:{1:00}", t2.Minutes, t2.Seconds);
        bestEndTime.text = "" + textTimer2;

        if (!advertRunning)
        {
            Advert();//Show ad
        }

    }

    public void EnterVehicle()
    {
        inVehicle = true;
        // The character is untagged and deactivated while driving; ExitVehicle restores both.
        player.tag = "Untagged";
        player.SetActive(false);
        
        aimCamera.GetComponent<Camera>().enabled = false;
        standardCamera.GetComponent<Camera>().enabled = false;
        carCamera.GetComponent<Camera>().enabled = true;

        carCamera.GetComponent<RCCCarCamera>().playerCar = vehicle.transform;

        // The tag is tested before the vehicle is retagged to Player below; after that the tag no
        // longer tells cars from helicopters, which is why ExitVehicle checks child 0 instead.
        if (vehicle.tag == "Vehicle")
        {
            var child1 = vehicle.transform.GetChild(0).gameObject;
            // ExitVehicle sets this child back to layer 8.
            child1.layer = 11;

            vehicle.GetComponent<RCCCarControllerV2>().enabled = true;
            vehicle.GetComponent<VehicleScript>().enabled = true;

            // ExitVehicle calls the same method with 0.
            vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);

            vehicle.GetComponent<RCCCarControllerV2>().isAi = false;

            // Trucks get a farther, higher camera; a vehicle flagged as neither keeps the camera's
            // previous settings.
            if (vehicle.GetComponent<VehicleScript>().isCar)
            {
                carCamera.GetComponent<RCCCarCamera>().distance = 6.8f;
                carCamera.GetComponent<RCCCarCamera>().height = 2.5f;
                carCamera.GetComponent<RCCCarCamera>().heightOffset = 1.2f;
            }
            
            else if (vehicle.GetComponent<VehicleScript>().isTruck)
            {
                carCamera.GetComponent<RCCCarCamera>().distance = 10f;
                carCamera.GetComponent<RCCCarCamera>().height = 6f;
                carCamera.GetComponent<RCCCarCamera>().heightOffset = 3f;
            }


            vehicleControls.SetActive(true);

        }

        else if (vehicle.tag == "Helicopter")
        {
            vehicle.GetComponent<HelicopterController>().heliActive = true;
            helicopterControls.SetActive(true);
        }

        playerControls.SetActive(false);

        // From here on, radio and helicopter spawns measure from the vehicle instead of the hidden
        // character.
        vehicle.tag = "Player";
        currentTarget = vehicle;
        vehicleEnterBtn.SetActive(false);
        vehicleExitBtn.SetActive(true);

    }

    public void ExitVehicle()
    {
        inVehicle = false;
        player.SetActive(true);
        player.tag = "Player";
        // The character reappears at the vehicle's child named ExitSpawn, so every enterable
        // vehicle needs one.
        var carSpawn = vehicle.transform.FindChild("ExitSpawn").position;
        player.transform.position = carSpawn;
        playerControls.SetActive(true);

        // Child 0's tag decides the vehicle kind because the vehicle itself is still tagged Player
        // from EnterVehicle; if child 0 has neither tag, the vehicle keeps the Player tag.
        if (vehicle.transform.GetChild(0).transform.tag == "Vehicle")
        {

            // The car controller is checked here, unlike on entry, so a Vehicle without one is
            // still restored.
            if (vehicle.GetComponent<RCCCarControllerV2>())
            {
                vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(0);
                vehicle.GetComponent<RCCCarControllerV2>().enabled = false;
            }

            vehicleControls.SetActive(false);

            vehicle.tag = "Vehicle";

            var child1 = vehicle.transform.GetChild(0).gameObject;
            child1.layer = 8;
        }

        else if (vehicle.transform.GetChild(0).transform.tag == "Helicopter")
        {
            helicopterControls.SetActive(false);
            vehicle.tag = "Helicopter";
        }

        currentTarget = player;
        vehicleExitBtn.SetActive(false);
        // Resets the character to weapon 0 in both the Animator and the shooter script.
        player.GetComponent<Animator>().SetInteger("WeaponType_int", 0);
        player.GetComponent<ThirdPersonShooter>().WeaponSelect(0);
        // Points the car camera back at the character so it stops tracking the vehicle.
        carCamera.GetComponent<RCCCarCamera>().playerCar = player.transform;

        aimCamera.GetComponent<Camera>().enabled = false;
        standardCamera.GetComponent<Camera>().enabled = true;
        carCamera.GetComponent<Camera>().enabled = false;

    }

    public void Pause()
    {
        // Update drops the time scale to 0 on its next frame; the coins are saved now.
        paused = true;
        PlayerPrefs.SetFloat("CoinCount", coins);
    }

    public void UnPause()
    {
        paused = false;
        // Reloads coins from storage, so a value written to CoinCount while paused replaces the
        // in-memory count.
        coins = PlayerPrefs.GetFloat("CoinCount");
    }

    public void Restart()
    {
        // Restart and Quit both reload scene index 0, and Start then resets the static state.
        Application.LoadLevel(0);

    }

    public void Quit()
    {
        Application.LoadLevel(0);
    }

    public void Advert()
    {
        // The flag is set before the request so that Update and GameOver stop asking on later
        // frames.
        advertRunning = true;
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.example.blockygame");
    }

    IEnumerator ShowWantedText(int wantedLvl)
    {
        

        // Each branch sets its shown flag first, lights the lower stars steadily, then blinks its
        // own star and text four times in 0.5 s steps, 3.5 s in all. It ends with the star on and
        // the text off.
        if (wantedLvl == 1)
        {
            wantedLevel1Shown = true;

            wantedText1.SetActive(true);
            star1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(false);
            star1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(true);
            star1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(false);
            star1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(true);
            star1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(false);
            star1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(true);
            star1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText1.SetActive(false);

        }

        else if (wantedLvl == 2)
        {

            wantedLevel2Shown = true;

            star1.SetActive(true);
            wantedText2.SetActive(true);
            star2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(false);
            star2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(true);
            star2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(false);
            star2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(true);
            star2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(false);
            star2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(true);
            star2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText2.SetActive(false);

        }

        else if (wantedLvl == 3)
        {
            wantedLevel3Shown = true;

            star1.SetActive(true);
            star2.SetActive(true);
            wantedText3.SetActive(true);
            star3.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(false);
            star3.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(true);
            star3.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(false);
            star3.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(true);
            star3.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(false);
            star3.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(true);
            star3.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText3.SetActive(false);
        }

        else if (wantedLvl == 4)
        {
            wantedLevel4Shown = true;

            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            wantedText4.SetActive(true);
            star4.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(false);
            star4.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(true);
            star4.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(false);
            star4.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(true);
            star4.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(false);
            star4.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(true);
            star4.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            wantedText4.SetActive(false);
        }
    }

    IEnumerator WantedLevel1Actions()
    {
        // Random.Range with int arguments excludes the maximum, so any index can be picked;
        // policeCarSpawnPoints must not be empty.
        int randomSpawn = UnityEngine.Random.Range(0, policeCarSpawnPoints.Length);
        Transform spawnPoint = policeCarSpawnPoints[randomSpawn];

        if (copCarsCount < maxCopCars)
        {
            policeCarClone = Instantiate(policeCarPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
            copCarsCount += 1;
        }

        // Waits a whole number of seconds from 25 to 49.
        yield return new WaitForSeconds(UnityEngine.Random.Range(25,50));

        // Each copy starts the next one and then ends, so this spawner keeps repeating for as long
        // as the manager runs coroutines.
        StartCoroutine(WantedLevel1Actions());
    }

    IEnumerator WantedLevel2Actions()
    {

        // The 5-second delay staggers this car spawner behind the level 1 one, which spawns at
        // once.
        yield return new WaitForSeconds(5f);
        Debug.Log("Wanted Level 2 Actions Started");

        int randomSpawn = UnityEngine.Random.Range(0, policeCarSpawnPoints.Length);
        Transform spawnPoint = policeCarSpawnPoints[randomSpawn];

        if (copCarsCount < maxCopCars)
        {
            policeCarClone = Instantiate(policeCarPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
            copCarsCount += 1;
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(25, 50));

        StartCoroutine(WantedLevel2Actions());


    }

    IEnumerator WantedLevel3Actions()
    {
        Debug.Log("Wanted Level 3 Actions Started");

        if (helicopterCount < maxHelicopters)
        {
            // Keeps the spawn point furthest from currentTarget; maxDist starts at 0, so at least
            // one spawn point must lie away from the target or nothing is picked.
            Transform furthestPoint = null;

            float maxDist = 0;

            Vector3 currentPos = currentTarget.transform.position;

            foreach (Transform spawnPoint in policeHelicopterSpawnPoints)
            {
                float dist = Vector3.Distance(spawnPoint.position, currentPos);
                if (dist > maxDist)
                {
                    furthestPoint = spawnPoint;
                    maxDist = dist;
                }

            }

            policeHelicopterClone = Instantiate(policeHelicopterPrefab, furthestPoint.position, furthestPoint.rotation) as GameObject;

            policeHelicopterClone.GetComponent<HelicopterController>().spawnedPoliceHelicopter = true;
            helicopterCount += 1;
        }

        else
        {
            Debug.Log("Helicopter Max Reached");
        }

        // Waits a whole number of seconds from 25 to 59.
        yield return new WaitForSeconds(UnityEngine.Random.Range(25, 60));

        StartCoroutine(WantedLevel3Actions());
    }

    /// <summary>
    /// Spawns a SWAT van unless the van cap is reached, then starts a fresh copy of itself after
    /// the wait, as the other levels do.
    /// </summary>
    IEnumerator WantedLevel4Actions()
    {
        Debug.Log("Wanted Level 4 Actions Started");

        if (swatVanCount < maxSwatVan)
        {

            // Vans use the police car spawn points, picked at random.
            int randomSpawn = UnityEngine.Random.Range(0, policeCarSpawnPoints.Length);
            Transform spawnPoint = policeCarSpawnPoints[randomSpawn];

            swatVanClone = Instantiate(swatVanPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
            swatVanCount += 1;
        }

        else
        {
            Debug.Log("SWAT Van Max Reached");
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(25,3));

        StartCoroutine(WantedLevel4Actions());
    }

    IEnumerator PublicSpawn()
    {
        // The cap is checked once before the loop rather than per spawn, so one pass places a
        // character at every spawn location.
        if (characterCount <= maxCharacters)
        {
            foreach (Transform spawnPoint in spawnLocations)
            {

                characterClone = Instantiate(characterPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
                characterCount += 1;

                // Each character needs a child named mesh_Base with a Renderer; its material is
                // replaced by a random one from characterMaterial.
                Renderer meshBase = characterClone.transform.FindChild("mesh_Base").GetComponent<Renderer>();

                int textureNo = UnityEngine.Random.Range(0, 38);


                meshBase.material = characterMaterial[textureNo];


                // Spawns are one second apart; the coroutine ends after the last location and is
                // not restarted.
                yield return new WaitForSeconds(1f);
            }
        }

    }

    public void HelicopterFireBullet()
    {
        // Fire and stop are meant as a pair, such as a button's press and release; both act on the
        // current vehicle's HelicopterController.
        vehicle.GetComponent<HelicopterController>().fireGun = true;
    }

    public void HelicopterStopFireBullet()
    {
        vehicle.GetComponent<HelicopterController>().fireGun = false;
    }

    public void HelicopterFireMissile()
    {
        // Only sets fireMissile to true; no method here clears it.
        vehicle.GetComponent<HelicopterController>().fireMissile = true;
    }


    public void TitleCamPlay()
    {
        titleCamAnim.SetBool("Play", true);
    }

    void CopCountCheck()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive sheriffs are not
        // counted.
        GameObject[] sheriffs = GameObject.FindGameObjectsWithTag("Sheriff");
        copCount = sheriffs.Length;
    }

    public void CoinUpdate()
    {
        // Reads the stored count rather than the in-memory one, so it shows whatever was last
        // saved to CoinCount.
        coins = PlayerPrefs.GetFloat("CoinCount");
        coinText.text = "" + coins;
    }

}
