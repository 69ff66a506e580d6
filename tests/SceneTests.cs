/*
 * Each test starts a fresh engine on one scene with Play.Begin, moves simulated time forward with
 * wait commands, taps or presses handlers, and then reads the scene: the loaded level, object
 * activity, animator flags, positions and printed sound lines. A check just before a short wait
 * and another just after it pin when a timed event happens. Taps go through TapAt, which turns
 * world points into screen pixels using the camera, so every position in these tests is in world
 * units.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// One test for each thing the game does, through the scenes the start builds.
public class SceneTests
{
	[Fact]
	public void Logo_FadesAfterThreeSecondsAndLoadsStart_ATapLoadsItAtOnce()
	{
		Begin("Logo");
		Do("wait 2.9");
		Image logo = Find("Logo").GetComponent<Image>();
		Assert.Equal(1f, logo.color.a);
		// At 2.9 s the alpha is still 1, at 3.75 s it lies between 0.4 and 0.6, and by 4.55 s
		// Start has loaded.
		Do("wait 0.85");
		Assert.InRange(logo.color.a, 0.4f, 0.6f);
		Do("wait 0.8");
		Assert.Equal("Start", Scene);

		// Begin replaces the engine, so the tap case runs on a fresh Logo scene with no time
		// elapsed.
		Begin("Logo");
		Do("tap 100 100");
		Assert.Equal("Start", Scene);
	}

	[Fact]
	public void Start_PlaysTheTitleMusic_BlinksItsText_AndTouchLoadsTitle()
	{
		Begin("Start");
		Do("wait 0.5");
		Assert.True(Bgm.isPlaying);
		Assert.Equal("LL04_Title", Bgm.clip.name);
		Renderer text = Find("TouchToStart").GetComponent<Renderer>();
		bool shown = text.enabled;
		// The renderer's state differs from its first value at 1.4 s and matches it again at 2.3
		// s.
		Do("wait 0.9");
		Assert.NotEqual(shown, text.enabled);
		Do("wait 0.9");
		Assert.Equal(shown, text.enabled);

		// Do asserts that each line returns an empty string, so a handler name the scene rejects
		// fails the test here.
		Do("press OnClickTouchToStart", "wait 0.1");
		Assert.Equal("Title", Scene);
	}

	[Fact]
	public void Title_OpensAndClosesHowToPlay_AndToSelectLoadsSelectAfterTheTransition()
	{
		Begin("Title");
		Do("wait 0.1");
		Assert.Equal("LL04_Title", Bgm.clip.name);
		Do("press OnClickHTPBtn");
		Assert.True(Find("HowToPlayPopup").activeSelf);
		Do("press OnClickCloseBtn");
		Assert.False(Find("HowToPlayPopup").activeSelf);

		// At 1.6 s the transition's click flag is set but Title is still loaded. By 1.8 s Select
		// has loaded, so the load falls between the two checks.
		Do("press toSelect", "wait 1.6");
		Assert.True(On(Find("Transition").transform, "click"));
		Assert.Equal("Title", Scene);
		Do("wait 0.2");
		Assert.Equal("Select", Scene);
	}

	[Fact]
	public void Title_ToStartLoadsStart()
	{
		Begin("Title");
		Do("press toStart");
		Assert.Equal("Start", Scene);
	}

	[Fact]
	public void Select_LoadsEachStageAfterTheTransition_AndTitleAtOnce()
	{
		// Each stage handler gets its own fresh Select scene and the same 1.6 s and 1.8 s bracket
		// around the load. toTitle loads at once with no wait.
		foreach (var (handler, stage) in new[] { ("toStage", "Stage1"), ("toStage2", "Stage2"), ("toStage3", "Stage3") })
		{
			Begin("Select");
			Do("press " + handler, "wait 1.6");
			Assert.Equal("Select", Scene);
			Do("wait 0.2");
			Assert.Equal(stage, Scene);
		}
		Begin("Select");
		Do("press toTitle");
		Assert.Equal("Title", Scene);
	}

	[Fact]
	public void Stage_BuildsItsMapFromItsLevelFile()
	{
		Begin("Stage1");
		Do("wait 0.1");
		Transform level = Find("level").transform;
		// Only direct children of the level object count as map cells.
		var cells = Engine.Objects.Where(o => o.transform.parent == level).ToList();
		// The two named cells fix how map cells land at world positions, with z at -1.
		Assert.Equal(104, cells.Count(o => o.name == "floor(Clone)"));
		Assert.Equal(47, cells.Count(o => o.tag == "Block"));
		Assert.Contains(cells, o => o.name == "t_l_wall(Clone)" && o.transform.position == new Vector3(-7, 4.5f, -1));
		Assert.Contains(cells, o => o.name == "bookshelf(Clone)" && o.transform.position == new Vector3(3, 3.5f, -1));
		// The types are sorted in enum order before the compare, so spawn order does not matter.
		Assert.Equal(new[] { EnemyType.BOOK, EnemyType.VASE, EnemyType.CLOCK },
			cells.Select(o => o.GetComponent<Enemy>()).Where(e => e != null).Select(e => e.eType).OrderBy(t => t));
		Assert.Equal(2, cells.Count(o => o.GetComponent<LanternController>() != null));

		// Stage3 uses a different floor prefab and places three lanterns.
		Begin("Stage3");
		Do("wait 0.1");
		Assert.Equal(104, Engine.Objects.Count(o => o.name == "floor3(Clone)"));
		Assert.Equal(3, Engine.Objects.Count(o => o.GetComponent<LanternController>() != null));
	}

	[Fact]
	public void Stage_StartsWithItsGoalTextLanternUiAndMusic_ThenHidesTheTextAndFadesIn()
	{
		foreach (var (stage, goal) in new[] { ("Stage1", 2), ("Stage2", 2), ("Stage3", 3) })
		{
			Begin(stage);
			Do("wait 0.1");
			// CREAR_LIT_NUM is the count to light, and the third UI lantern is shown only when it
			// is 3.
			Assert.Equal(goal, Get<GameManager>().CREAR_LIT_NUM);
			Assert.True(Find(stage + "Text").activeSelf);
			Assert.True(Find("UILantern2").activeSelf);
			Assert.Equal(goal == 3, Find("UILantern3").activeSelf);
		}
		// From here on the checks run on the last scene begun, Stage3.
		Assert.True(Bgm.isPlaying);
		Assert.Equal("LL01_Hollow Waltz", Bgm.clip.name);
		// FadeIn is gone by 1.6 s. The stage text is still shown at 2.4 s and hidden by 2.6 s.
		Do("wait 1.5");
		Assert.DoesNotContain(Engine.Objects, o => o.name == "FadeIn");
		Do("wait 0.8");
		Assert.True(Find("Stage3Text").activeSelf);
		Do("wait 0.2");
		Assert.False(Find("Stage3Text").activeSelf);
	}

	[Fact]
	public void Candle_WalksToATap_StopsWhenAHoldIsReleased_AndAtAWall()
	{
		Begin("Stage1");
		Do("wait 0.1");
		GameObject player = Find("Player");
		// The candle sets isLeft while walking left and after 1.5 s rests at x = -3, checked to
		// three decimal places.
		TapAt(-3, 0);
		Do("wait 0.5");
		Assert.True(On(player.transform, "isLeft"));
		Do("wait 1");
		Assert.Equal(-3, player.transform.position.x, 3);

		// After the hold the candle lies between -1 and 0 with isRight off, and another second
		// leaves x unchanged.
		Do("hold 900 320 1");
		float x = player.transform.position.x;
		Assert.InRange(x, -1, 0);
		Assert.False(On(player.transform, "isRight"));
		Do("wait 1");
		Assert.Equal(x, player.transform.position.x);

		// A tap at x = 10 lies past the wall. The candle stops between 6.09 and 6.2, and a 3 s
		// hold does not move it further.
		TapAt(10, 0);
		Do("wait 4");
		Assert.InRange(player.transform.position.x, 6.09f, 6.2f);
		Assert.False(On(player.transform, "isRight"));
		Do("hold 900 320 3");
		Assert.InRange(player.transform.position.x, 6.09f, 6.2f);
		// The camera and the dark area follow the candle's x exactly.
		Assert.Equal(player.transform.position.x, Camera.main.transform.position.x);
		Assert.Equal(player.transform.position.x, Find("DarkArea").transform.position.x);
	}

	[Fact]
	public void Enemies_BooksAndVasesPatrol_TheClockStandsAndChasesOnlyWhileTheScanTouchesIt()
	{
		Begin("Stage1");
		Do("wait 0.1");
		Enemy book = Enemy(EnemyType.BOOK), vase = Enemy(EnemyType.VASE), clock = Enemy(EnemyType.CLOCK);
		float bookY = book.transform.position.y, vaseY = vase.transform.position.y;
		Vector3 clockAt = clock.transform.position;
		Do("wait 1");
		Assert.NotEqual(bookY, book.transform.position.y);
		Assert.NotEqual(vaseY, vase.transform.position.y);
		Assert.Equal(clockAt, clock.transform.position);

		// Moving near the clock switches it to Pursue with isEnter set, and it climbs. Moving up
		// to y = 1 returns it to Wander within 1.5 s.
		TapAt(0, -1.8f);
		Do("wait 1");
		Assert.Equal(global::Enemy.State.Pursue, clock.eState);
		Assert.True(On(clock, "isEnter"));
		Assert.True(clock.transform.position.y > clockAt.y);
		TapAt(0, 1);
		Do("wait 1.5");
		Assert.Equal(global::Enemy.State.Wander, clock.eState);
		clockAt = clock.transform.position;

		// After a long walk right and then left, books stay between 1.5 and 3.5 and vases between
		// -3.5 and -1.5, while the clock stays where it stopped.
		TapAt(5, 0);
		Do("wait 5");
		TapAt(-5, 0);
		Do("wait 9");
		Assert.Equal(global::Enemy.State.Wander, book.eState);
		Assert.Equal(global::Enemy.State.Wander, vase.eState);
		Assert.InRange(book.transform.position.y, 1.5f, 3.5f);
		Assert.InRange(vase.transform.position.y, -3.5f, -1.5f);
		Assert.Equal(clockAt, clock.transform.position);
	}

	[Fact]
	public void AnEnemyTouchingTheCandle_EndsTheGame_AndEverythingStops()
	{
		Begin("Stage1");
		Do("wait 0.1");
		// Until polls in 0.1 s steps for up to 10 s before failing.
		TapAt(0, -3.5f);
		Until(() => Find("GameOverText").activeSelf);
		AssertTheGameEnded(Get<GameOverWindow>().resultUIParts, "GAMEOVER");
		Assert.Equal(1, Find("GameOverText").GetComponent<CanvasRenderer>().alpha);
	}

	[Fact]
	public void TouchingALantern_LightsItOnce_AndLeavingShrinksTheDarkArea()
	{
		Begin("Stage1");
		Do("wait 0.1");
		GameManager game = Get<GameManager>();
		GameObject player = Find("Player"), dark = Find("DarkArea");
		LanternController lantern = Get<LanternController>();
		// Reaching the lantern at (-4, 2.5) raises litCount to 1, sets isIgnite, puts the lantern
		// at sorting order 15 and prints its sound line.
		TapAt(-4, 2.5f);
		Until(() => game.litCount == 1);
		Assert.True(On(lantern, "isIgnite"));
		Assert.Equal(15, lantern.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Contains("[sound] lantern", Output.ToString());
		Do("wait 1.1");
		// At the lantern the candle sits at z = -1 and the dark area's x scale is 7. After
		// leaving, z returns to -3 and the scale halves to 3.5.
		Assert.Equal(-1, player.transform.position.z);
		Assert.Equal(7, dark.transform.localScale.x);

		TapAt(-4, 0);
		Do("wait 2");
		Assert.Equal(-3, player.transform.position.z);
		Assert.Equal(3.5f, dark.transform.localScale.x);
		// Going back to a lit lantern does not count it again, though z still returns to -1.
		TapAt(-4, 2.5f);
		Do("wait 2");
		Assert.Equal(1, game.litCount);
		Assert.Equal(-1, player.transform.position.z);
	}

	[Fact]
	public void LightingTheLastLantern_ClearsTheStage()
	{
		Begin("Stage1");
		// ClearStage1 lights both lanterns, which meets Stage1's goal of 2.
		ClearStage1();
		AssertTheGameEnded(Get<GameClearWindow>().resultUIParts, "LL02_Clear");
	}

	[Fact]
	public void Timer_CountsDown_ShrinksAndStopsTheCandleAtAMinute_AndEndsTheGameAtZero()
	{
		Begin("Stage1");
		// The waits bracket each event: the candle is not mini at 119.7 s but is a second later,
		// and game over has not shown at 178.7 s but has by 179.2 s.
		Do("wait 5.5");
		Assert.Equal("02:54", Find("Time").GetComponent<Text>().text);
		Do("wait 114.2");
		GameObject player = Find("Player");
		Assert.False(On(player.transform, "isMini"));
		TapAt(-5, 0);
		Do("wait 1");
		Assert.True(On(player.transform, "isMini"));
		// Once mini, the flame sits at local y 0.209 and the walk toward x = -5 stops between -1
		// and -0.1.
		Assert.Equal(0.209f, Find("Flame").transform.localPosition.y);
		Assert.InRange(player.transform.position.x, -1, -0.1f);
		Do("wait 58");
		Assert.Equal(2.1f, Find("DarkArea").transform.localScale.x);
		Assert.False(Find("GameOverText").activeSelf);
		Do("wait 0.5");
		Assert.True(Find("GameOverText").activeSelf);
	}

	[Fact]
	public void CandleUi_BurnsDownWithTheTime_AndLanternUiLightsWithTheCount()
	{
		Begin("Stage1");
		Do("wait 0.1");
		TapAt(-4, 2.5f);
		Do("wait 2.5");
		Assert.True(On(Find("UILantern1").transform, "isSwichOn"));
		Assert.False(On(Find("UILantern2").transform, "isSwichOn"));

		// The candles burn in order. The first is isFire at the start, isFire2 by 15.6 s and
		// isLost by 30.6 s, when the second takes isFire. By 180.6 s all of them are lost.
		Animator[] candles = Get<TimeUIController>().candleUIAnims;
		Assert.True(On(candles[0], "isFire"));
		Do("wait 13");
		Assert.True(On(candles[0], "isFire2"));
		Assert.False(On(candles[0], "isLost"));
		Do("wait 15");
		Assert.True(On(candles[0], "isLost"));
		Assert.True(On(candles[1], "isFire"));
		Assert.False(On(candles[1], "isFire2"));
		Do("wait 150");
		Assert.All(candles, c => Assert.True(On(c, "isLost")));
	}

	[Fact]
	public void Pause_FreezesTime_CloseResumes_RestartReloads_TopLoadsTitle()
	{
		Begin("Stage1");
		// While paused, a second of waiting leaves timeLeft unchanged. After closing, a second
		// takes at least 0.9 off it.
		Do("wait 0.5", "press OnClickPauseBtn");
		TimeManager time = Get<TimeManager>();
		float timeLeft = time.timeLeft;
		Assert.True(Find("PauseMenu").activeSelf);
		Do("wait 1");
		Assert.Equal(timeLeft, time.timeLeft);
		Do("press OnClickCloseBtn", "wait 1");
		Assert.False(Find("PauseMenu").activeSelf);
		Assert.True(time.timeLeft < timeLeft - 0.9f);

		Do("press OnClickPauseBtn", "press OnClickRestartBtn", "wait 0.1");
		Assert.Equal("Stage1", Scene);
		// After Restart reloads Stage1, the TimeManager held from before compares equal to null
		// and timeScale is back at 1.
		Assert.True(time == null);
		Assert.Equal(1, Time.timeScale);
		// Top loads Title at once and also leaves timeScale at 1.
		Do("press OnClickPauseBtn", "press OnClickTopBtn");
		Assert.Equal("Title", Scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ClearWindow_NextLoadsTheNextStage_Stage3ReloadsItself_ContinueLoadsTheCredits()
	{
		Begin("Stage1");
		ClearStage1();
		// The result buttons appear 1.1 s after the clear, so the press waits for them.
		Do("wait 1.1", "press OnClickNextStageBtn");
		Assert.Equal("Stage2", Scene);

		Begin("Stage1");
		ClearStage1();
		Do("wait 1.1", "press OnClickContinueBtn");
		Assert.Equal("GameClear_Credits", Scene);

		// The three taps light two lanterns, which falls short of Stage3's goal of 3. The walk
		// down to y = -3.5 reaches the third.
		Begin("Stage3");
		Do("wait 0.1");
		TapAt(-5, 0.5f);
		Do("wait 2.5");
		TapAt(5, 0.5f);
		Do("wait 4.5");
		TapAt(0, 0.5f);
		Do("wait 2.5");
		Assert.Equal(2, Get<GameManager>().litCount);
		Assert.False(Find("ClearText").activeSelf);
		TapAt(0, -3.5f);
		Until(() => Find("ClearText").activeSelf);
		// Next on Stage3 reloads Stage3, and the new GameManager starts with litCount at 0.
		Do("wait 1.1", "press OnClickNextStageBtn", "wait 0.1");
		Assert.Equal("Stage3", Scene);
		Assert.Equal(0, Get<GameManager>().litCount);
	}

	[Fact]
	public void Credits_PlayTheEnding_WhiteOutFades_ThenLogoLoadsAfter35Seconds()
	{
		Begin("GameClear_Credits");
		Do("wait 0.1");
		// The white-out alpha is 1 at 0.9 s and 0 at 2.0 s. At 34.9 s the credits scene and its
		// music are still running, and by 35.1 s Logo has loaded with the music stopped.
		Assert.Equal("LL03_Ending", Bgm.clip.name);
		Image white = Find("WhiteOut").GetComponent<Image>();
		Do("wait 0.8");
		Assert.Equal(1, white.color.a);
		Do("wait 1.1");
		Assert.Equal(0, white.color.a);
		Do("wait 32.9");
		Assert.Equal("GameClear_Credits", Scene);
		Assert.True(Bgm.isPlaying);
		Do("wait 0.2");
		Assert.Equal("Logo", Scene);
		Assert.False(Bgm.isPlaying);
	}
}
