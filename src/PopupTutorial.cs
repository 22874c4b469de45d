/*
 * Tutorial popup that adds a second text line and attaches its canvas to the main camera. Closing
 * it tells the game manager to continue from the tutorial before the base close destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupTutorial : PopupUI
{
    public Canvas mainCanvas;
    public Text secondText;

    public void Tutorial(string title, string contentText, string secondTextString, string buttonText, bool touchToClose = false)
    {
        StartPopupUI(title, contentText, buttonText, touchToClose);
        secondText.text = secondTextString;
        mainCanvas.worldCamera = Camera.main;
    }

    public override void ClosePopup()
    {
        _gameManager.ContinueFromTutorial();
        base.ClosePopup();
    }
}
