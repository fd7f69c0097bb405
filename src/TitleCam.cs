/*
 * Runs the handoff from the title camera to the game through three public flags that Update checks
 * every frame. While advertStep is set, an interstitial advert is requested once, as long as the
 * saved key stays at 1. step1Active shows the game and control panels, and step2Active starts play
 * and switches cameras.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleCam : MonoBehaviour
{
    
    // Declare Variables
    public GameObject standardCam, gamePanel, characterControlPanel;
    public bool advertStep, step1Active, step2Active;


    void Start()
    {
        // Seeding the key with 0 lets a first launch show the advert.
        if (!PlayerPrefs.HasKey("AdvertOne"))
        {
            PlayerPrefs.SetInt("AdvertOne", 0);
        }
        advertStep = false;
        step1Active = false;
        step2Active = false;
        
    }

    void Update()
    {
        // Call Advert
        if (advertStep)
        {
            // Advert sets the key to 1, so later frames and launches skip it.
            if (PlayerPrefs.GetInt("AdvertOne") == 0)
            {
                Advert();
            }
        }

        if (step1Active == true)
        {
            Step1();
        }
        if (step2Active == true)
        {
            Step2();
        }
    }

    // Step 1 shows the game panel and the character controls
    public void Step1()
    {
        gamePanel.SetActive(true);

        characterControlPanel.SetActive(true);
    }

    // Step 2 switches to the standard camera and starts the game
    public void Step2()
    {
        standardCam.SetActive(true);
        GameManager.gameStarted = true;
        // Deactivating this object stops its Update, so Step2 runs once.
        gameObject.SetActive(false);
    }

    void Advert()
    {
        PlayerPrefs.SetInt("AdvertOne", 1);

        AdmobAd.Instance().LoadInterstitialAd();

        Debug.Log("Advert");
    }


}
