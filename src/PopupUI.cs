/*
 * Generic titled popup: StartPopupUI fills the title and content texts and wires the close button,
 * plus the confirm button when a label is given. Both buttons end in ClosePopup, which subclasses
 * may override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupUI : Popup
{
    public GameObject mainPanel;
    public GameObject titlePanel;
    public GameObject contentPanel;
    public Button confirmButton;
    public Button closeButton;

    protected Camera worldCam;

    /// <summary>
    /// Each call adds another close listener, so it is meant to run once per popup.
    /// </summary>
    public void StartPopupUI(string title, string contentText, string buttonText = "", bool touchToClose = false)
    {
        touchClose = touchToClose;
        worldCam = Camera.main;

       
        closeButton.onClick.AddListener(() => 
        {
            ClosePopup();
        });
        
        titlePanel.GetComponentInChildren<Text>().text = title;
        contentPanel.GetComponentInChildren<Text>().text = contentText;
        // With the default empty buttonText, the confirm button is turned off instead of wired to
        // close.
        if (buttonText == string.Empty)
        {
            // The button, its image and its label are disabled so it neither shows nor takes clicks.
            confirmButton.enabled = false;
            confirmButton.GetComponent<Image>().enabled = false;
            confirmButton.GetComponentInChildren<Text>().enabled = false;
        }
        else
        {
            confirmButton.GetComponentInChildren<Text>().text = buttonText;
            confirmButton.onClick.AddListener(() => 
            {
                ClosePopup();
            });
        }
    }
}
