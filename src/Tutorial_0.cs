using System.Collections;
using UnityEngine;

/// <summary>
/// Scripted first level that pauses the ball and allows one rotation direction at a time. Full
/// input comes back once every brick is gone.
/// </summary>
public class Tutorial_0 : MonoBehaviour
{
    public TutorialUI tutorialUI;
    GameManager _gameManager;
    MySceneManager _sceneManager;
    MyLocale _locale;
    LocalPlayerPrefs _playerPrefs;

    MoveBall _ball;
    Level _level;
    float timer;
    float timeToRotate = 1;
    private void Awake()
    {
        // Turned off here as well as in Start, so input is already off before any Start in the
        // scene runs.
        InputHelper.InputEnabled = false;
    }
    void Start()
    {
        AdsManager.instance.HideBanner();
        InputHelper.InputEnabled = false;
        _gameManager = GameManager.instance;
        _locale = MyLocale.instance;
        _sceneManager = MySceneManager.instance;
        _playerPrefs = LocalPlayerPrefs.instance;
        _level = GameObject.Find("Level").GetComponent<Level>();

        // More than one recorded attempt at level 0 skips the guided steps.
        if (_playerPrefs.GetLevelAttempts(0) > 1)
        {
            _gameManager.ContinueFromTutorial();
        }
        else
        {
            StartCoroutine(Step1());
        }
    }

    IEnumerator Step1()
    {
        // The ball may spawn after this Start, so wait for it.
        while (_gameManager.Ball == null)
            yield return null;

        _ball = _gameManager.Ball.GetComponent<MoveBall>();

        InputHelper.InputEnabled = false;
        while (_ball.distance < 1f)
        {
            yield return null;
        }

        _ball.Pause();

        yield return new WaitForSeconds(0.3f);
        tutorialUI.EnableRight();
        InputHelper.InputEnabled = true;
        InputHelper.InputLeftEnabled = false;
        InputHelper.InputRightEnabled = true;

        // eulerAngles.z reads from 0 to 360 and a right turn lowers it, so the turn is read as the
        // angle from z back to zero. Only a right turn past 46 ends this loop, and then the angle
        // snaps back to zero.
        while (Mathf.DeltaAngle(_level.RotatingGroup.eulerAngles.z, 0) <= 46)
        {
            yield return null;
        }

        _level.RotatingGroup.eulerAngles = Vector3.zero;
        InputHelper.InputEnabled = false;
        InputHelper.InputRightEnabled = false;
        tutorialUI.DisableAll();
        _ball.Pause();

        // Step 2 begins once two or fewer bricks remain.
        while (_level.BrickCurrentNumber > 2)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Step2());
    }

    IEnumerator Step2()
    {
        _ball.Pause();
        tutorialUI.EnableLeft();
        InputHelper.InputEnabled = true;
        InputHelper.InputLeftEnabled = true;
        InputHelper.InputRightEnabled = false;

        // Waits for the left turn to reach 90 (a right turn reads below zero), then pins z at
        // exactly 90 to drop any overshoot.
        while (Mathf.DeltaAngle(0, _level.RotatingGroup.eulerAngles.z) < 90)
        {
            yield return null;
        }

        _level.RotatingGroup.eulerAngles = new Vector3(0, 0, 90);
        tutorialUI.DisableAll();
        _ball.Pause();
        InputHelper.InputEnabled = false;
        InputHelper.InputLeftEnabled = false;
        yield return new WaitForSeconds(1f);
        StartCoroutine(Step3());
    }

    IEnumerator Step3()
    {
        // Full input returns only after the last brick is cleared.
        while (_level.BrickCurrentNumber > 0)
        {
            yield return null;
        }
        InputHelper.InputEnabled = true;
        InputHelper.InputLeftEnabled = true;
        InputHelper.InputRightEnabled = true;
    }
}
