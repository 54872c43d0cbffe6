// Stand-in for the ad network: interstitials print a line; one rewarded video is always ready and completes.
using System;

public static class Ads
{
	public static void ShowInterstitial(string Place) {Console.WriteLine("Ads: interstitial (" + Place + ")");}
	
	public static bool RewardedReady() {return true;}
	
	public static bool ShowRewarded()
	{
		Console.WriteLine("Ads: rewarded video played to the end");
		return true;
	}
}
