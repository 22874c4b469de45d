using UnityEngine;

/// <summary>
/// Moves the ball at GameManager.BallSpeed. Each bounce reflects it and spends a move.
/// </summary>
public class MoveBall : MonoBehaviour {

	public float distance;

	Vector3 direction = Vector3.up;
	bool paused;
	Level _level;

	void Start() {
		_level = GameObject.Find ("Level").GetComponent<Level> ();
	}

	void FixedUpdate() {
		if (paused)
			return;

		Vector3 step = direction * GameManager.instance.BallSpeed * Time.deltaTime;
		transform.position += step;
		distance += step.magnitude;
	}

	public void Pause() {
		paused = !paused;
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// A stopped ball makes no move.
		if (!enabled)
			return;

		direction = Vector3.Reflect (direction, collision.contacts [0].normal);
		_level.UpdateMoves ();
	}
}
