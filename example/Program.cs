// The start: it does the Unity player's part. It registers the scenes, loads Logo (or the scene
// named as the first argument) and plays from commands on standard input, one a line:
// tap X Y, hold X Y SECONDS, wait SECONDS, press HANDLER, look.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Begin(args.Length > 0 ? args[0] : "Logo");
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Do(line));
	}

	// A fresh engine, the scenes registered and the first one loaded.
	public static void Begin(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	// Runs one command and returns what it shows.
	public static string Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.FirstOrDefault())
			{
				case null: return "";
				case "tap": Hold(new Vector3(Number(w[1]), Number(w[2])), 0); return "";
				case "hold": Hold(new Vector3(Number(w[1]), Number(w[2])), Number(w[3])); return "";
				case "wait": Run(Number(w[1])); return "";
				case "press": return Press(w[1]);
				case "look": return Look();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
		return "usage: tap X Y | hold X Y SECONDS | wait SECONDS | press HANDLER | look\n";
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
	}

	// Presses at a screen pixel (origin bottom-left) for one frame and the given time, then releases.
	static void Hold(Vector3 at, float seconds)
	{
		Input.SetMouse(true, at);
		Engine.Frame();
		Run(seconds);
		Input.SetMouse(false, at);
		Engine.Frame();
	}

	static string Press(string handler)
	{
		Button button = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
			.FirstOrDefault(b => b != null && b.handler == handler);
		if (button == null) return "no button for " + handler + " here\n";
		button.target.GetType().GetMethod(handler).Invoke(button.target, null);
		Engine.Frame();
		return "";
	}

	// The screen as text: the scene, then each active object with its position and what it shows.
	// The map's bare tiles are only counted.
	static string Look()
	{
		var s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		int tiles = 0;
		foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			if (o.transform.parent != null && o.transform.parent.gameObject.name == "level" && o.GetComponent<MonoBehaviour>() == null)
			{
				tiles++;
				continue;
			}
			s.Append(o.name).Append(' ').Append(Text(o.transform.position));
			if (o.transform.localScale != Vector3.one) s.Append(" scale ").Append(Text(o.transform.localScale));
			if (o.GetComponent<Text>() is Text text) s.Append(" \"").Append(text.text).Append('"');
			if (o.GetComponent<Image>() is Image image) s.Append(" alpha ").Append(Text(image.color.a));
			if (o.GetComponent<CanvasRenderer>() is CanvasRenderer canvas) s.Append(" alpha ").Append(Text(canvas.alpha));
			if (o.GetComponent<Renderer>() is Renderer r && !r.enabled) s.Append(" hidden");
			if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.sortingOrder != 0) s.Append(" order ").Append(sprite.sortingOrder);
			if (o.GetComponent<Animator>() is Animator animator)
				foreach (var b in animator.bools.Where(b => b.Value)) s.Append(' ').Append(b.Key);
			if (o.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) s.Append(" playing ").Append(audio.clip.name);
			s.Append('\n');
		}
		if (tiles > 0) s.Append(tiles).Append(" tiles\n");
		return s.ToString();
	}

	static string Text(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
	static string Text(Vector3 v) { return "(" + Text(v.x) + ", " + Text(v.y) + ", " + Text(v.z) + ")"; }
}
