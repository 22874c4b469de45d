/*
 * Builds every scene and prefab from code and registers each with Engine as a builder delegate.
 * Scene and Prefab wrap a builder the same way. Each object made through Root starts inactive and
 * is queued in roots, and WakeRoots activates the whole batch once the builder has finished, so
 * every object and filled field already exists before any is activated. Add attaches a component
 * and lets Fill populate its null public fields by reflection. Fill creates child objects through
 * Part and Child, so the scripts' field lookups find real objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, in build order, and the prefabs, with just the objects, components and field values
/// that the scripts look up. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Holds the roots created since the last WakeRoots; it is emptied each time they are woken.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	public static void Register()
	{
		Engine.RegisterScene("Splash", Scene(Splash));
		// StartScene's versionNumber is a Text that Add has already created on a child object.
		Engine.RegisterScene("Home", Scene(delegate { Add<StartScene>(Root("StartScene")).versionNumber.text = "Version "; }));
		Engine.RegisterScene("NoLives", Scene(delegate
		{
			Add<LivesPackage>(Root("LivesPackage"));
			Add<MenuUI>(Root("MenuUI"));
		}));
		Engine.RegisterScene("Map", Scene(Map));
		Engine.RegisterScene("Game", Scene(delegate { Level(false); }));
		// Registers the level scenes "0" to "48", which is 49 scenes; only "0" gets the tutorial
		// objects.
		for (int i = 0; i <= 48; i++)
		{
			// The value is copied into a local declared inside the loop body because a C# for-loop
			// variable is shared by every iteration. A closure capturing i would see its final
			// value, 49, for every scene.
			bool tutorial = i == 0;
			Engine.RegisterScene(i.ToString(), Scene(delegate { Level(tutorial); }));
		}

		// Registers two prefabs, Background-1 and Background-2.
		for (int i = 1; i <= 2; i++)
			Engine.RegisterPrefab("Prefabs/Scenes/Backgrounds/Background-" + i, Prefab(Background));
		foreach (string particle in new string[] { "Brick/Brick-1", "Brick/Brick-2", "Brick/Brick-3", "Brick/Brick-4", "BrickCrumble", "BallCreate", "BallDestroy", "BallTeleport" })
			Engine.RegisterPrefab("Prefabs/Particles/" + particle, Prefab(delegate (GameObject go) { go.AddComponent<ParticleSystem>(); }));
		Engine.RegisterPrefab("Prefabs/Ball", Prefab(delegate (GameObject go)
		{
			// Other code tells the ball apart by this tag.
			go.tag = "Ball";
			go.AddComponent<SpriteRenderer>();
			Add<Ball>(go);
			Add<MoveBall>(go);
		}));
		// The CanvasGroup goes on the child object that Add created for restoreButton.
		Engine.RegisterPrefab("Prefabs/UI/Settings", Prefab(delegate (GameObject go) { Add<SettingsUI>(go).restoreButton.gameObject.AddComponent<CanvasGroup>(); }));
		Engine.RegisterPrefab("Prefabs/UI/Pause", Prefab(delegate (GameObject go) { Add<PauseUI>(go); }));
		Engine.RegisterPrefab("Prefabs/UI/LevelInfo", Prefab(delegate (GameObject go)
		{
			// The revive offer is hidden until LevelInfo shows it.
			CanvasGroup reward = go.AddComponent<CanvasGroup>();
			reward.alpha = 0;
			reward.interactable = reward.blocksRaycasts = false;
			// The canvas is a field filled by Add. It starts disabled, so the popup begins unseen.
			Add<LevelInfo>(go).canvas.enabled = false;
		}));
		Engine.RegisterPrefab("Prefabs/UI/PopupTutorial", Prefab(delegate (GameObject go) { Add<PopupTutorial>(go); }));
		Engine.RegisterPrefab("Prefabs/UI/PopupTutorialLevelWon", Prefab(delegate (GameObject go) { Add<PopupTutorialLevelWon>(go); }));
		Engine.RegisterPrefab("Prefabs/UI/PopupTutorialLevelLost", Prefab(delegate (GameObject go) { Add<PopupTutorialLevelLost>(go); }));
		// Fill leaves array fields null, so lifeImages is set here: one Image on a child named
		// "Life1".
		Engine.RegisterPrefab("Prefabs/UI/LivesUI", Prefab(delegate (GameObject go) { Add<LifeUI>(go).lifeImages = Parts<Image>(go, "Life", 1); }));
	}

	static void Splash()
	{
		GameObject managers = Root("GameManager");
		GameManager gameManager = Add<GameManager>(managers);
		gameManager.gameBuild = "1.0.0";
		// This count matches the level scenes "1" to "48"; scene "0" is the tutorial.
		gameManager.totalLevels = 48;
		gameManager.ballSpeed = 2f;
		gameManager.rotationTime = 1f;
		gameManager.rotationMinSpeed = 1f;
		gameManager.rotationMaxSpeed = 4f;
		Add<LocalPlayerPrefs>(managers);
		Add<LivesManager>(managers);
		Add<MyAnalytics>(managers);
		Add<MySceneManager>(managers);
		Add<MyLocale>(managers);
		Add<Au>(managers);
		So sounds = Add<So>(managers);
		sounds.ButtonClick = new AudioClip();
		sounds.MusicA = new AudioClip();
		sounds.MusicB = new AudioClip();
		// GameManager takes the level modulo this array's length as the ball index, so with four
		// colors level 5 gives index 1.
		Add<ColorManager>(managers).brickColor1 = new Color[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.6f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.2f) };
		Add<AdsManager>(managers);
		// StatsPanel sits on a child of the managers object, not on a root.
		Add<StatsPanel>(Child(managers, "StatsPanel"));

		GameObject fade = Root("SceneFadeInOut");
		fade.AddComponent<Canvas>();
		Add<SceneFadeInOut>(fade);
		Add<SplashScreen>(Root("SplashScreen"));
		Add<LogoPixelsParticle>(Root("LogoPixelsParticle"));
		Camera();
	}

	static void Map()
	{
		Map map = Add<Map>(Root("Map"));
		map.buttonTextColor = new Color[] { new Color(0.5f, 0.5f, 0.5f), Color.white, new Color(1f, 0.8f, 0.2f) };
		// Fill does not descend into library components such as ScrollRect, so the scroll's
		// content is set by hand here.
		map.scroll.content = (RectTransform)Child(map.scroll.gameObject, "Content").transform;
		// Two pages of 24 buttons cover the 48 levels.
		map.stages = new Stage[2];
		for (int page = 0; page < map.stages.Length; page++)
		{
			GameObject stage = Child(map.scroll.content.gameObject, (page + 1).ToString());
			// Each page is shifted right by one screen width per page index: page 0 sits at x 0
			// and page 1 at x Screen.width.
			stage.transform.localPosition = new Vector3(Screen.width * page, 0, 0);
			stage.AddComponent<Image>();
			map.stages[page] = stage.AddComponent<Stage>();
			map.stages[page].butons = new Button[24];
			for (int i = 0; i < 24; i++)
			{
				map.stages[page].butons[i] = Button(stage, (i + 1).ToString());
				// Lays the buttons out in 4 columns and 6 rows. For i = 5 the column is 1 and the
				// row is 1, giving (-100, 300); for i = 23 the position is (300, -500).
				map.stages[page].butons[i].transform.localPosition = new Vector3(i % 4 * 200 - 300, 500 - i / 4 * 200, 0);
			}
		}
		// Adds a "Particles" child with a ParticleSystem to the unlockEffect object that Add
		// created.
		Child(map.unlockEffect.gameObject, "Particles").AddComponent<ParticleSystem>();
	}

	/// <summary>One layout serves every level.</summary>
	static void Level(bool tutorial)
	{
		Camera();
		GameObject level = Root("Level");
		Add<Level>(level).cameraZoomModifier = -4;
		GameObject rotating = Child(level, "Rotating");
		GameObject breakable = Child(rotating, "Breakable");
		for (int i = 1; i <= 4; i++)
			Piece(breakable, "Brick" + i, "Brick", i % 2 == 0 ? 2 : -2, i <= 2 ? 2 : -2).AddComponent<Brick>().brickIndex = i;
		GameObject walls = Child(rotating, "NonBreakable");
		// The walls carry Brick but their parent is "NonBreakable", so Brick's parent-name check
		// never breaks them.
		Piece(walls, "WallLeft", "Wall", -4, 0).AddComponent<Brick>();
		Piece(walls, "WallRight", "Wall", 4, 0).AddComponent<Brick>();
		GameObject statics = Child(level, "Static");
		// The strong brick's parent is also named "Breakable", so ball hits reach its Hit
		// override.
		Piece(Child(statics, "Breakable"), "Strong", "Brick", 0, 5).AddComponent<BrickStrongBreakable>();
		// The "Fatal" tag makes Ball destroy itself on contact with the spikes.
		Piece(Child(statics, "NonBreakable"), "Spikes", "Fatal", 0, -6).AddComponent<Brick>();
		// Ball moves to the teleport's first child, "Exit". With the level at the origin,
		// unrotated and unscaled, that child is at (-3, 4) + (6, -8) = (3, -4).
		Piece(Piece(level, "Teleport", "Teleport", -3, 4), "Exit", "Untagged", 6, -8);
		Add<LevelUI>(Root("LevelUI"));
		if (tutorial)
		{
			// tutorialUI is filled by Add, and every part of it is turned off at the start.
			Add<Tutorial_0>(Root("Tutorial")).tutorialUI.DisableAll();
			Add<TutorialChangeColor>(Root("TutorialChangeColor"));
		}
	}

	static void Background(GameObject go)
	{
		GameplayBackground background = Add<GameplayBackground>(go);
		Child(go, "Canvas").AddComponent<Canvas>();
		// Parts makes the children RightGear1 to RightGear3; Part returns their transforms without
		// adding a component.
		background.rightGears = Parts<Transform>(go, "RightGear", 3);
		background.leftGears = Parts<Transform>(go, "LeftGear", 3);
		background.rightActive = Parts<Image>(go, "RightActive", 2);
		background.leftActive = Parts<Image>(go, "LeftActive", 2);
	}

	static void Camera()
	{
		GameObject camera = Root("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>Builds a scene's objects inactive, then wakes them together, as a loaded scene does.</summary>
	static Action Scene(Action build)
	{
		// The returned action runs the build and then wakes everything it queued, each time the
		// engine loads the scene.
		return delegate
		{
			build();
			WakeRoots();
		};
	}

	static Func<GameObject> Prefab(Action<GameObject> build)
	{
		return delegate
		{
			// The prefab root goes through Root, so it stays inactive until its build has
			// finished.
			GameObject go = Root("");
			build(go);
			WakeRoots();
			return go;
		};
	}

	static void WakeRoots()
	{
		// The list is copied and cleared before any object is activated. A Root call made during
		// activation then goes into the fresh list instead of the one being looped over.
		GameObject[] built = roots.ToArray();
		roots.Clear();
		foreach (GameObject go in built)
			go.SetActive(true);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		// The object is queued inactive and is only woken by WakeRoots.
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Children are not queued; each one becomes active together with its root.
		go.transform.SetParent(parent.transform);
		return go;
	}

	static GameObject Piece(GameObject parent, string name, string tag, float x, float y)
	{
		GameObject go = Child(parent, name);
		go.tag = tag;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static Button Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		Button button = go.AddComponent<Button>();
		button.image = go.AddComponent<Image>();
		Child(go, "Text").AddComponent<Text>();
		return button;
	}

	static T[] Parts<T>(GameObject parent, string name, int count) where T : Component
	{
		T[] parts = new T[count];
		for (int i = 0; i < count; i++)
			parts[i] = (T)Part(parent, name + (i + 1), typeof(T));
		return parts;
	}

	static Component Part(GameObject parent, string name, Type type)
	{
		// A Button part is built complete, with its Image and its "Text" label child.
		if (type == typeof(Button))
			return Button(parent, name);
		GameObject go = Child(parent, name);
		// A Transform cannot be added as a component, so a Transform-typed part is the new child's
		// own transform.
		return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
	}

	/// <summary>
	/// Adds a component with its fields filled as the engine's inspector would: each public field of
	/// a component or GameObject type gets a child object named after the field holding that type,
	/// a game component its own fields in turn, and a Sprite field a blank Sprite.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		Fill(component);
		return component;
	}

	static void Fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// A field that is already set, for example by an initializer, keeps its value.
			if (field.GetValue(component) != null)
				continue;
			if (type == typeof(Sprite))
				field.SetValue(component, new Sprite());
			else if (type == typeof(GameObject))
			{
				GameObject go = Child(component.gameObject, field.Name);
				// A GameObject field gets a child that carries a Text label on a "Text"
				// grandchild.
				Child(go, "Text").AddComponent<Text>();
				field.SetValue(component, go);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				Component part = Part(component.gameObject, field.Name, type);
				// Only types in the global namespace, which holds the game's own scripts, have
				// their fields filled in turn; library components are left as they are.
				if (type.Namespace == null)
					Fill(part);
				field.SetValue(component, part);
			}
		}
	}
}
