/*
 * Closing this tutorial popup reloads the scene, then runs the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupTutorialLevelLost : PopupUI
{
    public override void ClosePopup()
    {
        _sceneManager.ReloadScene();
        base.ClosePopup();
    }
}
