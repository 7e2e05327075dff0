/*
 * Lazy singleton guide pointing at one registered target at a time, keyed by type, id and step.
 * Point succeeds only when activated, nothing is pointed at, the entry is unfinished and a target
 * exists; DeActivate also clears the pointer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
	public class UIGuildNotify
	{
		public enum Type
		{
			Start,
			Once,
			Recycle,
		}

		private static UIGuildNotify _instance;
		public static UIGuildNotify Instance => _instance ??= new UIGuildNotify();

		public Transform pointing;

		private bool activated = true;
		private readonly Dictionary<(Type, int, int), Transform> targets = new Dictionary<(Type, int, int), Transform>();
		private readonly HashSet<int> finishedOnce = new HashSet<int>();

		public void SetTarget(Type type, int id, int step, Transform target) => targets[(type, id, step)] = target;

		/// <summary>
		/// Start is finished once the tutorial is completed, Once after its id has pointed once,
		/// Recycle never.
		/// </summary>
		public bool IsFinished(Type type, int id) => type == Type.Start ? GameDataInfo.Instance.tutorialCompleted : type == Type.Once && finishedOnce.Contains(id);

		public void Check_Start(int step) => Point(Type.Start, 0, step);
		/// <summary>
		/// Add runs only when Point succeeds, so each Once id points at most once.
		/// </summary>
		public bool Check_Once(int id, int step) => Point(Type.Once, id, step) && finishedOnce.Add(id);
		public void Check_Recycle(int id, int step) => Point(Type.Recycle, id, step);

		private bool Point(Type type, int id, int step)
		{
			if (!activated || pointing != null || IsFinished(type, id) || !targets.TryGetValue((type, id, step), out Transform target))
			{
				return false;
			}
			pointing = target;
			return true;
		}

		public void Cancel() => pointing = null;
		public void Activate() => activated = true;

		public void DeActivate()
		{
			activated = false;
			Cancel();
		}
	}
}
