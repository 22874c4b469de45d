/*
 * Runs the in-level header. It shows the level number, routes the pause button to the scene
 * manager's pause, and shows a level-win cheat button only when the cheat preference is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : UI
{
    public Text levelDisplay;
    public Button pauseButton, cheatLevelWin;

    // Start is called before the first frame update
    void Start()
    {
        pauseButton.onClick.AddListener(() => { ButtonClick(); Pause(); });
        pauseButton.interactable = true;

        if (_playerPrefs.Cheat)
        {
            // Turning off both the image and the Button component makes the cheat button invisible
            // and unable to take clicks.
            cheatLevelWin.image.enabled = cheatLevelWin.enabled = true;
            cheatLevelWin.onClick.AddListener(() => { _gameManager.LevelWon(); });
        }
        else
        {
            cheatLevelWin.image.enabled = cheatLevelWin.enabled = false;
        }
    }

    public void EnablePauseButton(bool isEnabled)
    {
        pauseButton.interactable = isEnabled;
    }
    public void SetLevelDisplay(int level)
    {
        string tempString = level.ToString();
        levelDisplay.text = tempString;
    }

    void Pause()
    {
        // Pausing is skipped while InputHelper input is off, but ButtonClick in the listener has
        // already run by then.
        if (InputHelper.InputEnabled == false) return;
        _sceneManager.Pause(true);
    }
}
