/*
 * Tracks the player's life count and a life-refill countdown. On start it resumes a deadline
 * stored through LocalPlayerPrefs, and StartCountdown sets a new one a minute ahead. Every second
 * UpdateTimer formats the remaining time, and sets PackageReady once the deadline has passed.
 */
using UnityEngine;
using System;

public class LivesManager : MonoBehaviour {

	private LocalPlayerPrefs playerPrefs;

	// Paket Variablen
	private bool packageReady;
	private int lifeRefillInSeconds;

	private int maxLives = 50;

	private int lifeRefillInMinutes = 1;

	private int currentLives;

	private string timeParsed;

	// neeed for counting down
	private DateTime addedTime;
	private string timerDisplay;

	public static LivesManager instance = null;

	void Awake()
	{
		// The first instance stays in the static field; later ones leave it unchanged.
		if (instance != null)
			return;

		instance = this;
	}

	// Use this for initialization
	void Start () {
		// LocalPlayerPrefs must sit on the same GameObject.
		playerPrefs = GetComponent <LocalPlayerPrefs> ();

		lifeRefillInSeconds = lifeRefillInMinutes * 60;

		ContinueCountdown ();
	}

	public void StartCountdown()
	{
		addedTime = DateTime.Now.AddSeconds(lifeRefillInSeconds);
		playerPrefs.SetTimer (addedTime);

		InvokeRepeating ("UpdateTimer", 0f, 1f);	// Timer wird auf anderem Objekt initialisiert
	}

	void ContinueCountdown()
	{
		addedTime = playerPrefs.GetTimer ();

		InvokeRepeating ("UpdateTimer", 0f, 1f);	// Timer wird auf anderem Objekt initialisiert
	}

	void UpdateTimer() 
	{
		TimeSpan remaining = addedTime - DateTime.Now;

		if (DateTime.Now < addedTime) {
			// With 75 seconds left this shows "01m 15s". After the deadline the last text stays
			// unchanged.
			timerDisplay = string.Format ("{0:00}m {1:00}s", remaining.Minutes, remaining.Seconds);
			packageReady = false;
		} else {
			packageReady = true;
		}
	}

	public void AddLives(int lives)
	{
		currentLives += lives;
		// Needs an object named LivesUI(Clone) with a LifeUI component.
		StartCoroutine (GameObject.Find ("LivesUI(Clone)").GetComponent <LifeUI> ().AddLives (lives));
	}

	public void RemoveLife()
	{
		// The count never drops below zero.
		if (currentLives > 0)
			currentLives--;
		else
			currentLives = 0;
	}

    public int CurrentLives{
        get {
            return currentLives;
        }
        set{
            currentLives = value;
        }
    }

	public string TimerDisplay {
		get { return timerDisplay; }
	}

	public int MaxLives
	{
		get { return maxLives; }
	}

	public bool PackageReady
	{
		get { return packageReady; }
		set { packageReady = value; }
	}
}
