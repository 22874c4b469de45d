using UnityEngine;

/// <summary>
/// A brick of the level. A ball's hit breaks it when its group is "Breakable".
/// </summary>
public class Brick : MonoBehaviour {

	// 1-based; picks the particle prefab that plays when it breaks.
	public int brickIndex = 1;

	public delegate void BrickHandler(bool isDestroyed, Brick brick);
	public static event BrickHandler onBrickDestroyed;

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.GetComponent<Ball> () && transform.parent.name == "Breakable")
			Hit ();
	}

	protected virtual void Hit() {
		Break ();
	}

	protected void Break() {
		if (onBrickDestroyed != null)
			onBrickDestroyed (true, this);
		GameObject.Find ("Level").GetComponent<Level> ().RemoveFromParent (gameObject);
		Destroy (gameObject);
	}

	public void AnimateBricks() {
		Animator animator = GetComponent<Animator> ();
		if (animator)
			animator.SetTrigger ("Animate");
	}
}
