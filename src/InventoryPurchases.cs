/*
 * Runs a weapon shop in which ownership of weapons 2 to 8 and the coin balance are kept in
 * PlayerPrefs, under keys named after each weapon and "CoinCount". Start calls WeaponCheck to
 * create any missing ownership keys and unlock owned weapons in the UI, and Update re-reads the
 * balance every frame. A UI call to PurchaseWeaponCheck picks the price tier, then either shows
 * the low-funds text or records the purchase through PurchaseWeapon, spawns a coin sound and saves
 * the reduced balance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InventoryPurchases : MonoBehaviour {

	/// <summary>
	/// Copy of the saved "CoinCount", refreshed each frame in Update, so a purchase works from the
	/// balance read on the latest frame.
	/// </summary>
	public float currentCoins;

	/// <summary>
	/// Ownership flags copied from PlayerPrefs by WeaponCheck, where 1 means bought and 0 means not
	/// bought.
	/// </summary>
	public int weapon2;
	public int weapon3;
	public int weapon4;
	public int weapon5;
	public int weapon6;
	public int weapon7;
	public int weapon8;
	
	public GameObject weapon2Lock;
	public GameObject weapon3Lock;
	public GameObject weapon4Lock;
	public GameObject weapon5Lock;
	public GameObject weapon6Lock;
	public GameObject weapon7Lock;
	public GameObject weapon8Lock;

	public Button weapon2Btn;
	public Button weapon3Btn;
	public Button weapon4Btn;
	public Button weapon5Btn;
	public Button weapon6Btn;
	public Button weapon7Btn;
	public Button weapon8Btn;

	public GameObject fundsBadText;
	public GameObject fundsGoodText;
	public Text checkPurchaseText;
	public Text coinsText;

	// CREATE VARIABLES//
	private float weaponCost;
	/// <summary>
	/// Only a price branch whose coin check passes sets this to true, and PurchaseWeapon sets it
	/// back to false after each purchase.
	/// </summary>
	private bool affordable;

	public GameObject coinSoundPrefab;

	
	// Use this for initialization
	void Start () {
	
		WeaponCheck ();

		affordable = false;

		weaponCost = 1000;

	}
	
	// Update is called once per frame
	void Update () {
	
		currentCoins = PlayerPrefs.GetFloat("CoinCount");
		
	}


	public  void PurchaseWeaponCheck(string weaponChoice){


		// Prices come in pairs: 2 and 3 cost 10, 4 and 5 cost 20, 6 and 7 cost 30, and 8 costs 40.
		// With 25 coins, "Weapon4" passes the 20 check, so it is unlocked and 5 is saved as the
		// new balance.
		if(weaponChoice == "Weapon2" || weaponChoice == "Weapon3") {

			if( currentCoins>= 10) 
			{ 
				affordable=true; 
				weaponCost = 10;
			} 			
		}

		else if(weaponChoice == "Weapon4" || weaponChoice == "Weapon5") {
			
			if( currentCoins>= 20) 
			{ 
				affordable=true; 
				weaponCost = 20;
			} 			
		}

		else if(weaponChoice == "Weapon6" || weaponChoice == "Weapon7") {
			
			if( currentCoins>= 30) 
			{ 
				affordable=true; 
				weaponCost = 30;
			} 			
		}

		else if(weaponChoice == "Weapon8"){

			if( currentCoins>= 40) 
			{ 
				affordable=true; 
				weaponCost = 40;
			} 
		}

		else {
			affordable = false;
		}

		if (affordable == false)
		{

			fundsBadText.SetActive(true);

			coinsText.text = "" + currentCoins;
			
		}
		else 
		{

			PurchaseWeapon (weaponChoice);

			Instantiate(coinSoundPrefab, transform.position, Quaternion.identity);

			PlayerPrefs.SetFloat("CoinCount", (currentCoins - weaponCost));
			
		}
		
	}

	
	
	private void PurchaseWeapon(string weaponChoice)
	{

		// The choice string is used directly as the PlayerPrefs key, so it must match one of the
		// keys WeaponCheck reads.
		PlayerPrefs.SetInt (weaponChoice, 1);

		affordable = false;

		WeaponCheck ();

	}
	
	private void WeaponCheck()
	{
		// Missing keys are created as 0 so that every weapon starts out recorded as not bought.
		if (!PlayerPrefs.HasKey("Weapon2"))
		{PlayerPrefs.SetInt ("Weapon2", 0);		} 

		if (!PlayerPrefs.HasKey("Weapon3"))
		{PlayerPrefs.SetInt ("Weapon3", 0);		} 

		if (!PlayerPrefs.HasKey("Weapon4"))
		{PlayerPrefs.SetInt ("Weapon4", 0);		} 
		
		if (!PlayerPrefs.HasKey("Weapon5"))
		{PlayerPrefs.SetInt ("Weapon5", 0);		} 
		
		if (!PlayerPrefs.HasKey("Weapon6"))
		{PlayerPrefs.SetInt ("Weapon6", 0);		} 
		
		if (!PlayerPrefs.HasKey("Weapon7"))
		{PlayerPrefs.SetInt ("Weapon7", 0);		} 

		if (!PlayerPrefs.HasKey("Weapon8"))
		{PlayerPrefs.SetInt ("Weapon8", 0);		} 

		

		weapon2 = PlayerPrefs.GetInt ("Weapon2");
		weapon3 = PlayerPrefs.GetInt ("Weapon3");
		weapon4 = PlayerPrefs.GetInt ("Weapon4");
		weapon5 = PlayerPrefs.GetInt ("Weapon5");
		weapon6 = PlayerPrefs.GetInt ("Weapon6");
		weapon7 = PlayerPrefs.GetInt ("Weapon7");
		weapon8 = PlayerPrefs.GetInt ("Weapon8");

		//WEAPON2 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon2 == 1) 
		{
			// This only unlocks, so a weapon whose flag is not 1 keeps the lock and button state
			// the scene already has.
			weapon2Lock.SetActive (false);
			weapon2Btn.interactable = true;
		}

		//WEAPON3 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon3 == 1) 
		{
			weapon3Lock.SetActive (false);
			weapon3Btn.interactable = true;
		}

		//WEAPON4 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon4 == 1) 
		{
			weapon4Lock.SetActive (false);
			weapon4Btn.interactable = true;
		}

		//WEAPON5 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon5 == 1) 
		{
			weapon5Lock.SetActive (false);
			weapon5Btn.interactable = true;
		}

		//WEAPON6 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon6 == 1) 
		{
			weapon6Lock.SetActive (false);
			weapon6Btn.interactable = true;
		}

		//WEAPON7 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon7 == 1) 
		{
			weapon7Lock.SetActive (false);
			weapon7Btn.interactable = true;
		}

		//WEAPON8 CHECK IF ITS PURCHASED ; TO DISPLAY IT
		if(weapon8 == 1) 
		{
			weapon8Lock.SetActive (false);
			weapon8Btn.interactable = true;
		}
	}

}
