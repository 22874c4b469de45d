/*
 * Plays pooled particle effects for brick and ball events. While enabled, it subscribes to static
 * events on Brick, BrickStrongBreakable and Ball. Each handler that receives a true flag starts a
 * coroutine. The coroutine takes a free object from an ObjectRecycler pool, places it and starts
 * its ParticleSystem, waits frame by frame until it stops playing, then returns it to the same
 * pool. Start builds the pools under a new EffectsGroup object. If a pool has no free object, that
 * effect is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LevelEffectsManager : MonoBehaviour {

	GameManager _gameManager;

	/// <summary>
	/// One pool per prefab found under Prefabs/Particles/Brick, chosen by a brick's brickIndex
	/// minus one. So brickIndex 1 uses the first loaded prefab.
	/// </summary>
	List<ObjectRecycler> brickDestroyRecycler = new List<ObjectRecycler>();
	ObjectRecycler brickCrumbleRecycler;
	ObjectRecycler ballCreateRecycler;
	ObjectRecycler ballDestroyRecycler;
	ObjectRecycler ballTeleportRecycler;

	GameObject effectsGroup;

	// Use this for initialization
	void Start () {
		_gameManager = GameManager.instance;
		LoadResources ();
	}

	// (Un-)Registieren des eventhanders
	void OnEnable()
	{
		Brick.onBrickDestroyed += onBrickDestroyed;
		BrickStrongBreakable.onBrickCrumble += onBrickCrumble;
		Ball.onBallCreated += onBallCreated;
		Ball.onBallDestroyed += onBallDestroyed;
		Ball.onBallTeleported += onBallTeleported;
	}

	void OnDisable()
	{
		Brick.onBrickDestroyed -= onBrickDestroyed;
		BrickStrongBreakable.onBrickCrumble -= onBrickCrumble;
		Ball.onBallCreated -= onBallCreated;
		Ball.onBallDestroyed -= onBallDestroyed;
		Ball.onBallTeleported -= onBallTeleported;
	}

	private void LoadResources()
	{
		// One parent object holds every pooled effect, so they stay together in the scene
		// hierarchy.
		effectsGroup = new GameObject ();
		effectsGroup.name = "EffectsGroup";

		foreach (GameObject particle in Resources.LoadAll("Prefabs/Particles/Brick", typeof(GameObject))) {
			brickDestroyRecycler.Add(new ObjectRecycler (particle, 1, effectsGroup.transform));
		}

		GameObject brickCrumbleParticle = Resources.Load ("Prefabs/Particles/BrickCrumble") as GameObject;
		brickCrumbleRecycler = new ObjectRecycler(brickCrumbleParticle, 2, effectsGroup.transform);

		GameObject ballCreateParticle = Resources.Load ("Prefabs/Particles/BallCreate") as GameObject;
		ballCreateRecycler = new ObjectRecycler(ballCreateParticle, 1, effectsGroup.transform);

		GameObject ballDestroyParticle = Resources.Load ("Prefabs/Particles/BallDestroy") as GameObject;
		ballDestroyRecycler = new ObjectRecycler(ballDestroyParticle, 1, effectsGroup.transform);

		GameObject ballTeleportParticle = Resources.Load ("Prefabs/Particles/BallTeleport") as GameObject;
		ballTeleportRecycler = new ObjectRecycler(ballTeleportParticle, 1, effectsGroup.transform);
	}

	/// <summary>
	/// Every handler ignores calls whose flag is false.
	/// </summary>
	private void onBrickDestroyed(bool isDestroyed, Brick brick)
	{
		if (isDestroyed)
		{
			StartCoroutine (DestroyBrick (brick));
		}
	}

	private void onBrickCrumble(bool isCrumbling, Brick brick)
	{
		if (isCrumbling)
		{
			StartCoroutine (CrumbleBrick (brick));
		}
	}

	private void onBallCreated(bool isCreated, Ball ball, int index)
	{
		if (isCreated)
			StartCoroutine (CreateBall (ball, index));
	}

	private void onBallDestroyed(bool isDestroyed, Ball ball)
	{
		if (isDestroyed)
			StartCoroutine (DestroyBall (ball));
	}

	private void onBallTeleported(bool isTeleported, Ball ball, Transform targetTransform)
	{
		if (isTeleported)
			StartCoroutine (TeleportBall (ball, targetTransform));
	}

	IEnumerator CreateBall(Ball ball, int index)
	{
		GameObject go = ballCreateRecycler.nextFree;

		if (go) {
			go.transform.position = ball.transform.position;
			ParticleSystem particle = go.GetComponent <ParticleSystem> ();
			go.SetActive (true);

			// The color comes from GameManager.BallIndex, not from the ball passed in; the ball is
			// used only for its position.
			particle.startColor = ColorManager.instance.brickColor1 [_gameManager.BallIndex];
			particle.Play ();

			// Warten bis die Partikel durch sind, anschliessend recyclen.
			while (particle.isPlaying) {
				yield return null;
			}
			ballCreateRecycler.freeObject (go);
		}
	}

	IEnumerator DestroyBall(Ball ball)
	{
		GameObject go = ballDestroyRecycler.nextFree;

		if (go) {
			go.transform.position = ball.transform.position;
			// The same ball color goes to the main system, its birth0 and birth1 sub-emitters, and
			// birth1's own birth0 sub-emitter, so every layer of the burst matches.
			ParticleSystem particle = go.GetComponent <ParticleSystem> ();

			// Farbe zuweisen, nötige Farbe finden: Wenn außerhalb des Speicherzeitraums ein neues Spiel angefangen wird, ist das hier irrelevant,
            // da der Ball vom alten Spiel nich existiert.
			particle.subEmitters.birth1.subEmitters.birth0.startColor = particle.subEmitters.birth1.startColor = particle.subEmitters.birth0.startColor = particle.startColor = ColorManager.instance.brickColor1 [_gameManager.BallIndex];

			particle.Play ();
			go.SetActive (true);
			particle.Play ();

			// Warten bis die Partikel durch sind, anschliessend recyclen.
			while (particle.isPlaying) {
				yield return null;
			}
			ballDestroyRecycler.freeObject (go);
		}
	}

	IEnumerator TeleportBall(Ball ball, Transform targetTransform)
	{
		GameObject go = ballTeleportRecycler.nextFree;

		if (go) {
			go.transform.position = targetTransform.position;
			go.transform.rotation = targetTransform.rotation;
            // Parented to the target, so the effect moves with it while it plays.
            go.transform.SetParent(targetTransform);

			ParticleSystem particle = go.GetComponent <ParticleSystem> ();
			go.SetActive (true);

			particle.Play ();

			// Warten bis die Partikel durch sind, anschliessend recyclen.
			while (particle.isPlaying) {
				yield return null;
			}
			ballTeleportRecycler.freeObject (go);
		}
	}

	IEnumerator DestroyBrick(Brick brick)
	{
		// brickIndex must lie between 1 and the number of loaded brick prefabs.
		GameObject go = brickDestroyRecycler[brick.brickIndex - 1].nextFree;

		if (go) {
			// Placed at the brick's x and y with a fixed z of 5 and the brick's rotation.
			Vector3 particlePosition = new Vector3 (
				brick.transform.position.x,
				brick.transform.position.y,
				5
			);

			go.transform.position = particlePosition;
			go.transform.rotation = brick.transform.rotation;

			ParticleSystem breakingParticle = go.GetComponent <ParticleSystem> ();
			go.SetActive (true);

			breakingParticle.Play ();

			// Warten bis die Partikel durch sind, anschliessend recyclen.
			while (breakingParticle.isPlaying) {
				yield return null;
			}
			// The object goes back to the same pool it came from, picked again by brickIndex.
			brickDestroyRecycler[brick.brickIndex - 1].freeObject (go);
		}
	}

	IEnumerator CrumbleBrick(Brick brick)
	{
		// Works like DestroyBrick, but every crumbling brick shares one pool.
		GameObject go = brickCrumbleRecycler.nextFree;

		if (go) {
			Vector3 particlePosition = new Vector3 (
				brick.transform.position.x,
				brick.transform.position.y,
				5
			);

			go.transform.position = particlePosition;
			go.transform.rotation = brick.transform.rotation;

			ParticleSystem breakingParticle = go.GetComponent <ParticleSystem> ();
			go.SetActive (true);

			breakingParticle.Play ();

			// Warten bis die Partikel durch sind, anschliessend recyclen.
			while (breakingParticle.isPlaying) {
				yield return null;
			}
			brickCrumbleRecycler.freeObject (go);
		}
	}
}
