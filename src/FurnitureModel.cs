/*
 * When OnClick is invoked, raises the static OnFurnitureModelClick event with its serialized
 * categoryId.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class FurnitureModel : MonoBehaviour
	{
		public static event Action<int> OnFurnitureModelClick;

		[SerializeField]
		private int categoryId;

		private void OnClick() => OnFurnitureModelClick?.Invoke(categoryId);
	}
}
