// Stand-in for the ad service (no ads are served): it remembers and prints what it is asked.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;
	public bool bannerHidden;

	void Awake()
	{
		instance = this;
	}

	public void HideBanner()
	{
		bannerHidden = true;
		Debug.Log("Ads: banner hidden");
	}

	public void ShowReviveVideo()
	{
		Debug.Log("Ads: revive video shown");
	}
}
