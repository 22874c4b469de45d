/*
 * A pause popup whose three actions each close the popup and unpause first. Continue just resumes.
 * Reset calls GameOver(false, true). Quit calls GameOver(false, false) and loads the Map scene. On
 * Android the back key also triggers Quit, but only after the one-second delay started in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : Popup
{
    public Button continueButton, resetButton, quitButton;
    bool enableUpdate;

    private void Start()
    {
        continueButton.onClick.AddListener(Continue);
        resetButton.onClick.AddListener(Reset);
        quitButton.onClick.AddListener(Quit);
        StartCoroutine(WaitForUpdate());
    }

    IEnumerator WaitForUpdate()
    {
        yield return new WaitForSeconds(1);
        enableUpdate = true;
    }

    private void Update()
    {
        // Until WaitForUpdate sets the flag, the back key is ignored.
        if (!enableUpdate) return;
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Quit();
        }
    }

    void Continue()
    {
        ClosePopup();
        _sceneManager.Pause(false);
    }

    void Reset()
    {
        ClosePopup();
        _sceneManager.Pause(false);
        _gameManager.GameOver(false, true);
    }

    void Quit()
    {
        ClosePopup();
        _sceneManager.Pause(false);
        _gameManager.GameOver(false, false);
        _sceneManager.LoadNewScene("Map");
    }
}
