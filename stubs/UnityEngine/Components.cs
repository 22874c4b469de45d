// Stand-in for the Unity engine (not the engine itself): camera, renderers, particles, audio and
// 2D contacts. Nothing is drawn or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>
		/// Gives the first enabled camera on an active object, in order of creation, whatever its
		/// tag; Unity gives the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera camera = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		float halfWidth
		{
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (point.x / Screen.width * 2 - 1) * halfWidth, centre.y + (point.y / Screen.height * 2 - 1) * orthographicSize, point.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			return new Vector3(0.5f + offset.x / halfWidth / 2, 0.5f + offset.y / orthographicSize / 2, offset.z);
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		public HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float duration = 1f;
		double playingUntil = -1;
		SubEmittersModule emitters;

		public bool isPlaying
		{
			get { return Engine.time < playingUntil; }
		}

		public void Play()
		{
			playingUntil = Engine.time + duration;
		}

		public SubEmittersModule subEmitters
		{
			get
			{
				if (emitters == null)
					emitters = new SubEmittersModule();
				return emitters;
			}
		}

		public class SubEmittersModule
		{
			public ParticleSystem birth0 = new ParticleSystem();
			public ParticleSystem birth1 = new ParticleSystem();
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		/// <summary>
		/// Stays true from Play until Stop, even without loop; in Unity it turns false once the
		/// clip ends.
		/// </summary>
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
