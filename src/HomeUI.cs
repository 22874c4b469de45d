using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeUI : UI
{
    public Button homeButton;

    // Start is called before the first frame update
    void Start()
    {
        // Plays the click sound, then loads the "Home" scene.
        homeButton.onClick.AddListener(() =>
        {
            Au.dio.playSound(So.und.ButtonClick);
            _sceneManager.LoadNewScene("Home");
        });
    }
}
