/*
 * Runs the title screen. It caches the game, scene and preference singletons, wires the start,
 * leaderboard and settings buttons, appends the build to the version label, and starts an
 * input-polling coroutine. Start goes to scene "0" when the stored max level is 0, and to Map
 * otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartScene : MonoBehaviour {
    GameManager _gameManager;
    MySceneManager _sceneManager;
    LocalPlayerPrefs _playerPrefs;

    public Button startButton, gcButton, settingsButton;
    public Text versionNumber;

    private void Start() {
        _gameManager = GameManager.instance;
        _sceneManager = MySceneManager.instance;
        _playerPrefs = LocalPlayerPrefs.instance;

        startButton.onClick.AddListener(() => { NextScene(); });
        gcButton.onClick.AddListener(() => { GameCenter(); });

        settingsButton.onClick.AddListener(() => { Settings(); });
        
        // Because of +=, the label's existing text stays as a prefix to the build.
        versionNumber.text += _gameManager.gameBuild;

        StartCoroutine(Continue());
    }

    IEnumerator Continue() {
        // The buttons are turned off and back on in the same frame, so they end up interactable.
        settingsButton.interactable = gcButton.interactable =startButton.interactable = false;
        settingsButton.interactable = gcButton.interactable = startButton.interactable = true;

        bool input = false;
        // The loop ends on the first frame with a touch, or W in the editor, while no ad is on. It
        // only sets a local flag.
        while(!input) {
            if(Application.isEditor && Input.GetKeyDown(KeyCode.W) && !_sceneManager.adIsOn) {
                input = true;
            }
            if (Input.touchCount > 0 && !_sceneManager.adIsOn) {
                input = true;
            }
            yield return null;
        }
    }

    void NextScene() {
        Au.dio.playSound(So.und.ButtonClick);
        if(_playerPrefs.MaxLevel == 0) {
            _sceneManager.LoadNewScene("0");
        }
        else {
            _sceneManager.LoadNewScene("Map");
        }
    }
    void GameCenter() {
        Au.dio.playSound(So.und.ButtonClick);
        PlayServices.ShowLeaderboard();
    }

    /// <summary>
    /// Unlike the other two buttons, this one plays no click sound.
    /// </summary>
    void Settings() {
        _sceneManager.SettingsSceneInit();
    }
}
