/*
 * Keeps the round state across scenes. On each scene load, OnLevelWasLoaded looks for a Level and
 * does nothing when there is none. Otherwise it settles the level number, counts an attempt and
 * sets up rotation and input. Then it either opens the first tutorial popup or spawns a ball one
 * frame later. LevelWon and BallLost both call EndRound to stop input and the ball. They then open
 * a popup through OpenPopup, and a coroutine polls until the popup object is destroyed. After that
 * the game goes to the map, or a revive continues the round. The managers are cached in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Kept across scenes on the "GameManager" object with the other managers. Starts each level and
/// ends it: won, lost with a revive offer, or over.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance = null;

	public string gameBuild;
	public int totalLevels;
	public float ballSpeed;
	public float rotationTime;
	public float rotationMinSpeed;
	public float rotationMaxSpeed;

	LocalPlayerPrefs _playerPrefs;
	MySceneManager _sceneManager;
	LivesManager _livesManager;
	MyLocale _locale;
	Level _level;

	GameObject ball;
	int level;
	int score;
	int ballIndex;
	bool firstMoveMade;
	bool replayVideoReady;
	bool nextLevelUnlocked;
	bool autoLoad;
	bool reviveAccepted;
	Info gameOverReason;

	void Awake() {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start() {
		_playerPrefs = LocalPlayerPrefs.instance;
		_sceneManager = MySceneManager.instance;
		_livesManager = LivesManager.instance;
		_locale = MyLocale.instance;

		GPaymnetManager.init ();
	}

	void OnLevelWasLoaded() {
		_level = FindObjectOfType<Level> ();
		// Scenes such as Splash, Home, Map and NoLives contain no Level, so they skip all round
		// setup.
		if (!_level)
			return;

		// Scene "Game" has no number in its name: it plays the last level again.
		if (!int.TryParse (SceneManager.GetActiveScene ().name, out level))
			level = _playerPrefs.LastLevelPlayed;
		_playerPrefs.LastLevelPlayed = level;
		// The attempt is counted before the check below, so the first play of level 0 reads an
		// attempt count of 1.
		_playerPrefs.AddLevelAttempt (level);
		score = 0;
		replayVideoReady = autoLoad = false;

		_level.RotationTime = rotationTime;
		_level.RotationMinSpeed = rotationMinSpeed;
		_level.RotationMaxSpeed = rotationMaxSpeed;
		InputHelper.InputEnabled = InputHelper.InputLeftEnabled = InputHelper.InputRightEnabled = true;
		FindObjectOfType<LevelUI> ().SetLevelDisplay (level);

		// Only the first attempt of level 0 opens the tutorial popup. On later attempts of level 0
		// neither branch runs.
		if (level == 0 && _playerPrefs.GetLevelAttempts (0) == 1) {
			OpenPopup<PopupTutorial> ("PopupTutorial").Tutorial (_locale.Tutorial, _locale.BreakAllTheBricks, _locale.TipBrickOrder, _locale.Play);
		} else if (level != 0) {
			StartCoroutine (SpawnBall ());
		}
	}

	// Waits one frame, so that the level's effects are ready for the new ball.
	IEnumerator SpawnBall() {
		yield return null;
		ContinueFromTutorial ();
	}

	public void ContinueFromTutorial() {
		ball = Instantiate (Resources.Load ("Prefabs/Ball"), _level.transform.position, Quaternion.identity) as GameObject;
		// With four colors, level 6 gives ballIndex 2. The value is set after Instantiate returns,
		// and Ball reads it in Start, which Unity calls later.
		ballIndex = level % ColorManager.instance.brickColor1.Length;
	}

	public void LevelWon() {
		EndRound ();
		// Only winning the highest unlocked level raises MaxLevel; replaying an older level leaves
		// it as it is.
		if (level == _playerPrefs.MaxLevel) {
			_playerPrefs.MaxLevel++;
			nextLevelUnlocked = autoLoad = true;
		}

		if (level == 0)
			OpenPopup<PopupTutorialLevelWon> ("PopupTutorialLevelWon").StartPopupUI (_locale.Congratulations, _locale.AllBricksDestroyed, _locale.Continue);
		else
			StartCoroutine (ShowLevelWon ());
	}

	IEnumerator ShowLevelWon() {
		LevelInfo info = OpenPopup<LevelInfo> ("LevelInfo");
		info.StartPopup (Info.CONGRATULATIONS, _locale.AllBricksDestroyed);
		// A destroyed Unity object compares as false, so the loop waits until the popup is gone.
		while (info)
			yield return null;

		GameOver (true, false);
		_sceneManager.LoadNewScene ("Map");
	}

	public void BallLost(Info reason) {
		gameOverReason = reason;
		EndRound ();

		if (level == 0) {
			// MOVES gives OutOfMoves, FATAL gives BallDestroyed, and any other reason, such as
			// LOST, gives BallLost.
			string title = (reason == Info.MOVES) ? _locale.OutOfMoves : (reason == Info.FATAL) ? _locale.BallDestroyed : _locale.BallLost;
			OpenPopup<PopupTutorialLevelLost> ("PopupTutorialLevelLost").StartPopupUI (title, _locale.TipBrickOrder, _locale.TryAgain);
		} else {
			StartCoroutine (OfferRevive ());
		}
	}

	IEnumerator OfferRevive() {
		LevelInfo info = OpenPopup<LevelInfo> ("LevelInfo");
		info.StartPopup ((gameOverReason == Info.MOVES) ? Info.OUTOFMOVES : gameOverReason, _locale.BreakAllTheBricks, true);
		while (info)
			yield return null;

		if (reviveAccepted) {
			if (gameOverReason == Info.MOVES) {
				// After running out of moves the ball still exists, so the round gains 5 moves and
				// the ball resumes. After a loss the ball was destroyed, so a new one is spawned.
				_level.StartCoroutine (_level.AddMoves (5));
				ball.GetComponent<MoveBall> ().enabled = true;
			} else {
				ContinueFromTutorial ();
			}
			InputHelper.InputEnabled = true;
		} else {
			GameOver (false, false);
			_sceneManager.LoadNewScene ("Map");
		}
	}

	public void GameOver(bool levelWon, bool restart) {
		EndRound ();

		// A lost round costs a life once the first move is made.
		if (!levelWon && firstMoveMade) {
			_livesManager.RemoveLife ();
			// The lives bar is found by the name Instantiate gave it in
			// MySceneManager.OnLevelWasLoaded.
			StartCoroutine (GameObject.Find ("LivesUI(Clone)").GetComponent<LifeUI> ().SubstractLives (_livesManager.CurrentLives));
		}

		if (restart)
			_sceneManager.ReloadScene ();
	}

	void EndRound() {
		InputHelper.InputEnabled = false;
		// The ball may already be destroyed, in which case Unity's bool conversion gives false.
		if (ball)
			ball.GetComponent<MoveBall> ().enabled = false;
	}

	T OpenPopup<T>(string prefab) where T : Component {
		GameObject popup = Instantiate (Resources.Load ("Prefabs/UI/" + prefab)) as GameObject;
		return popup.GetComponent<T> ();
	}

	public string GameBuild {
		get { return gameBuild; }
	}

	public int TotalLevels {
		get { return totalLevels; }
	}

	public float BallSpeed {
		get { return ballSpeed; }
	}

	// The map page of the last level played, 24 levels a page; level 0 is on the first.
	public int GetCurrentStage {
		// With LastLevelPlayed 0 or 24 this gives 1, with 25 it gives ceil(1.04) = 2, and with 48
		// it gives 2.
		get { return Mathf.Max (1, Mathf.CeilToInt (_playerPrefs.LastLevelPlayed / 24f)); }
	}

	public bool FirstMoveMade {
		get { return firstMoveMade; }
		set { firstMoveMade = value; }
	}

	public bool ReplayVideoReady {
		get { return replayVideoReady; }
		set { replayVideoReady = value; }
	}

	public int Score {
		get { return score; }
		set { score = value; }
	}

	public int BallIndex {
		get { return ballIndex; }
	}

	public bool NextLevelUnlocked {
		get { return nextLevelUnlocked; }
		set { nextLevelUnlocked = value; }
	}

	public bool AutoLoad {
		get { return autoLoad; }
		set { autoLoad = value; }
	}

	public Info GameOverReason {
		get { return gameOverReason; }
	}

	public bool ReviveAccepted {
		get { return reviveAccepted; }
		set { reviveAccepted = value; }
	}

	public GameObject Ball {
		get { return ball; }
	}
}
