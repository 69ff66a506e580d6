// Stand-in for DOTween (DG.Tweening): the calls the scripts make. Every tween moves linearly over
// scaled time, run by a hidden component that goes with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);
	public delegate void TweenCallback();
	public enum Ease { Linear }

	public class Tween
	{
		internal Action<float> apply;
		internal float duration, elapsed;
		internal Ease ease;
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float? from = null;
			return TweenRunner.Add(t => { from ??= getter(); setter(from.Value + (endValue - from.Value) * t); }, duration);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3? from = null;
			return TweenRunner.Add(t => { from ??= target.localScale; target.localScale = from.Value + (endValue - from.Value) * t; }, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>
		/// The ease is stored but never read, so every tween runs linearly. Real DOTween applies
		/// the ease and defaults to OutQuad.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	class TweenRunner : MonoBehaviour
	{
		static TweenRunner current;
		readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener Add(Action<float> apply, float duration)
		{
			if (current == null) current = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			var tween = new Tweener { apply = apply, duration = duration };
			current.tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				t.elapsed += Time.deltaTime;
				float k = t.duration <= 0 ? 1 : Math.Min(t.elapsed / t.duration, 1);
				t.apply(k);
				if (k < 1) continue;
				tweens.Remove(t);
				t.onComplete?.Invoke();
			}
		}
	}
}
