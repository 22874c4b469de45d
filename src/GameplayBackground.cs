/*
 * Drives the animated gameplay backdrop, kept in step with the level's rotation. It listens to the
 * static Level.onRotate event and lights the left or right indicator images while a rotation is
 * held. Level calls Rotate on each physics step to spin the gear transforms. The subscription made
 * in Start is removed in OnDestroy, so the static event never keeps a destroyed instance.
 * Indicator state lives both in the images' enabled flags and in the two activated booleans, which
 * onRotate checks before clearing anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayBackground : MonoBehaviour {

	public Text movesText;
	public Transform mainGear;
	public Transform[] rightGears;
	public Transform[] leftGears;

	public Image[] rightActive;
	public Image[] leftActive;

	/// <summary>
	/// Multipliers on the incoming rotation speed. At a speed of 10, the small control gears turn 3
	/// degrees and the large side gear turns 1 degree per call, while the main gear turns the full
	/// 10.
	/// </summary>
	float controlGearsSpeed = 0.3f;
	float bigGearsSepeed = 0.1f;

	bool leftActivated;
	bool rightActivated;

	Canvas canvas;

	// Use this for initialization
	void Start () {
		// Gives the child canvas the main camera as its camera, so it needs a camera tagged
		// MainCamera in the scene.
		canvas = GetComponentInChildren<Canvas>();
		canvas.worldCamera = Camera.main;

		Level.onRotate += onRotate;
	}

	void OnDestroy () {
		Level.onRotate -= onRotate;
	}

	public void Reset() {
		for (int i = 0; i < leftActive.Length; i++) {
			if (leftActive [i] != null)
				leftActive [i].enabled = false;
			if (rightActive [i] != null)
				rightActive [i].enabled = false;
		}
		leftActivated = rightActivated = false;
	}

	/// <summary>
	/// When rotation stops, the images are cleared only if a side had been lit. While rotating, the
	/// side read from InputHelper lights its own images and switches the other side's off.
	/// </summary>
	void onRotate(bool isRotating) {
		if (!isRotating) {
			if (leftActivated || rightActivated) {
				for (int i = 0; i < leftActive.Length; i++) {
					if (leftActive [i] != null)
						leftActive [i].enabled = false;
					if (rightActive [i] != null)
						rightActive [i].enabled = false;

				}
				leftActivated = rightActivated = false;
			}
			return;
		}

		if (InputHelper.Side == "Left") {
			for (int i = 0; i < leftActive.Length; i++) {
				if (leftActive [i] != null)
					leftActive [i].enabled = true;
				if (rightActive [i] != null)
					rightActive [i].enabled = false;
			}
			leftActivated = true;
		} else if (InputHelper.Side == "Right") {
			for (int i = 0; i < leftActive.Length; i++) {
				if (leftActive [i] != null)
					leftActive[i].enabled = false;
				if (rightActive [i] != null)
					rightActive[i].enabled = true;
			}
			rightActivated = true;
		}
	}

	/// <summary>
	/// Left and right turn the main gear in opposite directions. Within one side, the gears
	/// alternate direction so neighbouring gears appear to mesh. Any other side string changes
	/// nothing.
	/// </summary>
	public void Rotate(string side, float rotationSpeed) {
		if (side == "Left") {
			leftGears [0].Rotate(Vector3.forward * rotationSpeed * controlGearsSpeed);
			leftGears [1].Rotate (-Vector3.forward * rotationSpeed * controlGearsSpeed);
			leftGears [2].Rotate (-Vector3.forward * rotationSpeed * bigGearsSepeed);
			mainGear.Rotate (Vector3.forward * rotationSpeed);
		}
		else if (side == "Right") {
			if (!rightActivated) {
				for (int i = 0; i < rightActive.Length; i++) {
					leftActive [i].enabled = !leftActive [i].enabled;
					rightActive[i].enabled = rightActive[i].enabled;
				}
			}

			rightGears[0].Rotate(-Vector3.forward*rotationSpeed*controlGearsSpeed);
			rightGears[1].Rotate(Vector3.forward*rotationSpeed*controlGearsSpeed);
			rightGears[2].Rotate(-Vector3.forward*rotationSpeed*bigGearsSepeed);
			mainGear.Rotate(-Vector3.forward*rotationSpeed);
		}
	}

	void SetSizeAndPosition() {
		// Screen height over width. For a 1080x1920 portrait screen this is about 1.78, so x is
		// scaled by about 0.11 and y by about 0.2. Only right gears carrying a SpriteRenderer
		// change, and their positions are scaled as well as their sizes.
		float ratio = (float) Screen.height / (float) Screen.width;

		foreach (Transform item in rightGears) {
			if (item.GetComponent <SpriteRenderer> ()) {
				item.transform.localScale = new Vector3 (item.transform.localScale.x * (ratio/16), item.transform.localScale.y * (ratio/9), item.transform.localScale.z);
				item.transform.position = new Vector3 (item.transform.position.x * (ratio/16), item.transform.position.y * (ratio/9), item.transform.position.z);
			}
		}
	}
}
