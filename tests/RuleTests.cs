/*
 * Checks the rules the end-to-end jobs rely on: input side detection, move and brick counting,
 * camera zoom, ball effects, popup texts, map page display, the lives timer, easing, object
 * pooling and billing errors. The input test calls InputHelper and Engine directly with no Play,
 * so it restores their static switches and Engine state in a finally block for the tests that
 * follow. The others boot through Play, whose Dispose also fails them on any logged exception, and
 * read results from GameManager, Level and the prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Sets one touch point and runs touch detection so the returned side reflects only that point.
	/// </summary>
	static string Side(float x, float y)
	{
		Engine.Touch(x, y);
		InputHelper.TouchDetection();
		return InputHelper.Side;
	}

	[Fact]
	public void InputHelperTakesTheSideFromTheBottomQuartersAndItsSwitches()
	{
		try
		{
			Engine.Reset();
			InputHelper.InputEnabled = InputHelper.InputLeftEnabled = InputHelper.InputRightEnabled = true;
			// The points fix the bounds: x below 270 is Left, x from 810 is Right, the middle
			// gives "", and y of 960 or more gives "" even on a side.
			Assert.Equal("Left", Side(269, 959));
			Assert.Equal("", Side(270, 100));
			Assert.Equal("Right", Side(810, 0));
			Assert.Equal("", Side(1000, 960));
			Assert.Equal("Right", Side(1079, 500));
			// Releasing the touch clears the side on the next detection.
			Engine.Release();
			InputHelper.TouchDetection();
			Assert.Equal("", InputHelper.Side);

			InputHelper.InputLeftEnabled = false;
			Assert.Equal("", Side(100, 100));
			Assert.Equal("Right", Side(1000, 100));

			// With E and Q both down the side is Left; once input is off, key detection leaves
			// Left in place while touch detection returns "".
			Engine.KeyDown(KeyCode.E);
			Engine.KeyDown(KeyCode.Q);
			InputHelper.KeyDetection();
			Assert.Equal("Left", InputHelper.Side);
			Engine.KeyUp(KeyCode.Q);
			InputHelper.InputEnabled = false;
			InputHelper.KeyDetection();
			Assert.Equal("Left", InputHelper.Side);
			Assert.Equal("", Side(1000, 100));
		}
		finally
		{
			// The switches are static, so they are reset even if an assertion fails.
			InputHelper.InputEnabled = InputHelper.InputLeftEnabled = InputHelper.InputRightEnabled = true;
			Engine.Reset();
		}
	}

	[Fact]
	public void LevelCountsMovesBricksAndZoom()
	{
		using (Play play = Play.AtLevel(1))
		{
			Level level = play.Level;
			Assert.Equal(5, level.BrickCurrentNumber);
			// The walls 8 apart set the view; the static pieces count only across.
			Assert.Equal(12f, Camera.main.orthographicSize, 3);

			Assert.False(GameManager.instance.FirstMoveMade);
			play.Do("hit Ball WallRight", "hit Ball Brick1", "hit Ball Brick2");
			Assert.True(GameManager.instance.FirstMoveMade);
			// Walls take hits without being removed.
			Assert.NotNull(GameObject.Find("WallRight"));
			Assert.False(GameManager.instance.ReplayVideoReady);
			// Bricks went 5 to 3 after Brick1 and Brick2; removing an untagged object leaves 3, so
			// only tagged pieces count.
			level.RemoveFromParent(new GameObject("Untagged piece"));
			Assert.Equal(3, level.BrickCurrentNumber);
			play.Do("hit Ball Brick3");
			// ReplayVideoReady is false after three hits and true after the fourth.
			Assert.True(GameManager.instance.ReplayVideoReady);

			// Four hits plus sixteen use all 20 moves, ending with the MOVES reason; the score
			// reads 19 before and after the move count is read.
			for (int i = 0; i < 16; i++)
				play.Do("hit Ball WallLeft");
			Assert.Equal(19, GameManager.instance.Score);
			Assert.Equal(0, level.CurrentMoves);
			Assert.Equal(19, GameManager.instance.Score);
			Assert.Equal(Info.MOVES, GameManager.instance.GameOverReason);

			// AddMoves(2) adds the first move at once (0 to 1) and the second within 0.5 s, then
			// stops at 2.
			level.StartCoroutine(level.AddMoves(2));
			Assert.Equal(1, level.CurrentMoves);
			play.Do("wait 0.5");
			Assert.Equal(2, level.CurrentMoves);
			play.Do("wait 0.5");
			Assert.Equal(2, level.CurrentMoves);
		}
	}

	[Fact]
	public void BallTeleportsLeavesTheViewAndBreaksStrongBricksInTwoHits()
	{
		using (Play play = Play.AtLevel(1))
		{
			Transform ball = GameManager.instance.Ball.transform;
			play.Do("enter Ball Teleport");
			// The teleport puts the ball exactly on Exit and spawns a teleport effect.
			Assert.Equal(GameObject.Find("Exit").transform.position, ball.position);
			Assert.NotNull(GameObject.Find("BallTeleport(Clone)"));

			// The first hit on Strong leaves it and spawns a crumble effect; the second removes
			// it.
			play.Do("hit Ball Strong");
			Assert.NotNull(GameObject.Find("Strong"));
			Assert.NotNull(GameObject.Find("BrickCrumble(Clone)"));
			play.Do("hit Ball Strong");
			Assert.Null(GameObject.Find("Strong"));

			// At x 7 the ball is outside the level; within 0.1 s the round is LOST, the ball is
			// destroyed and its effect spawned.
			ball.position = new Vector3(7f, 0, 0);
			play.Do("wait 0.1");
			Assert.Equal(Info.LOST, GameManager.instance.GameOverReason);
			Assert.True(GameManager.instance.Ball == null);
			Assert.NotNull(GameObject.Find("BallDestroy(Clone)"));
		}
	}

	[Fact]
	public void LevelInfoNamesEachReasonAndSlidesToTheCentre()
	{
		using (Play play = Play.Home())
		{
			string[] texts = { "Out of moves", "Ball lost", "Ball destroyed", "Congratulations!", "Break all the bricks", "All bricks destroyed", "Tutorial" };
			for (int i = 0; i < texts.Length; i++)
			{
				LevelInfo info = (Object.Instantiate(Resources.Load("Prefabs/UI/LevelInfo")) as GameObject).GetComponent<LevelInfo>();
				// The texts follow the Info values in order from OUTOFMOVES; each new popup starts
				// with the tap text hidden and the revive group transparent.
				info.StartPopup(Info.OUTOFMOVES + i, "Tap");
				Assert.Equal(texts[i], info.infoText.text);
				Assert.False(info.tapText.enabled);
				Assert.Equal(0f, info.reviveButton.GetComponentInParent<CanvasGroup>().alpha);
			}

			LevelInfo last = play.Find<LevelInfo>("LevelInfo");
			// MOVES is outside that range, so the popup logs the missing reason and keeps its
			// previous text.
			last.StartPopup(Info.MOVES, "Tap");
			Assert.Contains("LevelInfo::AssignText - No Valid Reason", play.Log);
			Assert.Equal("Tutorial", last.infoText.text);

			play.Do("wait 0.55");
			// After 0.55 s the panel has slid to within 5 units below the centre and the tap text
			// is on.
			Assert.InRange(last.mainPanel.GetComponent<RectTransform>().anchoredPosition.y, -5f, 0f);
			Assert.True(last.tapText.enabled);
		}
	}

	[Fact]
	public void MapShowsTheCurrentPageAndItsNeighbours()
	{
		using (Play play = Play.Home())
		{
			GameObject go = new GameObject("Map");
			// The object stays inactive while its stages and buttons are filled in, and is
			// activated only once they exist.
			go.SetActive(false);
			Map map = Scenes.Add<Map>(go);
			map.buttonTextColor = new Color[3];
			map.scroll.content = (RectTransform)map.scroll.transform;
			map.stages = new Stage[5];
			for (int page = 0; page < 5; page++)
			{
				GameObject stage = Scenes.Child(go, (page + 1).ToString());
				stage.AddComponent<Image>();
				map.stages[page] = stage.AddComponent<Stage>();
				map.stages[page].butons = new Button[24];
				for (int i = 0; i < 24; i++)
					map.stages[page].butons[i] = Scenes.Button(stage, (i + 1).ToString());
			}
			go.SetActive(true);

			play.Do("wait 0.1", "scroll scroll 0.5");
			// Five pages: 0.5 shows pages 2 to 4, 0.1 shows 1 and 2, and 0.9 shows 4 and 5, the
			// current page with a neighbour on each side.
			Assert.Equal("False True True True False", Shown(map));
			play.Do("scroll scroll 0.1");
			Assert.Equal("True True False False False", Shown(map));
			play.Do("scroll scroll 0.9");
			Assert.Equal("False False False True True", Shown(map));
		}
	}

	/// <summary>
	/// Reports each stage as shown or not by whether its first button is enabled.
	/// </summary>
	static string Shown(Map map)
	{
		string[] shown = new string[map.stages.Length];
		for (int i = 0; i < shown.Length; i++)
			shown[i] = map.stages[i].butons[0].enabled.ToString();
		return string.Join(" ", shown);
	}

	[Fact]
	public void LivesStayAtOrAboveZeroAndWaitForTheTimer()
	{
		using (Play play = Play.Home())
		{
			LivesManager lives = LivesManager.instance;
			// Removing a life when none are left keeps the count at 0 and makes the package ready.
			lives.RemoveLife();
			Assert.Equal(0, lives.CurrentLives);
			Assert.True(lives.PackageReady);
			lives.StartCountdown();
			play.Do("wait 0.1");
			Assert.False(lives.PackageReady);
			Assert.Equal("00m 59s", lives.TimerDisplay);
			// A timer an hour and 30 s ahead keeps the package from becoming ready after 1.1 s.
			play.Prefs.SetTimer(System.DateTime.Now.AddHours(1).AddSeconds(30));
			lives.StartCountdown();
			play.Do("wait 1.1");
			Assert.False(lives.PackageReady);
		}
	}

	[Fact]
	public void InterpolateEasesFromStartByTheDistance()
	{
		// Easing out, half of the 0.5 s duration gives 1 - 0.5^5 = 31/32 of 3840, so -3840 + 3720
		// = -120; elapsed time past the duration clamps to start plus distance, 0.
		Assert.Equal(-3840, Interpolate.EaseOutQuint(-3840, 3840, 0, 0.5f));
		Assert.Equal(-120, Interpolate.EaseOutQuint(-3840, 3840, 0.25f, 0.5f));
		Assert.Equal(0, Interpolate.EaseOutQuint(-3840, 3840, 0.6f, 0.5f));
		// Easing in, half the duration gives 0.5^5 = 1/32 of 5760, which is 180.
		Assert.Equal(180, Interpolate.EaseInQuint(0, 5760, 0.25f, 0.5f));
		Assert.Equal(5760, Interpolate.EaseInQuint(0, 5760, 0.5f, 0.5f));
	}

	[Fact]
	public void ObjectRecyclerGivesNullWhenAllAreBusy()
	{
		using (Play play = new Play())
		{
			Transform parent = new GameObject("Pool").transform;
			// A pool of two: nextFree gives inactive objects, so activating both leaves none and
			// nextFree returns null.
			ObjectRecycler pool = new ObjectRecycler(Resources.Load("Prefabs/Particles/BallCreate") as GameObject, 2, parent);
			GameObject first = pool.nextFree;
			first.SetActive(true);
			first.transform.SetParent(null);
			pool.nextFree.SetActive(true);
			Assert.Null(pool.nextFree);
			// Freeing an object puts it back under the pool's parent and makes it the next free
			// one.
			pool.freeObject(first);
			Assert.Same(first, pool.nextFree);
			Assert.Same(parent, first.transform.parent);
			Assert.Equal("BallCreate(Clone)", first.name);
		}
	}

	[Fact]
	public void BillingFailuresAreReported()
	{
		using (Play play = new Play().Do("wait 0.1"))
		{
			// Consuming an item that is not owned logs failure code 8 and the response, while
			// billing stays initialised.
			GPaymnetManager.consume(GPaymnetManager.NO_ADS);
			play.Do("wait 0.1");
			Assert.Contains("Product Cousume Failed: 8 Item not owned.", play.Log);
			Assert.Contains("Cousume Responce: 8", play.Log);
			Assert.True(GPaymnetManager.isInited);
		}
	}
}
