// Stand-in for the analytics service (nothing is sent): an empty component on the GameManager object.
using UnityEngine;

public class MyAnalytics : MonoBehaviour
{
}
