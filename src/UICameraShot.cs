/*
 * Clicking plays the tweener forward; PlayReversed plays it backward.
 */
using UnityEngine;

namespace Cultivate
{
	public class UICameraShot : MonoBehaviour
	{
		[SerializeField]
		private UITweener tweener;

		private void OnClick() => tweener.PlayForward();
		public void PlayReversed() => tweener.PlayReverse();
	}
}
