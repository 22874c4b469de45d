/*
 * Shows the right or the left half of a two-sided tutorial, or hides both; each half is a panel, a
 * hand image and localized text switched together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    public Image rightPanel;
    public Image leftPanel;
    public Image handLeft;
    public Image handRight;
    public Text rightText;
    public Text leftText;

    void Start()
    {
        rightText.text = MyLocale.instance.Tutorial_01;
        leftText.text = MyLocale.instance.Tutorial_02;
    }

    public void EnableRight()
    {
        // Each method sets both sides, so after EnableRight or EnableLeft only one side is
        // visible.
        rightText.enabled = handRight.enabled = rightPanel.enabled = true;
        leftText.enabled = handLeft.enabled = leftPanel.enabled = false;
    }

    public void EnableLeft()
    {
        rightText.enabled = handRight.enabled = rightPanel.enabled = false;
        leftText.enabled = handLeft.enabled = leftPanel.enabled = true;
    }

    public void DisableAll()
    {
        rightText.enabled = handRight.enabled = rightPanel.enabled = false;
        leftText.enabled = handLeft.enabled = leftPanel.enabled = false;
    }
}
