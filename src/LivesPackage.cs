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
    }
}
