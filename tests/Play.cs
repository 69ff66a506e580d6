using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start as a player does: each test begins a fresh engine on a scene and types commands.
static class Play
{
	public static StringWriter Output;

	public static void Begin(string scene)
	{
		Output = new StringWriter();
		Console.SetOut(Output);
		Program.Begin(scene);
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines) Assert.Equal("", Program.Do(line));
	}

	public static string Scene { get { return Application.loadedLevelName; } }

	public static GameObject Find(string name) { return Engine.Objects.First(o => o.name == name); }

	public static T Get<T>() { return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null); }

	public static AudioSource Bgm { get { return Find("AudioPlayer").GetComponent<AudioSource>(); } }

	public static bool On(Component c, string flag) { return c.GetComponent<Animator>().bools.TryGetValue(flag, out bool on) && on; }

	public static Enemy Enemy(EnemyType type) { return Engine.Objects.Select(o => o.GetComponent<Enemy>()).First(e => e != null && e.eType == type); }

	public static Vector3[] EnemyPositions() { return Engine.Objects.Where(o => o.GetComponent<Enemy>() != null).Select(o => o.transform.position).ToArray(); }

	// A tap on the screen pixel that shows world point (x, y).
	public static void TapAt(float x, float y)
	{
		Vector3 camera = Camera.main.transform.position;
		float pixelsPerUnit = Engine.ScreenHeight / (2 * Camera.main.orthographicSize);
		Do(FormattableString.Invariant($"tap {Engine.ScreenWidth / 2 + (x - camera.x) * pixelsPerUnit} {Engine.ScreenHeight / 2 + (y - camera.y) * pixelsPerUnit}"));
	}

	public static void Until(Func<bool> done, float seconds = 10)
	{
		for (float waited = 0; !done(); waited += 0.1f)
		{
			Assert.True(waited < seconds, "it did not happen in time");
			Do("wait 0.1");
		}
	}

	// What game over and clear share: the music, candle and UI are gone, the window plays its sound
	// and shows its buttons after its fade, and time and enemies stay stopped.
	public static void AssertTheGameEnded(GameObject resultUIParts, string sound)
	{
		float timeLeft = Get<TimeManager>().timeLeft;
		Vector3[] enemies = EnemyPositions();
		Assert.False(Bgm.isPlaying);
		Assert.False(Find("Player").activeSelf);
		Assert.False(Find("UIParts").activeSelf);
		Assert.False(resultUIParts.activeSelf);
		Do("wait 1.1");
		Assert.Contains("[sound] " + sound, Output.ToString());
		Assert.True(resultUIParts.activeSelf);
		Assert.Equal(timeLeft, Get<TimeManager>().timeLeft);
		Assert.Equal(enemies, EnemyPositions());
	}

	// Stage1's two lanterns, by the path that passes no enemy.
	public static void ClearStage1()
	{
		Do("wait 0.1");
		TapAt(-4, 2.5f);
		Do("wait 2.5");
		TapAt(4, -2.5f);
		Until(() => Find("ClearText").activeSelf);
	}
}
