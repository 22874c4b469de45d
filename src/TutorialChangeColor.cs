using UnityEngine;
using UnityEngine.UI;

public class TutorialChangeColor : MonoBehaviour
{
    public Canvas mainCanvas;
    float r = 50, g = 204, b = 155, a = 255;

    // Start is called before the first frame update
    void Start()
    {
        // Divides by 255 because Color takes channels from 0 to 1, so r 50 becomes about 0.196.
        Color color = new Color(r / 255, g / 255, b / 255, a / 255);
        Debug.Log(color);
    }
}
