/*
 * Drives the title screen, shop, share bonus and game-over flow. Each test starts from a fresh
 * PlayerPrefs file seeded by the lambda given to Scene.Start, calls the panels' button methods
 * directly, and advances game time with Scene.Play so that frame-driven effects appear. The
 * assertions read back both the UI state and the stored prefs.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleMenuShowsCoinsSetsGraphicsAndPlays()
	{
		// GraphicLevel 3 should load as quality level 6 with the trees shown. Below, GraphicsLow
		// maps to quality 0 and level 0, and GraphicsMed to quality 3 and level 1. The chosen
		// button's colour multiplier goes to 5 and the other button's falls to 0.
		Scene.Start(() => { PlayerPrefs.SetFloat("CoinCount", 7); PlayerPrefs.SetInt("GraphicLevel", 3); });
		var title = Host.Find<MainTitleManager>("TitlePanel");
		Assert.Equal("7", title.coinText.text);
		Assert.Equal(6, QualitySettings.GetQualityLevel());
		Assert.True(title.trees.activeSelf);

		title.GraphicsLow();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0, PlayerPrefs.GetInt("GraphicLevel"));
		Assert.False(title.trees.activeSelf);
		Assert.Equal(5, title.graphicLow.colors.colorMultiplier);
		title.GraphicsMed();
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("GraphicLevel"));
		Assert.Equal(0, title.graphicLow.colors.colorMultiplier);
		Assert.Equal(5, title.graphicMed.colors.colorMultiplier);

		// The scene builder is wrapped so that it records the requested level index and still
		// builds the level. Quality is forced to 0 first, so reading 3 afterwards shows that
		// loading level 1 reapplies the stored GraphicLevel 1.
		int loaded = -1;
		var build = Engine.sceneBuilder;
		Engine.sceneBuilder = level => { loaded = level; build(level); };
		QualitySettings.SetQualityLevel(0);
		title.Play();
		Scene.Play(0.1f);
		Assert.Equal(1, loaded);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(5, Host.Find<MainTitleManager>("TitlePanel").graphicMed.colors.colorMultiplier);
	}

	[Fact]
	public void ShareSendsTheBestTimeAndPaysTwentyCoinsOnce()
	{
		Scene.Start(() => PlayerPrefs.SetFloat("CoinCount", 5));
		var share = Host.Find<Share>("TitlePanel");
		Assert.True(share.plus20.activeSelf);
		// With no BestTime stored, the shared text ends in --:--. The 20 coins are not paid at the
		// tap but only after the longer wait below, about 3.2 s later.
		share.ShareButton();
		Scene.Play(1f);
		Assert.Contains("startActivity android.content.Intent.ACTION_SEND text/plain: Try this game out and beat my best time of --:--", Scene.log.ToString());
		Assert.Equal(5, PlayerPrefs.GetFloat("CoinCount"));
		// A second tap while the bonus is pending starts nothing.
		share.ShareButton();
		Scene.Play(2.2f);
		Assert.Equal(25, PlayerPrefs.GetFloat("CoinCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("SharedForCoins"));
		Assert.False(share.plus20.activeSelf);
		Assert.Equal("25", Host.Find<MainTitleManager>("TitlePanel").coinText.text);
		Assert.Equal("25", Scene.Manager.coinText.text);

		// 125.7 seconds shows as 02:05, in whole minutes and seconds. Because SharedForCoins is
		// now 1, this share pays nothing. The log holds exactly two share launches, since the tap
		// during the pending bonus started none.
		PlayerPrefs.SetFloat("BestTime", 125.7f);
		share.ShareButton();
		Scene.Play(4f);
		Assert.Contains("beat my best time of 02:05", Scene.log.ToString());
		Assert.Equal(25, PlayerPrefs.GetFloat("CoinCount"));
		Assert.Equal(2, Scene.log.ToString().Split("startActivity").Length - 1);
	}

	[Fact]
	public void ShopUnlocksAWeaponAndTakesItsPrice()
	{
		Scene.Start(() => PlayerPrefs.SetFloat("CoinCount", 25));
		var shop = Host.Find<InventoryPurchases>("InventoryPanel");
		// Weapon4 costs 20 of the 25 coins, leaving 5. Weapon8, at 40, is then refused with the
		// funds message, and neither its flag nor the coin count changes.
		shop.PurchaseWeaponCheck("Weapon4");
		Scene.Play(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon4"));
		Assert.False(shop.weapon4Lock.activeSelf);
		Assert.True(shop.weapon4Btn.interactable);
		Assert.Equal(5, PlayerPrefs.GetFloat("CoinCount"));

		shop.PurchaseWeaponCheck("Weapon8");
		Assert.True(shop.fundsBadText.activeSelf);
		Assert.Equal("5", shop.coinsText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("Weapon8"));
		Assert.Equal(5, PlayerPrefs.GetFloat("CoinCount"));
	}

	[Theory]
	[InlineData("Weapon3", 10)]
	[InlineData("Weapon5", 20)]
	[InlineData("Weapon6", 30)]
	[InlineData("Weapon8", 40)]
	public void EachWeaponCostsItsTierAndIsRefusedOneCoinShort(string weapon, float price)
	{
		// Each weapon is first tried one coin short, for example Weapon5 with 19, which must
		// change nothing. It is then tried with exactly its price, which must unlock it and leave
		// 0 coins.
		Scene.Start(() => PlayerPrefs.SetFloat("CoinCount", price - 1));
		var shop = Host.Find<InventoryPurchases>("InventoryPanel");
		shop.PurchaseWeaponCheck(weapon);
		Assert.Equal(0, PlayerPrefs.GetInt(weapon));
		Assert.Equal(price - 1, PlayerPrefs.GetFloat("CoinCount"));

		PlayerPrefs.SetFloat("CoinCount", price);
		Scene.Play(0.1f);
		shop.PurchaseWeaponCheck(weapon);
		Assert.Equal(1, PlayerPrefs.GetInt(weapon));
		Assert.Equal(0, PlayerPrefs.GetFloat("CoinCount"));
	}

	[Fact]
	public void TitleActorsRunAndPlayStartsTheGameWithOneAdvertEver()
	{
		Scene.Start();
		var titleActors = Host.Find<TitleManager>("TitleActors");
		// The robber runs from the first frame and the sheriff from one frame later. The two title
		// cars are destroyed between 7.8 s and 8.1 s, and the sheriff sees the player about 2 s
		// after that.
		Assert.Equal(1, titleActors.robber1Anim.GetFloat("Forward"));
		Assert.Equal(0, titleActors.sheriff1Anim.GetFloat("Forward"));
		Scene.Play(0.1f);
		Assert.Equal(1, titleActors.sheriff1Anim.GetFloat("Forward"));
		Scene.Play(7.7f);
		Assert.True(titleActors.car1 != null);
		Scene.Play(0.3f);
		Assert.True(titleActors.car1 == null && titleActors.sheriffCar1 == null);
		Assert.False(titleActors.sheriff1Anim.GetBool("PlayerInSight"));
		Scene.Play(2.1f);
		Assert.True(titleActors.sheriff1Anim.GetBool("PlayerInSight"));

		var gm = Scene.Manager;
		gm.TitleCamPlay();
		Assert.True(gm.titleCamAnim.GetBool("Play"));
		var titleCam = Host.Find<TitleCam>("TitleCamera");
		// Interstitial requests are counted against this baseline. Setting advertStep asks for one
		// request. After level 0 is reloaded, the same step asks for no further request.
		int adverts = AdmobAd.Instance().interstitialRequests;
		titleCam.advertStep = true;
		Scene.Play(1f);
		Assert.Equal(adverts + 1, AdmobAd.Instance().interstitialRequests);
		titleCam.Step1();
		Assert.True(gm.gamePanel.activeSelf && titleCam.characterControlPanel.activeSelf);
		Assert.False(GameManager.gameStarted);
		titleCam.Step2();
		Scene.Play(0.1f);
		Assert.True(GameManager.gameStarted);
		Assert.True(gm.standardCamera.activeSelf);
		Assert.False(titleCam.gameObject.activeSelf);

		Application.LoadLevel(0);
		Host.Find<TitleCam>("TitleCamera").advertStep = true;
		Scene.Play(1f);
		Assert.Equal(adverts + 1, AdmobAd.Instance().interstitialRequests);
	}

	[Fact]
	public void PauseDeathAndRestart()
	{
		Scene.Start(() => { PlayerPrefs.SetFloat("CoinCount", 30); PlayerPrefs.SetFloat("BestTime", 2); });
		Scene.StartGame();
		var gm = Scene.Manager;
		gm.Pause();
		Scene.Play(0.1f);
		Assert.Equal(0, Time.timeScale);
		Host.Find<InventoryPurchases>("InventoryPanel").PurchaseWeaponCheck("Weapon2");
		gm.UnPause();
		Scene.Play(0.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(20, GameManager.coins);

		Scene.Play(3f);
		int adverts = AdmobAd.Instance().interstitialRequests;
		// About 3.2 s into the game, this hit kills the player. The level time of 00:03 beats the
		// stored best of 2, so it is saved and shown in yellow. Time then runs at 0.2, the death
		// clip plays at pitch 2, and one advert is requested.
		Scene.Player.GetComponent<DonePlayerHealth>().TakeDamage("Grenade", Scene.Player);
		Scene.Play(1f);
		Assert.True(GameManager.playerDead);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.True(gm.gameOverPanel.activeSelf);
		Assert.False(gm.gamePanel.activeSelf);
		Assert.Equal("00:03", gm.levelTime.text);
		Assert.Equal(Color.yellow, gm.bestEndTime.color);
		Assert.InRange(PlayerPrefs.GetFloat("BestTime"), 3f, 3.3f);
		Assert.Equal(20, PlayerPrefs.GetFloat("CoinCount"));
		Assert.Equal("Dead", gm.standardCamAudio.clip.name);
		Assert.True(gm.standardCamAudio.isPlaying);
		Assert.Equal(2f, gm.standardCamAudio.pitch);
		Assert.Equal(adverts + 1, AdmobAd.Instance().interstitialRequests);
		gm.Rate();
		Assert.Contains("OpenURL market://details?id=com.example.blockygame", Scene.log.ToString());

		// Restart puts the police car count back to 2. Starting the game again spawns one
		// PoliceCar clone, which raises the count to 3.
		gm.Restart();
		Scene.Play(0.1f);
		Assert.False(GameManager.playerDead);
		Assert.Equal(2, GameManager.copCarsCount);
		Scene.StartGame();
		Scene.Play(0.5f);
		Assert.Equal(3, GameManager.copCarsCount);
		Assert.Equal(1, Scene.Count("PoliceCar(Clone)", "Vehicle"));
	}

	[Fact]
	public void BestTimeIsKeptWhenNotBeaten()
	{
		// 500 seconds reads 08:20. Setting health to 0 ends the run at about 3 s, which leaves the
		// stored best and its colour unchanged.
		Scene.Start(() => PlayerPrefs.SetFloat("BestTime", 500));
		Assert.Equal("08:20", Scene.Manager.bestTime.text);
		Scene.StartGame();
		Scene.Play(2f);
		Scene.Player.GetComponent<DonePlayerHealth>().health = 0;
		Scene.Play(1f);
		Assert.Equal(500, PlayerPrefs.GetFloat("BestTime"));
		Assert.Equal("08:20", Scene.Manager.bestEndTime.text);
		Assert.NotEqual(Color.yellow, Scene.Manager.bestEndTime.color);
	}
}
