using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Persistent singleton that drives every scene fade. It survives scene loads so the fade-in after
/// a load runs on the same panel that faded out.
/// </summary>
public class SceneFadeInOut : MonoBehaviour
{
    public Image panelImage;
    public Image gear;
    public Text loadingText;

	private float fadeSpeed = 0.001f;
	public static SceneFadeInOut instance = null;


	void Awake()
	{
		if(instance == null)
			//if not, set instance to this
			instance = this;
		//If instance already exists and it's not this:
		else if(instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SceneFadeInOut.
			Destroy(gameObject);
			// Return so the duplicate skips DontDestroyOnLoad and the panel lookup before it is
			// destroyed.
			return;
		}
		DontDestroyOnLoad(gameObject);

        // Grab the Image from the children
        panelImage = GetComponentInChildren<Image>();
	}

	// Use this for initialization
	void Start()
	{
        // Enable canvas and set ofade
		GetComponent<Canvas>().enabled = true;
		StartCoroutine(fadeToClear());
	}

    /// <summary>
    /// Loads new leve
    /// </summary>
    /// <param name="levelToLoad"></param>
	public void LoadScene(string levelToLoad)
	{
		StartCoroutine(loadScene(levelToLoad));
	}

    /// <summary>
    /// Coroutine to load new level
    /// </summary>
    /// <param name="levelToLoad"></param>
    /// <returns></returns>
	IEnumerator loadScene(string levelToLoad)
	{
		// The order matters: the panel is fully black before the load starts and only clears after
		// the new scene is in.
		yield return StartCoroutine(fadeToBlack());

		yield return SceneManager.LoadSceneAsync(levelToLoad);

		yield return StartCoroutine(fadeToClear());
	}

    /// <summary>
    /// Fade in coroutine to black
    /// </summary>
	IEnumerator fadeToBlack()
	{
		//Value 0= no color, value 1 = full color
        panelImage.color = Color.clear;
        panelImage.enabled = true;

        gear.color = Color.clear;
        gear.enabled = false;

        loadingText.color = Color.clear;
        loadingText.enabled = false;

        var alpha = 0.0f;
        while (panelImage.color.a < 0.96f)
		{
            panelImage.color = new Color(0.0f, 0.0f, 0.0f, alpha);
            gear.color = loadingText.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			
            // Update alpha
            alpha += 0.10f;

            // Wait 
            yield return new WaitForSeconds(fadeSpeed);
		}
        panelImage.color = Color.black;
	}

    /// <summary>
    /// Fade out Image.Color.alpha from current color alpha to 0
    /// </summary>
    /// <returns></returns>
	IEnumerator fadeToClear()
	{
		
		//Value 0= no color, value 1 = full color
        var alpha = 1.0f;
        // The loop reads the current panel alpha. If the panel is already at or below 0.04, the
        // loop is skipped and only the disabling below runs. From 1.0 in 0.05 steps it takes about
        // 21 steps.
        while (panelImage.color.a > 0.04f)
		{			

            // Update alpha
            panelImage.color = new Color(0.0f, 0.0f, 0.0f, alpha);
            gear.color = loadingText.color = new Color(1.0f, 1.0f, 1.0f, alpha);

            // Update alpha
            alpha -= 0.05f;

            // Wait 
            yield return new WaitForSeconds(fadeSpeed);
		}

        panelImage.color = Color.clear;
        panelImage.enabled = false;
        gear.enabled = false;

        loadingText.enabled = false;
	}

    /// <summary>
    /// Alternte fade method
    /// </summary>
    IEnumerator SimpleFadeIn()
    {
        panelImage.color = Color.clear;
        panelImage.enabled = true;
        var alpha = 0.0f;

        // Panel-only version of fadeToBlack with a 0.03 step, so it needs about 33 steps to pass
        // 0.96.
        while(panelImage.color.a < 0.96f)
        {
            panelImage.color = new Color(0.0f, 0.0f, 0.0f, alpha);
            alpha += 0.03f;
            yield return new WaitForSeconds(fadeSpeed);
        }

        panelImage.color = Color.black;
    }

}
