/*
 * Base class for popups. On Awake it hooks a click sound onto every child Button and Toggle and
 * marks the scene manager as having a popup open; ClosePopup clears that mark and destroys the
 * object. Subclasses override ClosePopup to run their own action and then call the base version.
 * They can also set touchClose so that any touch closes them from Update. The protected properties
 * read shared singletons on each access.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Popup : MonoBehaviour
{
    Popup instance;

    public bool touchClose;

    // Common References
    protected GameManager _gameManager { get { return GameManager.instance; } }
    protected MySceneManager _sceneManager { get { return MySceneManager.instance; } }
    protected MyLocale _locale { get { return MyLocale.instance; } }
    protected LocalPlayerPrefs _playerPrefs { get { return LocalPlayerPrefs.instance; } }
    protected AdsManager _adsManageer { get { return AdsManager.instance; } }
    /// <summary>
    /// Looks up the component on the game manager's object on every access rather than storing it.
    /// </summary>
    protected MyAnalytics _analytics { get { return _gameManager.GetComponent<MyAnalytics>(); } }

    private void Awake()
    {
        instance = GetComponent<Popup>();
        ButtonClick();
        // ClosePopup sets this back to false when the popup is closed.
        _sceneManager.PopupIsOn = true;
    }

    private void Update()
    {
        if (touchClose)
        {
            // Checked every frame, so with touchClose set, any touch on screen closes the popup.
            if (Input.touchCount > 0)
            {
                ClosePopup();
            }
        }
    }

    protected void ButtonClick()
    {
        if (instance != null)
        {
            if (instance.gameObject.GetComponentInChildren<Button>())
            {
                Button[] buttons = instance.gameObject.GetComponentsInChildren<Button>();
                foreach (Button button in buttons)
                {
                    button.onClick.AddListener(() =>
                    {
                        Au.dio.playSound(So.und.ButtonClick);
                    });
                }
            }
            if (instance.gameObject.GetComponentInChildren<Toggle>())
            {
                Toggle[] toggles = instance.gameObject.GetComponentsInChildren<Toggle>();
                foreach (Toggle toggle in toggles)
                {
                    // Both the on and off changes play the same click sound.
                    toggle.onValueChanged.AddListener((bool value) =>
                    {
                        if (value)
                        {
                            Au.dio.playSound(So.und.ButtonClick);
                        }
                        else
                        {
                            Au.dio.playSound(So.und.ButtonClick);
                        }
                    });
                }
            }
        }
    }

    public virtual void ClosePopup()
    {
        _sceneManager.PopupIsOn = false;
        Destroy(gameObject);
    }
}
