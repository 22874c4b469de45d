/*
 * Closing this tutorial popup loads the Map scene, then runs the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupTutorialLevelWon : PopupUI
{
    public override void ClosePopup()
    {
        _sceneManager.LoadNewScene("Map");
        base.ClosePopup();
    }
}
