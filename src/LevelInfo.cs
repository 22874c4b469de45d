/*
 * Shows a level-result or tutorial message on a panel that slides up from below the screen, waits
 * for the player, then slides off the top and closes. StartPopup fills the texts, sets up the
 * revive and no-thanks buttons when a revive is offered, then starts the Animate coroutine. The
 * input flag links these parts: once it is true, Animate runs the exit slide and calls ClosePopup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : Popup
{
    public GameObject mainPanel;
    public Text infoText;
    public Text tapText;
    public Canvas canvas;
    // Unity ADS
    public Button reviveButton;
    public Button noThanksButton;
    public Text tipBrickOrder;
    public Sprite reviveNormal;
    public Sprite revivePlus;

    private bool input;
    private string displayString = string.Empty;
    /// <summary>
    /// When true, Animate ignores touches and only the revive or no-thanks button ends its wait.
    /// </summary>
    private bool hasRevive;

    public void StartPopup(Info title, string subtitle, bool revive = false)
    {
        AssignText(title, subtitle);
        hasRevive = revive;
        if (hasRevive)
        {
            Revive();
        }

        StartCoroutine(Animate());
    }

    private void Revive()
    {
        var rewardCanvasGroup = reviveButton.GetComponentInParent<CanvasGroup>();
        var img = reviveButton.image;

        if (_gameManager.GameOverReason == 0)
        {
            img.sprite = revivePlus; // Plus Button (Reason 0)
        }
        else
        {
            img.sprite = reviveNormal; // Heart Button (Others)
        }

        reviveButton.image = img;
        rewardCanvasGroup.alpha = 1;
        rewardCanvasGroup.blocksRaycasts = true;
        rewardCanvasGroup.interactable = true;
        // Defaults to declined; only the revive button sets it true, before the ad is shown.
        _gameManager.ReviveAccepted = false;

        tipBrickOrder.text = _locale.TipBrickOrder;
        reviveButton.onClick.AddListener(() =>
        {
            _gameManager.ReviveAccepted = true;
            input = true;
            _adsManageer.ShowReviveVideo();
        });
        noThanksButton.GetComponentInChildren<Text>().text = _locale.NoThanks;
        noThanksButton.onClick.AddListener(() =>
        {
            input = true;
        });
    }

    private IEnumerator Animate()
    {
        //wait for end of frame to be sure about screen size
        yield return null;

        var rect = mainPanel.GetComponent<RectTransform>();
        // Starts two screen heights below centre; the ease runs from -2h by a distance of 2h, so at
        // duration it sits at the centre.
        var startPosition = -Screen.height *2;
        var position = startPosition;
        const float duration = 0.5f;
        var elapsedTime = 0f;

        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, startPosition);
        canvas.enabled = true;

        while (elapsedTime < duration)
        {
            position = Interpolate.EaseOutQuint(startPosition, Mathf.Abs(startPosition), elapsedTime, duration);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, position);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        
        tapText.enabled = true;
        // Cleared after the slide-in so that a button press made while the panel was still moving
        // does not skip the wait.
        input = false;
        while (!input)
        {
            // Without a revive, any touch this frame sets input; with one, input changes only
            // through the button handlers.
            input = (!hasRevive) ? input |= (Input.touchCount > 0) : input;
            yield return null;
        }

        elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // The exit eases from the centre upward by three screen heights; with a height of 1000
            // the panel ends near y 3000, off the top.
            position = Interpolate.EaseInQuint(0f, Screen.height * 3, elapsedTime, duration);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, position);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Pauses after the slide-out before the popup is destroyed.
        yield return new WaitForSeconds(0.5f);
        ClosePopup();
    }

    private void AssignText(Info title, string subtitle)
    {
        // Any unlisted Info value logs an error and keeps the previous displayString, which is
        // empty on a first call.
        if (title == Info.OUTOFMOVES)
        {
            displayString = _locale.OutOfMoves;
        }
        else if (title == Info.LOST)
        {
            displayString = _locale.BallLost;
        }
        else if (title == Info.FATAL)
        {
            displayString = _locale.BallDestroyed;
        }
        else if (title == Info.CONGRATULATIONS)
        {
            displayString = _locale.Congratulations;
        }
        else if (title == Info.BREAKBRICK)
        {
            displayString = _locale.BreakAllTheBricks;
        }
        else if (title == Info.ALL_BRICKS_DESTROYED)
        {
            displayString = _locale.AllBricksDestroyed;
        }
        else if (title == Info.TUTORIAL)
        {
            displayString = _locale.Tutorial;
        }
        else
        {
            Debug.LogError("LevelInfo::AssignText - No Valid Reason");
        }
        
        infoText.text = displayString;
        // Hidden until the slide-in finishes, when Animate enables it.
        tapText.enabled = false;
        tapText.text = subtitle;
    }
}
