using UnityEngine;
using UnityEngine.UI;

public class MenuUI : UI
{
    public Button homeButton;
    // Start is called before the first frame update
    void Start()
    {
        homeButton.onClick.AddListener(() => { GoHome(); });
    }

    /// <summary>
    /// Loads "Home" with no click sound, unlike HomeUI.
    /// </summary>
    void GoHome()
    {
        _sceneManager.LoadNewScene("Home");
    }
}
