/*
 * Runs one level. On start it loads the stage background, collects the bricks under the Rotating
 * and Static child groups, shows the move count and fits the camera to the bricks. On each physics
 * step it reads touch or key input through InputHelper, raises onRotate, and turns the rotating
 * group and the background gears. It also ramps the rotation speed from RotationMinSpeed to
 * RotationMaxSpeed over RotationTime. Other objects report back through RemoveFromParent when a
 * brick goes and UpdateMoves when a move is spent; these two decide win, loss, score and replay
 * readiness through GameManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public int numberOfMoves = 20;
	private GameManager _gameManager;

	private GameplayBackground background;
	public float cameraZoomModifier;
	private Text moves;
	private int currentMoves;

	// bricken
	private int brickStartNumber;
	private int brickCurrentNumber;

	// Automatische Rotation
	private float lerpTime;
	private float rotationSpeed;
	private float rotationTime;
	private float rotationMinSpeed;
	private float rotationMaxSpeed;

	// Lists
	private List<GameObject> breakableBricks;
	private List<GameObject> rotatingToMeasure;
	private List<GameObject> staticToMeasure;
	private List<GameObject> allBricks;

	// Rotation und Grösse
	private Vector2 boundingSquare;
	private Vector3 newAngle;

	// Groups
	private Transform rotatingGroup;
	private Transform breakableGroup;
	private Transform staticBreakableGroup;
	private Transform staticUnbreakableGroup;
	private Transform rotatingUnbreakableGroup;

	private int bricksToBreak;

	// EventHandler
	public delegate void RotationHandler(bool isRotating);
	/// <summary>
	/// Raised with true on every physics step while a side is held. Raised with false when input is
	/// disabled or released.
	/// </summary>
	public static event RotationHandler onRotate;

	// Use this for initialization
	void Start () 
	{
		gameObject.AddComponent<LevelEffectsManager> ();
		_gameManager = GameManager.instance;
		// The background has to exist before FindAllBricks, because MovesDisplay reads its
		// movesText. currentMoves is set before that call too, so the display starts at
		// numberOfMoves.
		GameObject bg = Instantiate (Resources.Load ("Prefabs/Scenes/Backgrounds/Background-" + _gameManager.GetCurrentStage)) as GameObject;
		background = bg.GetComponent <GameplayBackground> ();

		currentMoves = numberOfMoves;

		_gameManager.FirstMoveMade = false;

		FindAllBricks ();
	}

	void FixedUpdate()
	{
		// While input is disabled, the event is sent false on every step and nothing else changes.
		// lerpTime and rotationSpeed keep their values until a later step sees no side.
		if (!InputHelper.InputEnabled)
		{
			if (onRotate != null)
				onRotate (false);
			return;	
		}
			
		string side = new string (string.Empty.ToCharArray ());

		// Touch takes priority; keys are read only when no finger is down.
		if (Input.touchCount > 0) {
			InputHelper.TouchDetection ();
			side = InputHelper.Side;
		} else {
			InputHelper.KeyDetection ();
			side = InputHelper.Side;
		}

		// A side other than Left, Right or empty leaves the speed and the ramp unchanged for that
		// step.
		if (side == "Left" || side == "Right") {
			if (onRotate != null)
				onRotate (true);

			// The turn uses the speed computed on the previous step, so the first held step turns
			// by zero. With RotationTime 2 and a 0.02 s step, lerpTime grows by 0.01 per step.
			// Mathf.Lerp clamps its factor to 0..1, so full speed is reached after 100 steps.
			Rotate (side);
			lerpTime += Time.deltaTime / rotationTime;
			rotationSpeed = Mathf.Lerp (rotationMinSpeed, rotationMaxSpeed, lerpTime);
		} else if (side == string.Empty) {
			if (onRotate != null)
				onRotate (false);

			// Releasing restarts the ramp, so the next press begins again from zero speed.
			lerpTime = 0;
			rotationSpeed = 0;
		}
	}

    public int BrickCurrentNumber{
        get{
            return brickCurrentNumber;
        }
    }

    public float RotationTime{
        get{
            return rotationTime;
        }
        set{
            rotationTime = value;
        }
    }

    public float RotationMinSpeed{
        get{
            return rotationMinSpeed;
        }
        set{
            rotationMinSpeed = value;
        }
    }

    public float RotationMaxSpeed{
        get{
            return rotationMaxSpeed;
        }
        set{
            rotationMaxSpeed = value;
        }
    }

	public void Rotate(string side)
	{
		if (!InputHelper.InputEnabled)
			return;
		
		// The background gets the same speed, so its gears match the turn of the level.
		background.Rotate(side, rotationSpeed);

		// rotatingGroup is found in FindAllBricks and must exist for either side to turn.
		if (side == "Left")
			rotatingGroup.Rotate(Vector3.forward*rotationSpeed);
		else if (side == "Right")
			rotatingGroup.Rotate(-Vector3.forward*rotationSpeed);
	}

	// Nur um nicht bestehende Clone's zu berücksichtigen. FindObjectsOfType berücksichtigt auch inactive GameObjects,
	// Clone's jedoch erst wenn sie initialisiert wurden.
	private void FindAllBricks()
	{
		breakableBricks = new List<GameObject> ();
		rotatingToMeasure = new List<GameObject> ();
		staticToMeasure = new List<GameObject> ();
		allBricks = new List<GameObject> ();

		MovesDisplay ();

		// Each of the four groups is optional and looked up by path. Children tagged Untagged are
		// skipped. The rest go into allBricks and into the breakable and measuring lists that fit
		// their group.
		rotatingGroup = transform.FindChild ("Rotating"); 

		if (transform.FindChild ("Rotating/Breakable")) {
			breakableGroup = transform.FindChild ("Rotating/Breakable");
			// This count includes every child, even the Untagged ones that the loop skips.
			bricksToBreak = breakableGroup.childCount;

			foreach (Transform child in breakableGroup) {

                if (child.tag == "Untagged")
                {
                    continue;
                }

				breakableBricks.Add (child.gameObject);
				rotatingToMeasure.Add (child.gameObject);
				allBricks.Add (child.gameObject);
			}
		}

		if (transform.FindChild ("Rotating/NonBreakable")) {
			rotatingUnbreakableGroup = transform.FindChild ("Rotating/NonBreakable");

			foreach (Transform child in rotatingUnbreakableGroup) {

                if (child.tag == "Untagged")
                {
                    continue;
                }
				rotatingToMeasure.Add (child.gameObject);
				allBricks.Add (child.gameObject);
			}
		}
			
		if (transform.FindChild ("Static/Breakable")) {
			staticBreakableGroup = transform.FindChild ("Static/Breakable");
			bricksToBreak += staticBreakableGroup.childCount;

			foreach (Transform child in staticBreakableGroup) {

                if (child.tag == "Untagged")
                {
                    continue;
                }
				breakableBricks.Add (child.gameObject);
				staticToMeasure.Add (child.gameObject);
				allBricks.Add (child.gameObject);
			}
		}

		if (transform.FindChild ("Static/NonBreakable")) {
			staticUnbreakableGroup = transform.FindChild("Static/NonBreakable");

			foreach (Transform child in staticUnbreakableGroup) {

                if (child.tag == "Untagged")
                {
                    continue;
                }
				staticToMeasure.Add (child.gameObject);
				allBricks.Add (child.gameObject);
			}
		}

		// Only the tagged children of the two breakable groups make up the start count that
		// RemoveFromParent counts down.
		brickStartNumber = breakableBricks.Count;
		brickCurrentNumber = brickStartNumber;

		// The camera is fitted last, once both measuring lists are filled.
		CameraZoom ();
	}

	public void CameraZoom()
	{
		// The spread never counts below 1. Rotating bricks use full 2D distance, static bricks
		// only horizontal spread. Rotating bricks at (-3,0) and (3,0) give 6; static bricks at x
		// -4 and 5 give 9, so the size becomes 9 minus cameraZoomModifier.
		float maxDistance = 1f;

		for (int i = 0; i < rotatingToMeasure.Count; i++) {
			for (int y = 0; y < rotatingToMeasure.Count; y++) {
				float distance = Vector2.Distance (rotatingToMeasure [i].transform.position, rotatingToMeasure [y].transform.position);
				if (distance > maxDistance) {
					maxDistance = distance;
				}
			}
		}

		for (int i = 0; i < staticToMeasure.Count; i++) {
			for (int y = 0; y < staticToMeasure.Count; y++) {
				float distance = Mathf.Abs(staticToMeasure [i].transform.position.x - staticToMeasure [y].transform.position.x);

				if (distance > maxDistance) {
					maxDistance = distance;
				}
			}
		}

		float width = (float)Screen.width / (float)Screen.height;

		// Zuerst wurde hier mit unterschiedlichen Ratios gearbeitet, wie man aber von rechts auch gut sieht,
		// bleibt jetzt das gleiche übrig. Lol.

		if (width >= 1.7)
			Camera.main.orthographicSize = maxDistance - cameraZoomModifier;
		else if (width >= 1.5)
			Camera.main.orthographicSize = maxDistance - cameraZoomModifier;
		else
			Camera.main.orthographicSize = maxDistance - cameraZoomModifier;
	}

	private void MovesDisplay()
	{
		moves = background.movesText;
		moves.text = currentMoves.ToString ();
	}

	/// <summary>
	/// Counts up one move every half second so the display animates. From 3 with 5 added, the
	/// target is 8: five updates over 2.5 s. Zero or negative adds nothing.
	/// </summary>
	public IEnumerator AddMoves(int movesToAdd)
	{
		int addedMoves = currentMoves + movesToAdd;

		while (currentMoves < addedMoves) {
			Debug.Log ("Current Moves: " + currentMoves + " | Moves to add: " + movesToAdd);
			currentMoves++;
			moves.text = currentMoves.ToString ();

			yield return new WaitForSeconds (0.5f);
		}
	}

	public void RemoveFromParent(GameObject thisBrick)
	{
		// The screenshot happens only while the count still equals the start, so only on the first
		// counted removal.
		if (brickCurrentNumber == brickStartNumber)
			StartCoroutine (MySceneManager.instance.TakeScreenshot ());

		breakableBricks.Remove (thisBrick);
		rotatingToMeasure.Remove (thisBrick);
		staticToMeasure.Remove (thisBrick);	
		allBricks.Remove (thisBrick);

		// Only objects tagged Brick lower the count; any other object is just dropped from the
		// lists.
		if (thisBrick.tag == "Brick")
			brickCurrentNumber--;

		// Integer division: with 7 starting bricks, the flag turns on once 3 or fewer remain, and
		// |= keeps it on.
		_gameManager.ReplayVideoReady |= brickCurrentNumber <= brickStartNumber / 2;

		if (brickCurrentNumber == 0) {
			_gameManager.LevelWon ();
		}
	}

	public void UpdateMoves()
	{
		// FirstMoveMade turns true after the first decrement. If reaching zero leaves bricks
		// standing, the result is BallLost with Info.MOVES. The move that reaches zero adds no
		// score; every other move adds one.
		currentMoves--;

		if (currentMoves < numberOfMoves)
			_gameManager.FirstMoveMade = true;
		
		if (moves)
			moves.text = currentMoves.ToString ();

		if (currentMoves == 0) {
			if (brickCurrentNumber != 0)
				_gameManager.BallLost (Info.MOVES);
		} else
			_gameManager.Score++;
	}

	public void AnimateBricks()
	{
		foreach (GameObject item in allBricks) {
			// Every collected brick must carry a Brick component.
			item.GetComponent <Brick> ().AnimateBricks ();
		}
	}

	public int CurrentMoves
	{
		get {
			return currentMoves;
		}
	}

	public Transform RotatingGroup
	{
		get { return rotatingGroup; }
		set { rotatingGroup = value; }
	}
}
