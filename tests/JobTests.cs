/*
 * End-to-end xUnit tests that boot the game afresh through Play and drive it with text commands
 * such as wait, click, toggle, hit, touch, release, key and scroll, then check the active scene
 * name, the Screen text, the captured console Log and LocalPlayerPrefs. Each Play sends Console
 * output into its own log, and its Dispose fails the test if that log holds "Exception" or
 * "error:", so every using block also checks that no script threw. Prefs and singletons such as
 * GameManager.instance and LivesManager.instance are static, and tests run one at a time under
 * Play's assembly attribute, so a value set right after Home() is what the following clicks read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, played through the host as a player would.</summary>
public class JobTests
{
	[Fact]
	public void SplashFadesToTitleAfterFiveSeconds()
	{
		// Waiting 4.9 s and then 0.5 s more pins the switch from Splash to Home between 4.9 and
		// 5.4 s after boot; Home() waits 6 s to be safely past it.
		using (Play play = new Play().Do("wait 4.9"))
		{
			Assert.Equal("Splash", play.Scene);
			play.Do("wait 0.5");
			Assert.Equal("Home", play.Scene);
			Assert.Contains("[startButton]", play.Screen);
		}
	}

	[Fact]
	public void TitleScreenStartsTutorialThenMapAndOpensLeaderboardAndSettings()
	{
		using (Play play = Play.Home())
		{
			Assert.Contains("versionNumber: \"Version 1.0.0\"", play.Screen);
			// Both buttons go in one Do; the 0.1 s wait lets the settings panel open before the
			// screen is read.
			play.Do("click gcButton", "click settingsButton", "wait 0.1");
			Assert.Contains("PlayServices: leaderboard shown", play.Log);
			Assert.Contains("title: \"Settings\"", play.Screen);
			// With MaxLevel as booted, startButton loads scene "0", the tutorial level, after
			// about a second.
			play.Do("click quitButton", "click startButton", "wait 1");
			Assert.Equal("0", play.Scene);
		}
		using (Play play = Play.Home())
		{
			// Setting MaxLevel only after Home() still sends startButton to the Map, so the choice
			// is read at click time.
			play.Prefs.MaxLevel = 1;
			play.Do("click startButton", "wait 1");
			Assert.Equal("Map", play.Scene);
		}
	}

	[Fact]
	public void SettingsWritePrefsResetAndClose()
	{
		using (Play play = Play.Home().Do("click settingsButton", "wait 0.1"))
		{
			// Index 1 is the music source and index 0 the sounds source, so these checks depend on
			// the order of the AudioSource components on the GameManager object.
			AudioSource music = GameManager.instance.gameObject.GetComponents<AudioSource>()[1];
			Assert.True(music.isPlaying);
			// Turning music off writes the pref, stops playback and mutes the source in one step.
			play.Do("toggle musicToggle");
			Assert.False(play.Prefs.Music);
			Assert.False(music.isPlaying);
			Assert.True(music.mute);
			play.Do("toggle musicToggle", "toggle soundsToggle", "toggle levelStats", "toggle cheatToggle", "click HZTestButton");
			Assert.True(music.isPlaying);
			Assert.False(play.Prefs.Sounds);
			Assert.True(GameManager.instance.gameObject.GetComponents<AudioSource>()[0].mute);
			Assert.True(play.Prefs.Stats && play.Prefs.Cheat);
			Assert.Contains("Heyzap: mediation test suite shown", play.Log);
			Assert.Contains("[restoreButton -]", play.Screen);

			// Escape is held without a keyup: after 0.5 s the panel is still up, and after 0.6 s
			// more and the release it is gone.
			play.Do("key Escape", "wait 0.5");
			Assert.Contains("musicToggle", play.Screen);
			play.Do("wait 0.6", "keyup Escape");
			Assert.DoesNotContain("musicToggle", play.Screen);

			// Reset clears MaxLevel and the attempts of level 0 but keeps Cheat, then returns to
			// Home.
			play.Prefs.MaxLevel = 5;
			play.Prefs.AddLevelAttempt(0);
			play.Do("click settingsButton", "wait 0.1", "click resetButton", "wait 1");
			Assert.Equal(0, play.Prefs.MaxLevel);
			Assert.Equal(0, play.Prefs.GetLevelAttempts(0));
			Assert.True(play.Prefs.Cheat);
			Assert.Equal("Home", play.Scene);
			// No wait after quitButton: closing the panel is checked at once.
			play.Do("click settingsButton", "wait 0.1", "click quitButton");
			Assert.DoesNotContain("musicToggle", play.Screen);
		}
	}

	[Fact]
	public void MapShowsLevelsAndLoadsThem()
	{
		using (Play play = Play.Home())
		{
			play.Prefs.MaxLevel = 3;
			play.Do("click startButton", "wait 1");
			Map map = Object.FindObjectOfType<Map>();
			// Button 26 exists although MaxLevel is 3, so the map builds buttons for every page,
			// labelled with their own names.
			Assert.Equal("26", play.Find<Button>("26").GetComponentInChildren<Text>().text);
			// With MaxLevel 3, level 2 shows the unlocked sprite, level 3 the new one and level 4
			// the locked one.
			Assert.Same(map.buttonUnlocked, play.Find<Button>("2").image.sprite);
			Assert.Same(map.buttonNew, play.Find<Button>("3").image.sprite);
			Assert.Same(map.buttonLocked, play.Find<Button>("4").image.sprite);
			// Scrolling to the far end makes page content such as button 26 visible; clicking the
			// locked level 4 only logs and stays on the map.
			play.Do("scroll scroll 1", "click 4");
			Assert.Contains("4 can't be clicked", play.Log);
			Assert.True(play.Find<Button>("26").image.enabled);
			play.Do("click homeButton", "wait 1");
			Assert.Equal("Home", play.Scene);
			play.Do("click startButton", "wait 1", "click 3", "wait 1");
			Assert.Equal("3", play.Scene);
		}
		using (Play play = Play.Home())
		{
			// Cheat lets level 48 load though only level 1 is open; a level's scene is named by
			// its number.
			play.Prefs.Cheat = true;
			play.Prefs.MaxLevel = 1;
			play.Do("click startButton", "wait 1", "click 48", "wait 1");
			Assert.Equal("48", play.Scene);
			Assert.Contains("levelDisplay: \"48\"", play.Screen);
		}
	}

	[Fact]
	public void MapUnlocksTheWonLevelThenLoadsIt()
	{
		using (Play play = Play.AtLevel(2))
		{
			// Four bricks plus two hits on Strong win level 2; the touch and release dismiss the
			// result popup and the final wait brings back the map.
			play.Do("hit Ball Brick1", "hit Ball Brick2", "hit Ball Brick3", "hit Ball Brick4", "hit Ball Strong", "hit Ball Strong", "wait 0.6", "touch 500 500", "wait 0.1", "release", "wait 1.5");
			Map map = Object.FindObjectOfType<Map>();
			Button three = play.Find<Button>("3");
			// Button 3 keeps the locked sprite until it is clicked, which plays the unlock effect,
			// swaps in the new sprite and loads the level about 1.5 s later.
			Assert.Same(map.buttonLocked, three.image.sprite);
			Assert.Contains("[homeButton -]", play.Screen);
			play.Do("click 3", "wait 1.1");
			Assert.Same(map.buttonNew, three.image.sprite);
			Assert.True(map.unlockEffect.GetComponentInChildren<ParticleSystem>().isPlaying);
			play.Do("wait 1.5");
			Assert.Equal("3", play.Scene);
			// Loading the level clears NextLevelUnlocked, so the unlock plays once.
			Assert.False(GameManager.instance.NextLevelUnlocked);
		}
	}

	[Fact]
	public void PlayingTurnsTheLevelBreaksBricksAndWins()
	{
		using (Play play = Play.AtLevel(1))
		{
			Level level = play.Level;
			GameplayBackground background = Object.FindObjectOfType<GameplayBackground>();
			// A touch at x 1000 is on the right side; holding it 0.3 s lights the first right-hand
			// indicator.
			play.Do("touch 1000 100", "wait 0.3");
			Assert.True(background.rightActive[0].enabled);
			play.Do("release", "wait 0.1");
			float right = level.RotatingGroup.eulerAngles.z;
			// A right turn is clockwise, and eulerAngles wraps it into 300 to 359.9 degrees;
			// holding LeftArrow for 0.5 s then turns it back past 0 into 1 to 90.
			Assert.InRange(right, 300f, 359.9f);
			Assert.NotEqual(0f, background.mainGear.eulerAngles.z);
			play.Do("key LeftArrow", "wait 0.5", "keyup LeftArrow", "wait 0.1");
			Assert.InRange(level.RotatingGroup.eulerAngles.z, 1f, 90f);

			// Hitting Brick1 removes it and spawns a Brick-1 effect that is gone within a second;
			// bricks drop from 5 to 4 and moves from 20 to 19, as each hit costs one move.
			play.Do("hit Ball Brick1", "wait 0.1");
			Assert.Null(GameObject.Find("Brick1"));
			Assert.NotNull(GameObject.Find("Brick-1(Clone)"));
			Assert.Equal(4, level.BrickCurrentNumber);
			Assert.Equal(19, level.CurrentMoves);
			play.Do("wait 1");
			Assert.Null(GameObject.Find("Brick-1(Clone)"));

			// The wall, Brick2 to Brick4 and one hit on Strong leave 1 brick, because Strong
			// breaks only on its second hit.
			play.Do("hit Ball WallLeft", "hit Ball Brick2", "hit Ball Brick3", "hit Ball Brick4", "hit Ball Strong");
			Assert.Equal(1, level.BrickCurrentNumber);
			play.Do("hit Ball Strong", "wait 0.1");
			Assert.Contains("infoText: \"Congratulations!\"", play.Screen);
			// The win raises MaxLevel from 1 to 2.
			Assert.Equal(2, play.Prefs.MaxLevel);
		}
	}

	[Fact]
	public void LevelBarShowsNumberAndPausesContinuesRestartsAndQuits()
	{
		using (Play play = Play.AtLevel(2))
		{
			Assert.Contains("levelDisplay: \"2\"", play.Screen);
			// With Cheat off the cheat win button is listed with a trailing dash.
			Assert.Contains("[cheatLevelWin -]", play.Screen);
			Transform ball = GameManager.instance.Ball.transform;
			play.Do("click pauseButton", "wait 0.1");
			// Pause freezes the ball: its height is unchanged over 0.2 s and input is off; after
			// Continue it climbs again and input is back.
			float y = ball.position.y;
			play.Do("wait 0.2");
			Assert.Equal(y, ball.position.y);
			Assert.False(InputHelper.InputEnabled);
			play.Do("click continueButton", "wait 0.2");
			Assert.True(ball.position.y > y);
			Assert.True(InputHelper.InputEnabled);
			play.Do("click pauseButton", "wait 0.1", "click resetButton", "wait 1");
			// Entering level 2 counts one attempt and the restart a second, giving 2.
			Assert.Equal(2, play.Prefs.GetLevelAttempts(2));
			play.Do("click pauseButton", "wait 0.1", "click quitButton", "wait 1");
			Assert.Equal("Map", play.Scene);
		}
		using (Play play = new Play())
		{
			play.Prefs.Cheat = true;
			play.Prefs.MaxLevel = 1;
			// Home() is not used here so Cheat and MaxLevel are set before the boot waits;
			// cheatLevelWin then wins level 1 at once.
			play.Do("wait 6").Do("click startButton", "wait 1", "click 1", "wait 1", "click cheatLevelWin", "wait 0.1");
			Assert.Contains("infoText: \"Congratulations!\"", play.Screen);
		}
	}

	[Fact]
	public void LostRoundOffersRevive()
	{
		using (Play play = Play.AtLevel(1))
		{
			LevelInfo info = null;
			// Level 1 has 20 moves, so 20 wall hits end the round with the MOVES reason and the ad
			// revive sprite.
			for (int i = 0; i < 20; i++)
				play.Do("hit Ball WallLeft");
			info = play.Find<LevelInfo>("LevelInfo");
			Assert.Equal(Info.MOVES, GameManager.instance.GameOverReason);
			Assert.Same(info.revivePlus, info.reviveButton.image.sprite);
			Assert.Contains("infoText: \"Out of moves\"", play.Screen);
			// The 0.6 s wait lets the popup slide in before the click; 2.5 s after the revive
			// video the level resumes with 5 moves and a moving ball.
			play.Do("wait 0.6", "click reviveButton", "wait 1.1");
			Assert.Contains("Ads: revive video shown", play.Log);
			play.Do("wait 2.5");
			Assert.Equal(5, play.Level.CurrentMoves);
			Assert.True(GameManager.instance.Ball.GetComponent<MoveBall>().enabled);

			GameObject first = GameManager.instance.Ball;
			// Spikes destroy the ball, so the plain revive sprite is offered and reviving makes a
			// new ball object rather than reusing the old one.
			play.Do("hit Ball Spikes", "wait 0.1");
			info = play.Find<LevelInfo>("LevelInfo");
			Assert.Same(info.reviveNormal, info.reviveButton.image.sprite);
			Assert.Contains("infoText: \"Ball destroyed\"", play.Screen);
			play.Do("wait 0.6", "click reviveButton", "wait 1.2");
			Assert.NotNull(GameManager.instance.Ball);
			Assert.NotSame(first, GameManager.instance.Ball);

			// Left alone for 8 s the ball leaves the level and the round is lost; No thanks goes
			// back to the map.
			play.Do("wait 8");
			Assert.Contains("infoText: \"Ball lost\"", play.Screen);
			play.Do("wait 0.6", "click noThanksButton", "wait 2");
			Assert.Equal("Map", play.Scene);
		}
	}

	[Fact]
	public void LivesAreSpentAndCollected()
	{
		using (Play play = Play.AtLevel(1))
		{
			LivesManager.instance.CurrentLives = 5;
			// Quitting before any hit costs no life.
			play.Do("click pauseButton", "wait 0.1", "click quitButton", "wait 1");
			Assert.Equal(5, LivesManager.instance.CurrentLives);
		}
		using (Play play = Play.AtLevel(1))
		{
			LivesManager.instance.CurrentLives = 5;
			LifeUI lives = play.Find<LifeUI>("LivesUI");
			// After one hit quitting costs a life, 5 to 4, and the first life icon turns off.
			play.Do("hit Ball WallLeft", "click pauseButton", "wait 0.1", "click quitButton", "wait 0.05");
			Assert.Equal(4, LivesManager.instance.CurrentLives);
			Assert.False(lives.lifeImages[0].enabled);
			play.Do("wait 1", "click addLives", "wait 1");
			Assert.Equal("NoLives", play.Scene);
			Assert.True(LivesManager.instance.PackageReady);
			play.Do("click collectButton", "wait 0.05");
			// Collecting sets lives to 50 at once while livesText is still counting up, between 5
			// and 49 after 0.05 s, and the timer restarts at 00m 59s.
			Assert.Equal(50, LivesManager.instance.CurrentLives);
			Assert.InRange(int.Parse(play.Find<Text>("livesText").text), 5, 49);
			Assert.False(LivesManager.instance.PackageReady);
			Assert.Equal("00m 59s", play.Find<Text>("timeUntillNextLife").text);
			play.Do("wait 1.5");
			// About 1.5 s later the game scene returns with level 1 and the full 50 lives shown.
			Assert.Equal("Game", play.Scene);
			Assert.Contains("livesText: \"50\"", play.Screen);
			Assert.Contains("levelDisplay: \"1\"", play.Screen);
		}
	}

	[Fact]
	public void TutorialTeachesEachTurnThenGivesFullInput()
	{
		using (Play play = Play.Home().Do("click startButton", "wait 1"))
		{
			Assert.Contains("titlePanel: \"Tutorial\"", play.Screen);
			play.Do("click confirmButton", "wait 0.8");
			Level level = play.Level;
			MoveBall ball = GameManager.instance.Ball.GetComponent<MoveBall>();
			float distance = ball.distance;
			Assert.Contains("rightText:", play.Screen);
			// A left touch during the right-turn step is ignored: no rotation and the ball's
			// distance is unchanged.
			play.Do("touch 100 100", "wait 0.2");
			Assert.Equal(0f, level.RotatingGroup.eulerAngles.z);
			Assert.Equal(distance, ball.distance);
			play.Do("touch 1000 100", "wait 0.1");
			Assert.Contains("rightText:", play.Screen);
			play.Do("wait 1", "release");
			Assert.Equal(0f, level.RotatingGroup.eulerAngles.z);
			// After the right turn the angle is back at 0 and input stays off until the ball
			// clears the first bricks.
			Assert.False(InputHelper.InputEnabled);
			play.Do("wait 0.1", "hit Ball Brick1", "hit Ball Brick2", "hit Ball Strong", "hit Ball Strong", "wait 0.6");
			Assert.Contains("leftText:", play.Screen);
			// In the left-turn step right touches and RightArrow are ignored; a left touch held
			// 1.4 s turns exactly 90 degrees.
			play.Do("touch 1000 100", "wait 0.5");
			Assert.Equal(0f, level.RotatingGroup.eulerAngles.z);
			play.Do("release", "key RightArrow", "wait 0.1", "keyup RightArrow");
			Assert.Contains("leftText:", play.Screen);
			play.Do("touch 100 100", "wait 1.4", "release");
			Assert.Equal(90f, level.RotatingGroup.eulerAngles.z, 3);
			play.Do("wait 1", "hit Ball Brick3", "hit Ball Brick4", "wait 0.1");
			// Clearing the last bricks enables all input and turns the confirm button into
			// Continue, which leads to the map.
			Assert.True(InputHelper.InputEnabled && InputHelper.InputLeftEnabled && InputHelper.InputRightEnabled);
			Assert.Contains("confirmButton: \"Continue\"", play.Screen);
			play.Do("click confirmButton", "wait 1");
			Assert.Equal("Map", play.Scene);
		}
		// Losing the ball in the tutorial and confirming restarts level 0 with no title panel, a
		// new ball and a second attempt.
		using (Play play = Play.Home().Do("click startButton", "wait 1", "click confirmButton", "wait 0.2", "hit Ball Spikes", "click confirmButton", "wait 1"))
		{
			Assert.Equal("0", play.Scene);
			Assert.DoesNotContain("titlePanel", play.Screen);
			Assert.NotNull(GameManager.instance.Ball);
			Assert.Equal(2, play.Prefs.GetLevelAttempts(0));
		}
	}

	[Fact]
	public void NoAdsPurchaseIsRefusedUnlessPaid()
	{
		using (Play play = new Play().Do("wait 0.1"))
		{
			Assert.Contains("Connection Responce: 0", play.Log);
			Assert.Contains("Loaded products names", play.Log);
			// Without PayForTest the client refuses the purchase, so ads stay on and the banner
			// stays visible.
			GPaymnetManager.purchase(GPaymnetManager.NO_ADS);
			play.Do("wait 0.1");
			Assert.Contains("Transaction failed: Please try again later", play.Log);
			Assert.True(play.Prefs.AdsEnabled);
			Assert.False(AdsManager.instance.bannerHidden);
		}
		AndroidInAppPurchaseManager.PayForTest = true;
		try
		{
			using (Play play = new Play().Do("wait 0.1"))
			{
				GPaymnetManager.purchase(GPaymnetManager.NO_ADS);
				play.Do("wait 0.1");
				Assert.Contains("Success: Ads removed", play.Log);
				Assert.False(play.Prefs.AdsEnabled);
				Assert.True(AdsManager.instance.bannerHidden);
			}
			// A fresh boot keeps ads off, so the purchase outlives the Play that made it.
			using (Play play = new Play().Do("wait 0.1"))
			{
				Assert.False(play.Prefs.AdsEnabled);
				Assert.True(AdsManager.instance.bannerHidden);
			}
		}
		finally
		{
			AndroidInAppPurchaseManager.PayForTest = false;
			// Consuming NO_ADS leaves the client not owning it, the state
			// BillingFailuresAreReported expects for its "Item not owned" check.
			AndroidInAppPurchaseManager.Client.Consume(GPaymnetManager.NO_ADS);
		}
	}

	[Fact]
	public void RateUsConfirmOpensStorePage()
	{
		using (Play play = Play.Home())
		{
			RateUs rate = Scenes.Add<RateUs>(new GameObject("RateUs"));
			// With a third argument the popup's confirm button opens the store page; without it
			// the button is listed with a trailing dash.
			rate.StartPopupUI("Rate us", "Do you like the game?", "Rate");
			play.Do("click confirmButton");
			Assert.Contains("OpenURL: market://details?id=", play.Log);
			rate = Scenes.Add<RateUs>(new GameObject("RateUs"));
			rate.StartPopupUI("Rate us", "Do you like the game?");
			Assert.Contains("[confirmButton -]", play.Screen);
		}
	}

	[Fact]
	public void StatsOverlayShowsAfterASceneLoad()
	{
		using (Play play = Play.Home())
		{
			StatsPanel stats = Object.FindObjectOfType<StatsPanel>();
			Assert.False(stats.debugText.enabled);
			play.Prefs.Stats = true;
			// Turning Stats on and opening and closing settings does not show the overlay; it
			// appears only once the map scene loads, reporting a ball speed of 2.
			play.Do("click settingsButton", "click quitButton");
			Assert.False(stats.debugText.enabled);
			play.Do("click startButton", "wait 1");
			Assert.True(stats.debugText.enabled);
			Assert.Contains("***STATS***", stats.debugText.text);
			Assert.Contains("Ball Speed:2", stats.debugText.text);
		}
	}
}
