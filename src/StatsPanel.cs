/*
 * Shows a debug overlay with frame rate, player level, ball speed, build and ad state, refreshed
 * every 0.1 seconds while the Stats preference is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel : MonoBehaviour
{
    FPS _fps;
    LocalPlayerPrefs _playerPrefs;
    public Image debugPanel;
    public Text debugText;

	bool statsEnabled; 

	void Start ()
	{
		SetupStats();
	}

	/// <summary>
	/// Only here are the preferences and the Stats flag read; in Start statsEnabled still has its
	/// default of false, so the first SetupStats hides the panel.
	/// </summary>
	void OnLevelWasLoaded()
	{
		_playerPrefs = LocalPlayerPrefs.instance;
		statsEnabled = _playerPrefs.Stats;
		SetupStats();
	}

	void SetupStats()
    {
        _fps = gameObject.AddComponent<FPS>();
		debugPanel.enabled = statsEnabled;
        debugText.enabled = statsEnabled;

		if(statsEnabled)
		{
        	InvokeRepeating("UpdateStats", 0.1f, 0.1f);
		}

    }

    void UpdateStats()
    {
        float fps = _fps.FramesPerSecond;
        int playerLevel = LocalPlayerPrefs.instance.PlayerLevel;
        float speed = GameManager.instance.BallSpeed;
        string build = GameManager.instance.GameBuild;
		bool ads = _playerPrefs.AdsEnabled;

        string stats = string.Format("***STATS***\nFPS: {0:##.#}\nPlayer Level: {1}\nBall Speed:{2}\nbuild: {3}\nADS enabled: {4}", fps, playerLevel ,speed, build, ads);
        debugText.text = stats; 
    }
}
