using UnityEngine;

/// <summary>
/// The sound clips, set on the GameManager object.
/// </summary>
public class So : MonoBehaviour {

	public static So und = null;

	public AudioClip ButtonClick;
	public AudioClip MusicA;
	public AudioClip MusicB;

	void Awake() {
		und = this;
	}
}
