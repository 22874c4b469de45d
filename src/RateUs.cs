/*
 * Popup with the same title, content and confirm-button layout as PopupUI. Its confirm button
 * opens a store page through Application.OpenURL instead of closing, and closeButton is not wired
 * here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RateUs : Popup
{
    public GameObject mainPanel;
    public GameObject titlePanel;
    public GameObject contentPanel;
    public Button confirmButton;
    public Button closeButton;

    protected Camera worldCam;


    public void StartPopupUI(string title, string contentText, string buttonText = "", bool touchToClose = false)
    {
        touchClose = touchToClose;
        worldCam = Camera.main;
        titlePanel.GetComponentInChildren<Text>().text = title;
        contentPanel.GetComponentInChildren<Text>().text = contentText;
        // An empty buttonText hides the button and its image, while its label Text stays enabled.
        if (buttonText == string.Empty)
        {
            confirmButton.enabled = false;
            confirmButton.GetComponent<Image>().enabled = false;
        }
        else
        {
            confirmButton.GetComponentInChildren<Text>().text = buttonText;
            confirmButton.onClick.AddListener(() => RateUsPlayStore());
        }
    }

    void RateUsPlayStore()
    {
        Application.OpenURL("market://details?id=com.example.brickybreak");
    }
}
