using UnityEngine;

public class GBNHZshowReward : MonoBehaviour
{
	public GameObject btn;
	/// <summary>
	/// Any value other than 0 or 1 gives no reward when the ad closes.
	/// </summary>
	public int rewardType;	// type = 0,energy; type = 1,continue
	private bool isPause;
	private float t;
	bool showOnEnable = true;
	private float loadtime = 3.5f;
	private float updatetime = 10000;
	void Awake()
	{
		loadtime = 3.5f;
		updatetime = 10000;
		// Fetching starts as soon as the object exists, which also starts the load countdown.
		ShowReward();
	}

	void GetReward()
	{
		if (rewardType == 0)
		{
			// Energy is raised by a fixed 0.15 of the bar per rewarded ad.
			ControlCam.Instance.energy.fillAmount += 0.15f;
			LANRIDORFlurry.Instance.pSetEventStr("Reward Energy Earned");
			ControlCam.Instance.StartCoroutine(ControlCam.Instance.offtext());
			Time.timeScale = 1.0f;
		}
		else if (rewardType == 1)
		{
			PlayerPrefs.SetInt ("Save", 1); 
			LANRIDORFlurry.Instance.pSetEventStr("Reward Continue Earned");
			// The saved gamemode is one below the current gameMode before the level restarts.
			PlayerPrefs.SetInt("gamemode", ControlCam.Instance.gameMode-1);
			GameManager.Instance.LevelRestart();
		}
	}

	void Start()
	{
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if (adState.Equals("show")) {
				// Called when an ad has been successfully shown.
				PauseOn();
			}
			if (adState.Equals("hide")) {
				// Called when an ad has been dismissed.
				PauseOff();
				// The reward is granted when the ad is hidden, after PauseOff restores time and
				// sound.
				GetReward();
			}
			if (adState.Equals("click")) {
				// Called when an ad has been clicked.
			}
			if (adState.Equals("failed")) {
				// Called when an ad has failed. The ad will automatically refresh, so you don't need to load a new one.
			}
			if (adState.Equals("available")) {
				// Called when an ad was loaded and is available to show, after previously being unavailable.
			}
			// One of these ("available" or "unavailable") is guaranteed to be called shortly after initializing Heyzap.
			if (adState.Equals("fetch_failed")) {
				// Called when a call to PreFetch or Show has failed.
				// This is different from "failed" above.
				// The ad will not refresh, so you can safely load a different ad.
			}
			if (adState.Equals("audio_starting")) {
				// Called when an ad will play audio, eg a video ad with sound.
				// This is mostly useful if you're using Unity's built-in audio, since Heyzap's library can automatically handle
				// pausing standard audio. If you're using Unity's built-in
				// AudioListener, you should use these callbacks to disable it (and resume it later). If you use FMod, you can
				// disable your FMod master channel
			}
			if (adState.Equals("audio_finished")) {
				// Called when an ad will stop playing audio.
			}
		};
		
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
	}

	void PauseOn()
	{
		// Remembers that the game was already paused before the ad, so PauseOff keeps it paused.
		if(Time.timeScale == 0)
			isPause = true;
		Time.timeScale = 0;
		AudioListener.volume = 0f;
	}

	void PauseOff()
	{
		Time.timeScale = 1.0f;
		if(isPause)
		{
			Time.timeScale = 0;
			isPause = false;
		}
		AudioListener.volume = 1f;
	}

	public void ShowReward()
	{
		t = loadtime;
		Heyzap.HZIncentivizedAd.Fetch();
	}

	void Update()
	{
		// Unscaled time keeps the countdown running even while timeScale is 0.
		t -= Time.unscaledDeltaTime;
		// With loadtime 3.5, availability is polled from 1.5 s after the fetch until 3.5 s, then
		// loading ends.
		if(t < 2)
		{
			if(t < 0)
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			if (Heyzap.HZIncentivizedAd.IsAvailable())
			{
				// A large value keeps the countdown from reaching the show branch again.
				t = updatetime;
				Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}		
	}
}
