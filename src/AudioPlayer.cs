using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. Both sources sit on one object kept across scene loads.
/// </summary>
public static class AudioPlayer {

	static AudioSource bgmSource;
	static AudioSource seSource;

	static void Setup () {
		if (bgmSource != null) return;
		GameObject go = new GameObject ("AudioPlayer");
		Object.DontDestroyOnLoad (go);
		bgmSource = go.AddComponent<AudioSource> ();
		bgmSource.loop = true;
		seSource = go.AddComponent<AudioSource> ();
	}

	// The new track replaces whatever plays.
	public static void PlayBgm (string path) {
		Setup ();
		bgmSource.Stop ();
		bgmSource.clip = Resources.Load<AudioClip> (path);
		bgmSource.Play ();
	}

	public static void StopBgm () {
		Setup ();
		bgmSource.Stop ();
	}

	public static void PlaySe (string path) {
		Setup ();
		seSource.PlayOneShot (Resources.Load<AudioClip> (path));
	}
}
