/*
 * Lazy singleton of effect calls that ignore their positions and source object and invoke onFinish
 * with arg at once, so each caller's continuation runs before the call returns.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class DecorateEffect
	{
		private static DecorateEffect _instance;
		public static DecorateEffect Instance => _instance ??= new DecorateEffect();

		public void SetCoinEffect<T>(Vector3 from, Vector3 to, Action<T> onFinish, T arg) => onFinish(arg);
		public void SetKeyEffect<T>(Vector3 from, Vector3 to, Action<T> onFinish, T arg) => onFinish(arg);
		public void SetMultipleEffect<T>(GameObject from, Vector3 to, Action<T> onFinish, T arg) => onFinish(arg);
		public void SetMultipleEffect<T>(Vector3 from, Vector3 to, Action<T> onFinish, T arg) => onFinish(arg);
		public void Wait<T>(Action<T> onFinish, T arg) => onFinish(arg);
	}
}
