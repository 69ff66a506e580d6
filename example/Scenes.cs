// The scenes, as the Unity editor holds them: each builder creates a scene's objects with the
// game's components, wired as their fields and GetComponent calls need.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// A UI button: pressing it calls its handler on the target, as its OnClick list in the editor does.
public class Button : MonoBehaviour
{
	/// <summary>
	/// Program.Press invokes this by target.GetType().GetMethod(handler) with no arguments, so
	/// handler has to name a public parameterless method on the target's type.
	/// </summary>
	public MonoBehaviour target;
	public string handler;
}

public static class Scenes
{
	/// <summary>
	/// Stage1, Stage2 and Stage3 share one builder. Registering again only overwrites the same
	/// dictionary entries, so Program.Begin can call this on every fresh start.
	/// </summary>
	public static void Register()
	{
		Engine.Register("Logo", Logo);
		Engine.Register("Start", Start);
		Engine.Register("Title", Title);
		Engine.Register("Select", Select);
		Engine.Register("Stage1", Stage);
		Engine.Register("Stage2", Stage);
		Engine.Register("Stage3", Stage);
		Engine.Register("GameClear_Credits", Credits);
	}

	/// <summary>
	/// The parent is set first and the local position is zeroed after. SetParent keeps the world
	/// position, so a new object under a parent at (0, 0, -4) would get local (0, 0, 4) and stay at
	/// the world origin; zeroing puts it on its parent.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns the Text, so callers take .gameObject where a field wants the object.
	/// </summary>
	static Text Label(string name, string text, Transform parent, bool active = true)
	{
		Text label = Make(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Program.Press takes the first active object, in creation order, whose Button has the
	/// handler. Several buttons may share a handler, such as the close and restart buttons below,
	/// and the first active one wins.
	/// </summary>
	static void Button(string name, MonoBehaviour target, string handler, Transform parent = null)
	{
		Button button = Make(name, parent).AddComponent<Button>();
		button.target = target;
		button.handler = handler;
	}

	/// <summary>
	/// Each scene gets its own SceneSkip, with a separate Transition object supplying the Animator
	/// for its transitionAnime field.
	/// </summary>
	static SceneSkip Skip()
	{
		SceneSkip skip = Make("SceneSkip").AddComponent<SceneSkip>();
		skip.transitionAnime = Make("Transition").AddComponent<Animator>();
		return skip;
	}

	static void Logo()
	{
		GameObject logo = Make("Logo");
		logo.AddComponent<Image>();
		logo.AddComponent<FadeOut>();
	}

	/// <summary>
	/// The touch button targets the SceneSkip, not the StartScene script. The Renderer on the label
	/// is what Look reports as hidden whenever its enabled flag is off.
	/// </summary>
	static void Start()
	{
		Make("StartScene").AddComponent<StartScene>();
		SceneSkip skip = Skip();
		GameObject text = Label("TouchToStart", "TOUCH TO START", null).gameObject;
		text.AddComponent<Renderer>();
		text.AddComponent<TextFlash>();
		Button("TouchToStartButton", skip, "OnClickTouchToStart");
	}

	static void Title()
	{
		Make("TitleScene").AddComponent<TitleScene>();
		HowToPlay howToPlay = Make("HowToPlay").AddComponent<HowToPlay>();
		// The popup starts inactive, which leaves its text and close button inactive in the
		// hierarchy too, so press OnClickCloseBtn finds nothing until the popup is shown.
		howToPlay.popup = Make("HowToPlayPopup", null, false);
		Label("HowToPlayText", "Light every lantern before the candle burns down.", howToPlay.popup.transform);
		Button("CloseButton", howToPlay, "OnClickCloseBtn", howToPlay.popup.transform);
		Button("HowToPlayButton", howToPlay, "OnClickHTPBtn");
		SceneSkip skip = Skip();
		Button("SelectButton", skip, "toSelect");
		Button("StartButton", skip, "toStart");
	}

	static void Select()
	{
		SceneSkip skip = Skip();
		// The first stage's handler is toStage, without a number.
		Button("Stage1Button", skip, "toStage");
		Button("Stage2Button", skip, "toStage2");
		Button("Stage3Button", skip, "toStage3");
		Button("TitleButton", skip, "toTitle");
	}

	static void Credits()
	{
		Make("Credits").AddComponent<FadeSkipScene>();
		GameObject white = Make("WhiteOut");
		white.AddComponent<Image>();
		white.AddComponent<WhiteOut>();
	}

	// Stage1, Stage2 and Stage3: the map comes from Levels/00N, by the scene's name.
	static void Stage()
	{
		// All three stage scenes get a script of this one class.
		Make("Stage1Scene").AddComponent<Stage1Scene>();

		GameObject cameraObject = Make("Main Camera");
		// Camera.main looks this tag up among the active cameras.
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		FollowCamera follow = cameraObject.AddComponent<FollowCamera>();
		follow.camera = cameraObject.AddComponent<Camera>();

		GameObject fade = Make("FadeIn");
		// Color's alpha defaults to 1, so the fade starts fully black.
		fade.AddComponent<Image>().color = new Color(0, 0, 0);
		fade.AddComponent<FadeIn>();

		GameObject player = Make("Player");
		player.tag = "Player";
		// Layer 8, which LayerMask.LayerToName calls Player.
		player.layer = Engine.PlayerLayer;
		player.transform.position = new Vector3(0, 0, -4);
		// The Rigidbody2D lets solid boxes push the player back out during physics steps; its 0.8
		// box is smaller than a tile's default 1 by 1 box.
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		player.AddComponent<Animator>();
		Player candle = player.AddComponent<Player>();
		candle.fireAnimGo = Make("Flame", player.transform);
		candle.fireAnimGo.transform.localPosition = new Vector3(0, 0.4f, 0);
		// The scan is a 3 by 3 trigger centred on the player and tagged Player. It has no script,
		// so its overlaps send messages only to the other object's scripts. Because it always
		// overlaps the player's own solid box, the Player script gets OnTriggerEnter2D once with
		// the scan as argument, then OnTriggerStay2D on each physics step.
		candle.enemyScan = Make("EnemyScan", player.transform);
		candle.enemyScan.tag = "Player";
		BoxCollider2D scan = candle.enemyScan.AddComponent<BoxCollider2D>();
		scan.isTrigger = true;
		scan.size = new Vector2(3, 3);
		follow.player = player;

		DarkArea dark = Make("DarkArea").AddComponent<DarkArea>();
		dark.player = player;
		dark.transform.position = new Vector3(0, 0, -3);
		dark.transform.localScale = new Vector3(3.5f, 3.5f, -1.96f);

		GameObject manager = Make("GameManager");
		GameManager game = manager.AddComponent<GameManager>();
		TimeManager time = manager.AddComponent<TimeManager>();
		UIController ui = manager.AddComponent<UIController>();
		// Look prints this source as playing lantern while it plays.
		manager.AddComponent<AudioSource>().clip = new AudioClip { name = "lantern" };

		LevelManager level = Make("LevelManager").AddComponent<LevelManager>();
		level.timeManager = time;
		// Every public GameObject field of LevelManager except stageCellHolder gets a prefab built
		// from the field's name. A new field of that type on LevelManager therefore gets a tile
		// prefab here too.
		foreach (FieldInfo field in typeof(LevelManager).GetFields())
			if (field.FieldType == typeof(GameObject) && field.Name != "stageCellHolder") field.SetValue(level, Tile(field.Name));

		Transform canvas = Make("Canvas").transform;
		GameObject uiParts = Make("UIParts", canvas);
		// The Time label starts at 03:00.
		time.timeText = Label("Time", "03:00", uiParts.transform);
		TimeUIController timeUI = Make("CandleUI", uiParts.transform).AddComponent<TimeUIController>();
		timeUI.timeManager = time;
		// There are six candle animators and three lantern animators. The lantern ones and the
		// three stage labels start inactive.
		timeUI.candleUIAnims = new Animator[6];
		for (int i = 0; i < 6; i++) timeUI.candleUIAnims[i] = Make("Candle" + (i + 1), timeUI.transform).AddComponent<Animator>();
		CandleUIController lanternUI = Make("LanternUI", uiParts.transform).AddComponent<CandleUIController>();
		lanternUI.gameManager = game;
		lanternUI.lanternUI = new Animator[3];
		for (int i = 0; i < 3; i++) lanternUI.lanternUI[i] = Make("UILantern" + (i + 1), lanternUI.transform, false).AddComponent<Animator>();
		lanternUI.UILantern1 = lanternUI.lanternUI[0].gameObject;
		lanternUI.UILantern2 = lanternUI.lanternUI[1].gameObject;
		lanternUI.UILantern3 = lanternUI.lanternUI[2].gameObject;
		lanternUI.stage1txt = Label("Stage1Text", "STAGE 1", uiParts.transform, false).gameObject;
		lanternUI.stage2txt = Label("Stage2Text", "STAGE 2", uiParts.transform, false).gameObject;
		lanternUI.stage3txt = Label("Stage3Text", "STAGE 3", uiParts.transform, false).gameObject;
		Button("PauseButton", ui, "OnClickPauseBtn", uiParts.transform);

		// The pause menu starts inactive, so its buttons can't be pressed until it is activated.
		// Its restart and top handlers repeat those of the result windows, and the first active
		// button wins.
		ui.pauseMenu = Make("PauseMenu", canvas, false);
		Button("CloseButton", ui, "OnClickCloseBtn", ui.pauseMenu.transform);
		Button("RestartButton", ui, "OnClickRestartBtn", ui.pauseMenu.transform);
		Button("TopButton", ui, "OnClickTopBtn", ui.pauseMenu.transform);

		// Both result windows start inactive and transparent. Their buttons sit in a separate
		// ResultUIParts child that is also inactive.
		GameObject clear = Window("ClearText", canvas);
		GameClearWindow clearWindow = clear.AddComponent<GameClearWindow>();
		clearWindow.fadeTime = 1;
		clearWindow.resultUIParts = Result(clear, ui, "OnClickNextStageBtn", "OnClickRestartBtn", "OnClickTopBtn", "OnClickContinueBtn");
		GameObject over = Window("GameOverText", canvas);
		GameOverWindow overWindow = over.AddComponent<GameOverWindow>();
		overWindow.fadeTime = 1;
		overWindow.resultUIParts = Result(over, ui, "OnClickRestartBtn", "OnClickTopBtn");

		// Awake already ran during each AddComponent, before any of these fields were set. Start
		// comes only at the next frame's StartAll, after the builder has finished, so it sees all
		// of them.
		game.clearText = clear;
		game.gameOverText = over;
		game.uiParts = uiParts;
		game.player = player;
		game.darkArea = dark.gameObject;
		game.levelManager = level;
		game.timeManager = time;
		game.candleUIController = lanternUI;
		time.darkArea = dark;
		time.player = candle;
	}

	// A prefab for each tile field of LevelManager: floors and carpets bare, the book, vase, clock
	// and lantern with their scripts and triggers, the rest solid blocks.
	static GameObject Tile(string field)
	{
		// The prefab is named after the field with Prefab removed, so rantanPrefab gives rantan.
		// It lies outside the scene: its components get no Awake and take no part in physics until
		// Instantiate clones it into the scene.
		GameObject prefab = Engine.Prefab(field.Replace("Prefab", ""));
		// Floors and carpets get no collider at all.
		if (field.StartsWith("floor") || field.StartsWith("carpet")) return prefab;
		BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
		if (field == "rantanPrefab")
		{
			box.isTrigger = true;
			prefab.AddComponent<Animator>();
			prefab.AddComponent<SpriteRenderer>();
			prefab.AddComponent<LanternController>();
		}
		else if (field == "bookPrefab" || field == "vasePrefab" || field == "clockPrefab")
		{
			box.isTrigger = true;
			box.size = new Vector2(0.8f, 0.8f);
			prefab.tag = "Enemy";
			prefab.AddComponent<Animator>();
			// Book and vase both become EnemyType.BOOK; only the clock differs.
			prefab.AddComponent<Enemy>().eType = field == "clockPrefab" ? EnemyType.CLOCK : EnemyType.BOOK;
		}
		else prefab.tag = "Block";
		return prefab;
	}

	// A hidden result window that fades in, with its buttons hidden till the fade ends.
	static GameObject Window(string name, Transform canvas)
	{
		GameObject window = Make(name, canvas, false);
		// With alpha 0, Look prints the window as alpha 0.00 until something raises it.
		window.AddComponent<CanvasRenderer>().SetAlpha(0);
		return window;
	}

	static GameObject Result(GameObject window, UIController ui, params string[] handlers)
	{
		GameObject parts = Make("ResultUIParts", window.transform, false);
		// Each button is named after its handler with the first seven characters, OnClick, cut
		// off, so OnClickNextStageBtn gives NextStageBtn.
		foreach (string handler in handlers) Button(handler.Substring(7), ui, handler, parts.transform);
		return parts;
	}
}
