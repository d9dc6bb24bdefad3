/*
 * Sets landscape orientation at load, initializes ads, and on mobile shows one ad while
 * SaveData.adSeen is false.
 */
using UnityEngine;

public class Loader : MonoBehaviour {
	public GameObject gameManager;
	public GameObject notify;

	void Awake()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		if (UnityEngine.Advertisements.Advertisement.isReady () && !SaveData.adSeen && Application.isMobilePlatform) {
			UnityEngine.Advertisements.Advertisement.Show ();
			SaveData.adSeen = true;
		}

	}
}
