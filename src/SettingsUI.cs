/*
 * Settings popup that binds its toggles to LocalPlayerPrefs flags on the GameManager object, and
 * its buttons to restarting and closing. Start sets each toggle from the stored value before
 * adding its listener, so that first assignment does not write back or restart music. Update lets
 * the Android back key close the popup, but only after WaitForUpdate has waited one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettingsUI : Popup {

	public Text title;
	public Button resetButton;
	public Button quitButton;
	public Button restoreButton;
	public Button HZTestButton;

	public Toggle cheatToggle;
	public Toggle levelStats;

	public Toggle musicToggle;
	public Toggle soundsToggle;

	private bool enableUpdate = false;

	public void Start()
	{		
		title.text = _locale.Settings;

		StartCoroutine(WaitForUpdate());

		//Reset Button
		resetButton.onClick.AddListener(() =>
		{
			_sceneManager.Restart();
		});

		//Quit Button
		quitButton.onClick.AddListener(() =>
		{
			//Close Options Popup
			ClosePopup();
		});

		#region Restore button
		// The restore button is hidden and made unclickable through its CanvasGroup instead of
		// being deactivated.
		CanvasGroup cg = restoreButton.GetComponent<CanvasGroup>();
		cg.interactable = cg.blocksRaycasts = false;
		cg.alpha = 0.0f;
		#endregion

		#region stats
		levelStats.isOn = GameManager.instance.GetComponent<LocalPlayerPrefs>().Stats;
		levelStats.onValueChanged.AddListener(delegate(bool value)
			{
				GameManager.instance.GetComponent<LocalPlayerPrefs>().Stats = value;
			});

		cheatToggle.isOn = GameManager.instance.GetComponent<LocalPlayerPrefs>().Cheat;
		cheatToggle.onValueChanged.AddListener(delegate(bool value)
			{
				GameManager.instance.GetComponent<LocalPlayerPrefs>().Cheat = value;
			});
		#endregion

		#region sound and music
		musicToggle.isOn = GameManager.instance.GetComponent<LocalPlayerPrefs>().Music;
		musicToggle.onValueChanged.AddListener(delegate(bool value)
			{
				GameManager.instance.GetComponent<LocalPlayerPrefs>().Music = value;
				if(value)
				{
					// Turning music on starts both tracks again; in either case UpdateMixer then
					// applies the changed preference.
					Au.dio.playMusicConcurently(So.und.MusicA,So.und.MusicB,1f,0f);
				}
				else
				{
					Au.dio.StopMusic();
				}
                Au.dio.UpdateMixer();
			});

		soundsToggle.isOn = GameManager.instance.GetComponent<LocalPlayerPrefs>().Sounds;
		soundsToggle.onValueChanged.AddListener(delegate(bool value)
			{
				GameManager.instance.GetComponent<LocalPlayerPrefs>().Sounds = value;
                // Sounds only change the stored flag and the mixer; no playback is started or
                // stopped here.
                Au.dio.UpdateMixer();
			});
		#endregion

		//DEBUG Test Heyzap Mediation Button
		HZTestButton.onClick.AddListener(Heyzap.HeyzapAds.ShowMediationTestSuite);
	}

	void Update()
	{
		if(!enableUpdate)
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android) 
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				ClosePopup();
			}
		}
	}

	IEnumerator WaitForUpdate()
	{
		// The delay means a back key that is still held when the popup opens does not close it at
		// once, because Input.GetKey reports held keys and not only new presses.
		yield return new WaitForSeconds(1.0f);

		enableUpdate = true;
	}	
}
