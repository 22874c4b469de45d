using UnityEngine;
using UnityEngine.UI;

public class LivesPackage : UI
{
    public Text timeUntillNextLife, timeUntillNextLifeText;
    public Button collectButton;
    public Animator livesCharging;
    // Start is called before the first frame update
    void Start()
    {
        // Fills the label from the locale so it follows the player's language.
        timeUntillNextLifeText.text = _locale.CollectFreeLives;
        // A ready package fills the lives up to the maximum and starts the next countdown.
        collectButton.onClick.AddListener(() =>
        {
            LivesManager lives = LivesManager.instance;
            if (!lives.PackageReady) return;
            lives.AddLives(lives.MaxLives - lives.CurrentLives);
            lives.StartCountdown();
        });
    }

    void Update()
    {
        timeUntillNextLife.text = LivesManager.instance.TimerDisplay;
    }
}
