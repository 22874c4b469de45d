using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
		StartCoroutine(LoadHome());
    }

	/// <summary>
	/// Waits 5 seconds, then loads Home through the fade singleton, which must already exist.
	/// </summary>
	IEnumerator LoadHome()
    {
        // Awation Frame animation
		yield return new WaitForSeconds(5f);

            SceneFadeInOut.instance.LoadScene("Home");
    }

}
