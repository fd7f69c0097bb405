/*
 * Gives a one-time 20-coin reward for sharing, and shares the player's best time as plain text
 * through an Android share sheet. Start creates the "SharedForCoins" flag on first run and shows
 * the plus20 marker only while that flag is 0. ShareButton formats the saved best time, then
 * starts the ShareScreenshot coroutine unless one is already running. The coroutine waits for the
 * end of the frame and, on device, launches an ACTION_SEND intent. If the flag is still 0 it waits
 * three seconds, adds 20 coins, sets the flag and refreshes both coin displays.
 */
using UnityEngine;
using System.Collections;
using System;

public class Share : MonoBehaviour {

	private bool isProcessing = false;
	private float bestTime;
	private string bestTimeFormatted;
	private int Score = 3;

	public GameObject plus20;

	public void Start() {
		if (!PlayerPrefs.HasKey("SharedForCoins"))
		{
			PlayerPrefs.SetInt("SharedForCoins", 0);
		}

		if (PlayerPrefs.GetInt("SharedForCoins") == 0)
		{
			plus20.SetActive(true);
		}
		else
		{
			plus20.SetActive(false);
		}
	}

	public void ShareButton(){
		//////convert BestTime to a readable time
		if (PlayerPrefs.GetFloat("BestTime") == 0) {
			bestTimeFormatted = "--:--";
		} else {
			TimeSpan t = TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("BestTime"));
			// Hours are dropped, so 125.7 seconds gives "02:05" and 3725 seconds also gives
			// "02:05".
			bestTimeFormatted = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
		}


		if (!isProcessing) {
			StartCoroutine (ShareScreenshot());
		}
	}

	public IEnumerator ShareScreenshot() {
		// wait for graphics to render
		isProcessing = true;
		yield return new WaitForEndOfFrame();

		if (!Application.isEditor)
		{
			// The intent is built through JNI: the action comes from Intent.ACTION_SEND and the
			// text from EXTRA_TEXT.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Try this game out and beat my best time of "+bestTimeFormatted+" in Blocky Theft : Wanted -  https://play.google.com/store/apps/details?id=com.elsatra.blockygta");
			intentObject.Call<AndroidJavaObject>("setType", "text/plain"  );


			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The intent is launched from Unity's current Android activity.
			currentActivity.Call("startActivity", intentObject);
			
		}



		if (PlayerPrefs.GetInt("SharedForCoins") == 0)
		{
			// The reward arrives three seconds after the share sheet opens, whether or not
			// anything was actually sent.
			yield return new WaitForSeconds (3f);

			plus20.SetActive(false);

			// CoinCount is stored as a float, and a missing key reads as 0, so a first reward
			// gives 20.
			float addCoins = PlayerPrefs.GetFloat("CoinCount") + 20;

			PlayerPrefs.SetFloat ("CoinCount", addCoins);
			// Setting the flag to 1 stops any later reward and makes Start hide the marker on
			// later loads.
			PlayerPrefs.SetInt("SharedForCoins", 1);

			// Both panels are looked up by object name, so each must exist and be active when the
			// reward lands.
			GameObject.Find("TitlePanel").GetComponent<MainTitleManager>().CoinUpdate();
			GameObject.Find("GameManager").GetComponent<GameManager>().CoinUpdate();
		}

		// The share stays pending until here, so a tap during the bonus wait starts nothing.
		isProcessing = false;





	}



}
