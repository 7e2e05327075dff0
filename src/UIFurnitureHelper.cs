/*
 * Furniture picker for one category: Open rebuilds the list with one button per furniture,
 * labelled by currency, and shows itself. A free choice is placed and raises
 * OnFurnitureHelperCancel with (category, true, false); Cancel raises (category, false, true), and
 * other currencies go to PurchaseHandler.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class UIFurnitureHelper : MonoBehaviour
	{
		public static event Action<int, bool, bool> OnFurnitureHelperCancel;

		[SerializeField]
		private Transform buildList;

		private int categoryId;

		public void Open(int categoryId)
		{
			this.categoryId = categoryId;
			foreach (Transform item in buildList)
			{
				Destroy(item.gameObject);
			}
			foreach (DataBase.Furniture furniture in DataBase.Instance.GetCategory(categoryId).furnitures)
			{
				GameObject item = new GameObject("UIFurniture(Clone)");
				item.transform.SetParent(buildList);
				item.AddComponent<UILabel>().text = furniture.currency.ToString();
				// foreach gives each iteration its own furniture variable, so each button's
				// delegate chooses its own item.
				EventDelegate.Add(item.AddComponent<UIButton>().onClick, delegate { Choose(furniture); });
			}
			gameObject.SetActive(true);
		}

		private void Choose(DataBase.Furniture furniture)
		{
			if (furniture.currency == DataType.Free)
			{
				DataBase.Instance.PlacedFurniture(categoryId, furniture.id);
				OnFurnitureHelperCancel?.Invoke(categoryId, true, false);
			}
			else
			{
				PurchaseHandler.Instance.PurchaseFurniture(categoryId, furniture.id);
			}
		}

		public void Cancel() => OnFurnitureHelperCancel?.Invoke(categoryId, false, true);
	}
}
