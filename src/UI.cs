/*
 * Base class for UI components that gives shortcut properties to the game's singleton managers
 * and, in Start, attaches a click sound to the child Buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
	private UI instance;

    protected GameManager _gameManager
    {
        get { return GameManager.instance; }
    }

    protected MySceneManager _sceneManager
    {
        get{ return MySceneManager.instance; }
    }

	protected MyLocale _locale
	{
		get{ return MyLocale.instance; }
	}

    protected LocalPlayerPrefs _playerPrefs
    {
        get{ return LocalPlayerPrefs.instance; }
    }

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{		
		ButtonClick();
	}

	protected void ButtonClick()
	{
		if(instance != null)
		{
			// GetComponentsInChildren also includes a Button on this object itself, and it skips
			// inactive children.
			if(instance.gameObject.GetComponentInChildren<Button>())
			{
				Button[] buttons = instance.gameObject.GetComponentsInChildren<Button>();

				foreach(Button button in buttons)
				{
                    // Each call adds another listener, so calling this twice makes a button play
                    // the sound twice.
                    button.onClick.AddListener(() => { Au.dio.playSound(So.und.ButtonClick); });
				}
			}
		}
	}
}
