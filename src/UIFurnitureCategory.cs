/*
 * Category entry that raises a static event with itself when OnClick is invoked.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class UIFurnitureCategory : MonoBehaviour
	{
		public static event Action<UIFurnitureCategory> OnUIFurnitureCategoryClick;

		public int CategoryID;

		private void OnClick() => OnUIFurnitureCategoryClick?.Invoke(this);
	}
}
