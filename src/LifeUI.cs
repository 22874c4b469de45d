/*
 * Shows the life count and animates changes to it. Both coroutines set the scene manager's
 * UIisAnimated flag for the length of the animation and clear it at the end. AddLives counts the
 * shown number upward, then loads the Game scene if the active scene has build index 2.
 * SubstractLives blinks the first life icon and the count before writing the new value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LifeUI : UI
{
    public Image[] lifeImages;
    public Text livesText;
    public Button addLives;

    // Start is called before the first frame update
    void Start()
    { 
        addLives.onClick.AddListener(() => { _sceneManager.NoLivesSceneInit(); });
        addLives.interactable = true;
    }

    public void EnablePlusButton(bool isEnabled)
    {
        addLives.interactable = isEnabled;
    }

    public IEnumerator AddLives(int lives)
    {
        
        _sceneManager.UIisAnimated = true;
        // The start value comes from the label text, so the label must hold an integer; otherwise
        // int.Parse throws.
        int currentLives = int.Parse(livesText.text);
        float blinkTime = 0.01f;
        // The bound is inclusive, so adding 3 to 5 shows 5, 6, 7, 8: four steps of 0.01 s.
        for (int i = currentLives; i <= currentLives + lives; i++)
        {
            livesText.text = i.ToString();
            yield return new WaitForSeconds(blinkTime);
        }
        yield return new WaitForSeconds(0.3f);
        _sceneManager.UIisAnimated = false;
        if (SceneManager.GetActiveScene().buildIndex == 2)
            _sceneManager.LoadNewScene("Game");

    }
    public IEnumerator SubstractLives(int lives)
    {
        _sceneManager.UIisAnimated = true;
        int numberOfBlinks = 4;
        float blinkTime = 0.1f;
        // Four cycles of 0.1 s hidden and 0.1 s shown take 0.8 s before the count changes.
        for(int i = 0; i < numberOfBlinks; i++)
        {
            lifeImages[0].enabled= livesText.enabled = false;
            yield return new WaitForSeconds(blinkTime);
            lifeImages[0].enabled= livesText.enabled = true;
            yield return new WaitForSeconds(blinkTime);
        }
        // The argument is shown as the new count, not subtracted from the current one.
        livesText.text = lives.ToString();
        yield return new WaitForSeconds(0.3f);
        _sceneManager.UIisAnimated = false;
    }
}
