/*
 * Holds the brick colors; GameManager derives the ball's index from the level number modulo their
 * count.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {

	public static ColorManager instance = null;

	public Color[] brickColor1;

	void Awake() {
		instance = this;
	}
}
