// Stand-in for the ad service (AdmobAd): counts the interstitial requests and shows nothing.
public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	public int interstitialRequests;

	public static AdmobAd Instance() => instance;

	public void LoadInterstitialAd()
	{
		interstitialRequests++;
	}
}
