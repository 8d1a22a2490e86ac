// Stand-in for the ad service's component: it shows no ad, it only logs that one was shown.
using UnityEngine;

public class AdmobAds : MonoBehaviour
{
	public void ShowInterstitial()
	{
		Debug.Log("interstitial ad shown");
	}
}
