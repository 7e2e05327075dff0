/*
 * Plays a subset of its tweeners forward or backward and runs onFinished once all of them end.
 * Tweener i plays when tweenGroups[i] equals tweenGroup, or in LessOrEqual mode is at most it:
 * groups {0, 1, 2} with tweenGroup 1 play two tweeners, or one in Equal mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
	public class UITweenAnimator : MonoBehaviour
	{
		public enum IgnoreTweenGroupType
		{
			LessOrEqual,
			Equal,
		}

		[SerializeField]
		private UITweener[] tweeners;
		[SerializeField]
		private int[] tweenGroups;

		public int tweenGroup;
		public IgnoreTweenGroupType ingoreTweenGroupType;
		public bool resetOnPlay;
		public List<EventDelegate> onFinished = new List<EventDelegate>();

		public void Play(bool forward)
		{
			List<UITweener> played = new List<UITweener>();
			for (int i = 0; i < tweeners.Length; i++)
			{
				if (ingoreTweenGroupType == IgnoreTweenGroupType.Equal ? tweenGroups[i] == tweenGroup : tweenGroups[i] <= tweenGroup)
				{
					played.Add(tweeners[i]);
				}
			}
			int playing = played.Count;
			if (playing == 0)
			{
				Finish();
			}
			foreach (UITweener tweener in played)
			{
				if (resetOnPlay)
				{
					tweener.ResetToBeginning();
				}
				// Drops callbacks left by earlier Play calls so only this call's countdown is
				// attached.
				tweener.onFinished.Clear();
				EventDelegate.Add(tweener.onFinished, delegate
				{
					if (--playing == 0)
					{
						Finish();
					}
				});
				if (forward)
				{
					tweener.PlayForward();
				}
				else
				{
					tweener.PlayReverse();
				}
			}
		}

		private void Finish()
		{
			// Copied and cleared first, so callbacks added while running wait for a later Play and
			// each runs once.
			List<EventDelegate> finished = new List<EventDelegate>(onFinished);
			Clear();
			EventDelegate.Execute(finished);
		}

		public void Clear() => onFinished.Clear();
	}
}
