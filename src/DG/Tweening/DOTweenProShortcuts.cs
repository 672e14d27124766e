using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using UnityEngine;


namespace DG.Tweening
{
	/// <summary>
	/// Additional DOTween shortcuts
	/// </summary>
	public static class DOTweenProShortcuts
	{
		#region Static Constructor

		/// <summary>
		/// Builds the spiral plugin once when this class is first used, so SpiralPlugin.Get() has
		/// an instance ready before any spiral tween starts.
		/// </summary>
		static DOTweenProShortcuts()
		{
			new Plugins.SpiralPlugin();
		}

		#endregion

		#region Transform

		/// <summary>Tweens a Transform's localPosition to the given value,
		/// while also applying a spiral-shaped movement.
		/// Also stores the Transform as the tween's target so it can be used for filtered operations</summary>
		/// <param name="target"></param>
		/// <param name="axis">The direction around which to spiral</param>
		/// <param name="mode">Spiral behaviour mode</param>
		/// <param name="speed">The speed with which to spiral around the path</param>
		/// <param name="frequency">Indicates how tight the spiral must be (higher value = tighter spiral)</param>
		/// <param name="depth">The spiral's depth.
		/// This is subtracted from the spiral radius between a full rotation and the next until it hits zero, then the tween completes</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
		public static Tweener DOSpiral(
			this Transform target, float duration, Vector3? axis = null,
			SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0,
			bool snapping = false
		)
		{
			// A speed at or near zero would leave the spiral without angular motion, so it falls
			// back to the default of one.
			if (Mathf.Approximately(speed, 0)) speed = 1;
			// A null or zero axis has no direction to spiral around, so it falls back to
			// Vector3.forward.
			if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
			// The end value passed here is the spiral axis rather than a destination, and the
			// tween moves localPosition, so the spiral is relative to the parent.
			TweenerCore<Vector3, Vector3, SpiralOptions> t = DOTween.To(
				Plugins.SpiralPlugin.Get(), () => target.localPosition, x => target.localPosition = x, (Vector3)axis, duration)
				.SetTarget(target);
			// These options are read by the spiral plugin, so they must be set on the returned
			// tween before it starts updating.
			t.plugOptions.mode = mode;
			t.plugOptions.speed = speed;
			t.plugOptions.frequency = frequency;
			t.plugOptions.depth = depth;
			t.plugOptions.snapping = snapping;
			return t;
		}

		#endregion

		#region Rigidbody

		/// <summary>Tweens a Rigidbody's position to the given value,
		/// while also applying a spiral-shaped movement.
		/// Also stores the Rigidbody as the tween's target so it can be used for filtered operations</summary>
		/// <param name="target"></param>
		/// <param name="axis">The direction around which to spiral</param>
		/// <param name="mode">Spiral behaviour mode</param>
		/// <param name="speed">The speed with which to spiral around the path</param>
		/// <param name="frequency">Indicates how tight the spiral must be (higher value = tighter spiral)</param>
		/// <param name="depth">The spiral's depth.
		/// This is subtracted from the spiral radius between a full rotation and the next until it hits zero, then the tween completes</param>
		/// <param name="snapping">If TRUE the tween will smoothly snap all values to integers</param>
		public static Tweener DOSpiral(
			this Rigidbody target, float duration, Vector3? axis = null,
			SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0,
			bool snapping = false
		)
		{
			// Same fallback as the Transform overload: a near-zero speed becomes one.
			if (Mathf.Approximately(speed, 0)) speed = 1;
			if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
			// Writes go through MovePosition so the body is moved by the physics step rather than
			// teleported; position is world space.
			TweenerCore<Vector3, Vector3, SpiralOptions> t = DOTween.To(
				Plugins.SpiralPlugin.Get(), () => target.position, target.MovePosition, (Vector3)axis, duration
			).SetTarget(target);
			t.plugOptions.mode = mode;
			t.plugOptions.speed = speed;
			t.plugOptions.frequency = frequency;
			t.plugOptions.depth = depth;
			t.plugOptions.snapping = snapping;
			return t;
		}

		#endregion
	}
}
