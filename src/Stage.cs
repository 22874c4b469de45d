/*
 * Holds the level buttons of one map page, read by Map.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour {
	public Button[] butons;
}
