using UnityEngine;
using UnityEngine.UI;
public class LogoPixelsParticle : MonoBehaviour
{
    public RectTransform logo;
    // Start is called before the first frame update
    void Start()
    {
        // Places this object at the world point under the logo. The position is read only once, at
        // Start.
        var pos = Camera.main.ScreenToWorldPoint(new Vector3(logo.position.x, logo.position.y, 0));
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
