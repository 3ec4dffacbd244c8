// Stand-in for DG.Tweening (DOTween): tweens of a Graphic's alpha, a Transform's y, a Slider's value
// and a RectTransform's anchored position, and sequences. A tween moves its target with scaled time
// each frame, lands on the end value and then calls OnComplete; a tween of 0 s lands at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Only these six eases exist here; DOTween's Ease has many more, so code using any other curve
	/// will not compile against this stub.
	/// </summary>
	public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InCubic }

	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool complete;

		internal abstract bool Alive { get; }
		internal abstract void Begin();
		internal abstract void Apply(float t);

		/// <summary>Moves the tween by dt; returns true once it has landed.</summary>
		internal bool Tick(float dt)
		{
			if (complete) return true;
			if (elapsed <= delay && elapsed + dt > delay || elapsed == 0f && delay == 0f) Begin();
			elapsed += dt;
			if (elapsed < delay) return false;
			float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
			Apply(Evaluate(t));
			if (t < 1f) return false;
			complete = true;
			return true;
		}

		float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
				case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
				case Ease.InCubic: return t * t * t;
				default: return t;
			}
		}
	}

	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly Func<float> getter;
		readonly Action<float> setter;
		readonly float end;
		float start;
		bool begun;

		internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration)
		{
			this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration;
			if (duration <= 0f) setter(end);
		}

		internal override bool Alive { get { return target != null; } }
		internal override void Begin() { if (!begun) { begun = true; start = getter(); } }
		internal override void Apply(float t) { Begin(); setter(start + (end - start) * t); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		float lastStart;

		internal Sequence() { ease = Ease.Linear; }
		internal override bool Alive { get { return items.All(i => i.tween.Alive); } }
		internal override void Begin() { }

		internal override void Apply(float t)
		{
			float now = t * duration;
			foreach (var item in items)
				if (now >= item.at && !item.tween.complete)
					item.tween.Tick(now - item.at - item.tween.elapsed);
		}

		Sequence Place(float at, Tween tween)
		{
			DOTween.active.Remove(tween);
			items.Add((at, tween));
			duration = Math.Max(duration, at + tween.delay + tween.duration);
			return this;
		}

		public Sequence Append(Tween tween) { lastStart = duration; return Place(duration, tween); }
		public Sequence Join(Tween tween) { return Place(lastStart, tween); }
		public Sequence Insert(float atPosition, Tween tween) { return Place(atPosition, tween); }

		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + interval, items[i].tween);
			duration += interval;
			lastStart += interval;
			return this;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();

		public static Sequence Sequence() { return Add(new Sequence()); }

		internal static T Add<T>(T tween) where T : Tween { active.Add(tween); return tween; }

		public static void KillAll() { active.Clear(); }

		/// <summary>Moves every running tween by dt (scaled time); the host calls it each frame.</summary>
		public static void Update(float dt)
		{
			foreach (Tween tween in active.ToList())
			{
				if (!active.Contains(tween)) continue;
				if (!tween.Alive) { active.Remove(tween); continue; }
				if (tween.Tick(dt))
				{
					active.Remove(tween);
					if (tween.onComplete != null) tween.onComplete();
				}
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration));
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration));
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.value, v => target.value = v, endValue, duration));
		}

		/// <summary>
		/// The snapping argument is ignored here, whereas DOTween rounds the values to integers
		/// when it is true, and the result is a Sequence of two separate tweens for x and y, not
		/// the single Tweener that DOTween returns.
		/// </summary>
		public static Sequence DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Sequence both = DOTween.Sequence();
			both.Join(new Tweener(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue.x, duration));
			both.Join(new Tweener(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue.y, duration));
			return both;
		}
	}
}
