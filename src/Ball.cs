/*
 * Raises static events as the ball is created, destroyed and teleported. Loss is detected in two
 * ways: leaving the camera view, and touching an object tagged "Fatal". Lose raises the destroyed
 * event, destroys the ball and reports the reason to GameManager.BallLost.
 */
using UnityEngine;

/// <summary>
/// Raises the ball's events: created, destroyed by a "Fatal" object or by leaving the view, and
/// teleported.
/// </summary>
public class Ball : MonoBehaviour {

	public delegate void BallCreatedHandler(bool isCreated, Ball ball, int index);
	public static event BallCreatedHandler onBallCreated;
	public delegate void BallDestroyedHandler(bool isDestroyed, Ball ball);
	public static event BallDestroyedHandler onBallDestroyed;
	public delegate void BallTeleportedHandler(bool isTeleported, Ball ball, Transform targetTransform);
	public static event BallTeleportedHandler onBallTeleported;

	void Start() {
		// The created event carries the index that GameManager set when it spawned this ball.
		if (onBallCreated != null)
			onBallCreated (true, this, GameManager.instance.BallIndex);
	}

	void Update() {
		Vector3 view = Camera.main.WorldToViewportPoint (transform.position);
		// Viewport coordinates run from 0 to 1 on each axis, so any value outside that range means
		// the ball is off screen.
		if (view.x < 0 || view.x > 1 || view.y < 0 || view.y > 1)
			Lose (Info.LOST);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.tag == "Fatal")
			Lose (Info.FATAL);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag != "Teleport")
			return;

		// The destination is the teleport's first child.
		Transform target = other.transform.GetChild (0);
		transform.position = target.position;
		if (onBallTeleported != null)
			onBallTeleported (true, this, target);
	}

	void Lose(Info reason) {
		if (onBallDestroyed != null)
			onBallDestroyed (true, this);
		// Unity's Destroy takes effect at the end of the frame, so the BallLost call below still
		// runs.
		Destroy (gameObject);
		GameManager.instance.BallLost (reason);
	}
}
