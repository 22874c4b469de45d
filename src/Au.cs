using UnityEngine;

/// <summary>
/// Plays the effects on one source and the two music tracks together on two others, muted per the
/// Music and Sounds prefs.
/// </summary>
public class Au : MonoBehaviour {

	public static Au dio = null;

	AudioSource effects;
	AudioSource musicA;
	AudioSource musicB;

	void Awake() {
		dio = this;
		effects = gameObject.AddComponent<AudioSource> ();
		musicA = gameObject.AddComponent<AudioSource> ();
		musicB = gameObject.AddComponent<AudioSource> ();
		musicA.loop = musicB.loop = true;
	}

	void Start() {
		UpdateMixer ();
		if (LocalPlayerPrefs.instance.Music)
			playMusicConcurently (So.und.MusicA, So.und.MusicB, 1f, 0f);
	}

	public void playSound(AudioClip clip) {
		effects.PlayOneShot (clip);
	}

	public void playMusicConcurently(AudioClip a, AudioClip b, float volumeA, float volumeB) {
		musicA.clip = a;
		musicB.clip = b;
		musicA.volume = volumeA;
		musicB.volume = volumeB;
		musicA.Play ();
		musicB.Play ();
	}

	public void StopMusic() {
		musicA.Stop ();
		musicB.Stop ();
	}

	public void UpdateMixer() {
		musicA.mute = musicB.mute = !LocalPlayerPrefs.instance.Music;
		effects.mute = !LocalPlayerPrefs.instance.Sounds;
	}
}
