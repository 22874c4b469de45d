/*
 * Routes every scene change through SceneFadeInOut.instance.LoadScene. On each scene load it adds
 * a LivesUI showing the current lives. Its other methods open the popups, pause the ball and
 * input, and reset saved progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Loads scenes through the fade, opens the settings and pause popups and puts the lives bar into
/// every scene after the first.
/// </summary>
public class MySceneManager : MonoBehaviour {

	public static MySceneManager instance = null;

	public bool adIsOn;
	public GameObject loadingOverlay;

	private bool popupIsOn;
	private bool uiIsAnimated;

	void Awake() {
		instance = this;
	}

	void OnLevelWasLoaded() {
		// A fresh lives bar is created for each loaded scene; GameManager.GameOver finds it by the
		// name "LivesUI(Clone)".
		GameObject livesUI = Instantiate (Resources.Load ("Prefabs/UI/LivesUI")) as GameObject;
		livesUI.GetComponent<LifeUI> ().livesText.text = LivesManager.instance.CurrentLives.ToString ();
	}

	public void LoadNewScene(string sceneName) {
		SceneFadeInOut.instance.LoadScene (sceneName);
	}

	public void ReloadScene() {
		LoadNewScene (SceneManager.GetActiveScene ().name);
	}

	// Clears the saved progress, then goes back to the title screen.
	public void Restart() {
		LocalPlayerPrefs.instance.MaxLevel = LocalPlayerPrefs.instance.LastLevelPlayed = 0;
		// Deletes LevelAttempts0 to LevelAttempts48 when TotalLevels is 48, 49 keys in all, so the
		// tutorial's count is cleared too.
		for (int i = 0; i <= GameManager.instance.TotalLevels; i++)
			PlayerPrefs.DeleteKey ("LevelAttempts" + i);
		LoadNewScene ("Home");
	}

	public void Pause(bool pause) {
		if (pause)
			Instantiate (Resources.Load ("Prefabs/UI/Pause"));
		// Input is off while paused and back on when unpaused. Pause(false) does not remove the
		// pause popup itself.
		InputHelper.InputEnabled = !pause;
		if (GameManager.instance.Ball)
			GameManager.instance.Ball.GetComponent<MoveBall> ().enabled = !pause;
	}

	public void SettingsSceneInit() {
		Instantiate (Resources.Load ("Prefabs/UI/Settings"));
	}

	public void NoLivesSceneInit() {
		LoadNewScene ("NoLives");
	}

	public void CloseLoadingOverlay() {
		if (loadingOverlay)
			loadingOverlay.SetActive (false);
	}

	public IEnumerator TakeScreenshot() {
		// Waiting for the end of the frame lets the capture include the rendered frame. The file
		// is named after the last level played, for example "Level7.png".
		yield return new WaitForEndOfFrame ();
		ScreenCapture.CaptureScreenshot ("Level" + LocalPlayerPrefs.instance.LastLevelPlayed + ".png");
	}

	public bool PopupIsOn {
		get { return popupIsOn; }
		set { popupIsOn = value; }
	}

	public bool UIisAnimated {
		get { return uiIsAnimated; }
		set { uiIsAnimated = value; }
	}
}
