using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu: shows the saved coins and applies the saved graphics level.
/// </summary>
public class MainTitleManager : MonoBehaviour {
		
	public float coins;
	public Text coinText;
	
	public Button graphicLow;
	public Button graphicMed;
	public Button graphicHigh;

	public GameObject trees;


	// Use this for initialization
	void Start () {

		//RESET BUTTON COLOR MULTIPLIERS IN CASE IT WAS SAVED AS HIGHLIGHTED
		ResetGraphicsButton ();

		//CHECK IF COIN COUNT EXISTS
		if (!PlayerPrefs.HasKey("CoinCount"))
		{ PlayerPrefs.SetFloat("CoinCount", 0);	} 
		
		//GET THE VALUE OF COINS
		coins = PlayerPrefs.GetFloat ("CoinCount");
		
		coinText.text = "" + coins;

		//CHECK IF GRAPHICS LEVEL EXISTS
		if (!PlayerPrefs.HasKey("GraphicLevel"))
		{ PlayerPrefs.SetInt("GraphicLevel", 0);	} 

		//IF THE GRAPHIC LEVEL IS 0 SET HIGHLIGHT , SET QUALITY LEVEL AND TREES NONACTIVE
		if (PlayerPrefs.GetInt("GraphicLevel") == 0)
		{
			ColorBlock cb = graphicLow.colors;
			// A multiplier of 5 brightens the chosen button to mark it. ResetGraphicsButton first
			// sets all three to 0.
			cb.colorMultiplier = 5;
			graphicLow.colors = cb;

			QualitySettings.SetQualityLevel(0);
			trees.gameObject.SetActive(false);
		}

		//IF THE GRAPHIC LEVEL IS 1 SET HIGHLIGHT , SET QUALITY LEVEL AND TREES NONACTIVE
		if (PlayerPrefs.GetInt("GraphicLevel") == 1)
		{
			ColorBlock cb = graphicLow.colors;
			cb.colorMultiplier = 5;
			graphicMed.colors = cb;
			
			QualitySettings.SetQualityLevel(3);
			trees.gameObject.SetActive(false);
		}

		//IF THE GRAPHIC LEVEL IS 3 SET HIGHLIGHT , SET QUALITY LEVEL AND TREES ACTIVE
		if (PlayerPrefs.GetInt("GraphicLevel") == 3)
		{
			ColorBlock cb = graphicLow.colors;
			cb.colorMultiplier = 5;
			graphicHigh.colors = cb;
			
			QualitySettings.SetQualityLevel(6);
			trees.gameObject.SetActive(true);
		}
	
	}



	/// <summary>
	/// Saved levels 0, 1 and 3 map to quality indices 0, 3 and 6. Any other saved value leaves
	/// quality and trees untouched in Start.
	/// </summary>
	public void GraphicsLow()

	{

		ResetGraphicsButton ();

		QualitySettings.SetQualityLevel(0);
		PlayerPrefs.SetInt("GraphicLevel", 0);

		ColorBlock cb = graphicLow.colors;
		cb.colorMultiplier = 5;
		graphicLow.colors = cb;

		trees.gameObject.SetActive(false);

	}

	public void GraphicsMed()
	{
		ResetGraphicsButton ();

		QualitySettings.SetQualityLevel(3);
		PlayerPrefs.SetInt("GraphicLevel", 1);

		ColorBlock cb = graphicLow.colors;
		cb.colorMultiplier = 5;
		graphicMed.colors = cb;
		
		trees.gameObject.SetActive(false);
	}


	public void GraphicsHigh()
	{

		ResetGraphicsButton ();
		
		QualitySettings.SetQualityLevel(6);
		PlayerPrefs.SetInt("GraphicLevel", 3);
		
		ColorBlock cb = graphicLow.colors;
		cb.colorMultiplier = 5;
		graphicHigh.colors = cb;
		
		trees.gameObject.SetActive(true);

	}

	/// <summary>
	/// graphicLow's ColorBlock is copied to all three buttons, so they share its colours with
	/// multiplier 0.
	/// </summary>
	private void ResetGraphicsButton()
	{
		ColorBlock cb = graphicLow.colors;
		cb.colorMultiplier = 0;
		graphicLow.colors = cb;
		graphicMed.colors = cb;
		graphicHigh.colors = cb;
	}

	public void Play()
	{
		Debug.Log ("Play");
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
		
	}

	/// <summary>
	/// Refreshes the label from PlayerPrefs after coins change elsewhere.
	/// </summary>
	public void CoinUpdate()
	{
		//GET THE VALUE OF COINS
		coins = PlayerPrefs.GetFloat ("CoinCount");
		
		coinText.text = "" + coins;

	}

}
