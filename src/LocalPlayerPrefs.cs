/*
 * Wraps PlayerPrefs keys in typed properties. Bools are stored as the ints 1 and 0, and the timer
 * is stored as a string of ticks.
 */
using UnityEngine;
using System;

/// <summary>
/// The player's settings and progress, all kept through PlayerPrefs.
/// </summary>
public class LocalPlayerPrefs : MonoBehaviour {

	public static LocalPlayerPrefs instance = null;

	void Awake() {
		instance = this;
	}

	public bool AdsEnabled {
		// An absent key reads as the default given here, so ads count as enabled until turned off.
		get { return GetBool ("AdsEnabled", true); }
		set { SetBool ("AdsEnabled", value); }
	}

	public bool Cheat {
		get { return GetBool ("Cheat", false); }
		set { SetBool ("Cheat", value); }
	}

	public bool Stats {
		get { return GetBool ("Stats", false); }
		set { SetBool ("Stats", value); }
	}

	public bool Music {
		get { return GetBool ("Music", true); }
		set { SetBool ("Music", value); }
	}

	public bool Sounds {
		get { return GetBool ("Sounds", true); }
		set { SetBool ("Sounds", value); }
	}

	public int MaxLevel {
		get { return PlayerPrefs.GetInt ("MaxLevel", 0); }
		set { PlayerPrefs.SetInt ("MaxLevel", value); }
	}

	public int LastLevelPlayed {
		get { return PlayerPrefs.GetInt ("LastLevelPlayed", 0); }
		set { PlayerPrefs.SetInt ("LastLevelPlayed", value); }
	}

	public int PlayerLevel {
		// Returns the same value as MaxLevel.
		get { return MaxLevel; }
	}

	public int GetLevelAttempts(int level) {
		// Each level has its own key, for example "LevelAttempts3".
		return PlayerPrefs.GetInt ("LevelAttempts" + level, 0);
	}

	public void AddLevelAttempt(int level) {
		PlayerPrefs.SetInt ("LevelAttempts" + level, GetLevelAttempts (level) + 1);
	}

	// With no timer stored this gives DateTime.MinValue, a time already past.
	public DateTime GetTimer() {
		// A stored value that is not a number makes long.Parse throw.
		return new DateTime (long.Parse (PlayerPrefs.GetString ("Timer", "0")));
	}

	public void SetTimer(DateTime time) {
		PlayerPrefs.SetString ("Timer", time.Ticks.ToString ());
	}

	bool GetBool(string key, bool defaultValue) {
		// Any stored number other than 1 reads as false.
		return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) == 1;
	}

	void SetBool(string key, bool value) {
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}
}
