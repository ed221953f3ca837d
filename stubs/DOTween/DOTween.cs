// Stand-in for the DOTween tweening library (DG.Tweening): tweens that the engine stand-in advances each frame and
// that call their callbacks. Only the calls the scripts make; linear and out-quad eases, others fall back to linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, OutQuad }

	public enum RotateMode { Fast, FastBeyond360 }

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool speedBased, started;
		internal object id;
		internal TweenCallback onUpdate, onComplete;
		internal Func<float> begin;
		internal Action<float> apply;

		internal float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.OutQuad: return t * (2f - t);
				default: return t;
			}
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static bool IsTweening(object id)
		{
			return tweens.Exists(t => Equals(t.id, id));
		}

		/// <summary>Stops the tweens with this id; with complete they jump to their end first.</summary>
		public static int Kill(object id, bool complete = false)
		{
			List<Tween> killed = tweens.FindAll(t => Equals(t.id, id));
			foreach (var t in killed)
			{
				tweens.Remove(t);
				if (complete)
					Finish(t);
			}
			return killed.Count;
		}

		/// <summary>begin reads the start value and returns the distance to go; apply sets the value at a 0-1 point.</summary>
		internal static Tweener To(UnityEngine.Object target, float duration, Func<float> begin, Action<float> apply)
		{
			var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
			tweens.Add(t);
			return t;
		}

		internal static void Step(float dt)
		{
			foreach (var t in tweens.ToArray())
			{
				if (!tweens.Contains(t))
					continue;
				if (t.target == null)
				{
					tweens.Remove(t);
					continue;
				}
				if (!t.started)
				{
					t.started = true;
					float distance = t.begin();
					if (t.speedBased)
						t.duration = t.duration > 0f ? distance / t.duration : 0f;
				}
				t.elapsed += dt;
				if (t.elapsed < t.duration)
				{
					t.apply(t.Evaluate(t.elapsed / t.duration));
					t.onUpdate?.Invoke();
					continue;
				}
				tweens.Remove(t);
				Finish(t);
			}
		}

		static void Finish(Tween t)
		{
			if (!t.started)
				t.begin();
			t.apply(1f);
			t.onUpdate?.Invoke();
			t.onComplete?.Invoke();
		}

		internal static void Clear() { tweens.Clear(); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		/// <summary>The duration given becomes a speed in units per second.</summary>
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored here; DOTween rounds the moved values to whole numbers when it is
		/// true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			return DOTween.To(target, duration, () => { start = target.position; return Vector3.Distance(start, endValue); }, p => target.position = Vector3.LerpUnclamped(start, endValue, p));
		}

		public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 start = Vector2.zero;
			return DOTween.To(target, duration, () => { start = target.position; return Vector2.Distance(start, endValue); }, p => target.position = Vector3.LerpUnclamped(start, endValue, p));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			// begin returns 0, so with SetSpeedBased this scale finishes on its first step;
			// DOTween derives the duration from the change in scale.
			return DOTween.To(target, duration, () => { start = target.localScale; return 0f; }, p => target.localScale = Vector3.LerpUnclamped(start, Vector3.one * endValue, p));
		}

		/// <summary>
		/// mode is ignored and the euler angles are lerped directly, so Fast does not take the
		/// shortest way round as DOTween does.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 start = Vector3.zero;
			return DOTween.To(target, duration, () => { start = target.localEulerAngles; return 0f; }, p => target.localEulerAngles = Vector3.LerpUnclamped(start, endValue, p));
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			float start = 0f;
			return DOTween.To(target, duration, () => { start = target.color.a; return 0f; }, p =>
			{
				Color c = target.color;
				c.a = start + (endValue - start) * p;
				target.color = c;
			});
		}
	}
}
