/*
 * Lazy singleton that announces purchases with the item's currency. A category purchase is first
 * recorded in DataBase, then reported; a furniture purchase only raises its event.
 */
using System;

namespace Cultivate
{
	public class PurchaseHandler
	{
		private static PurchaseHandler _instance;
		public static PurchaseHandler Instance => _instance ??= new PurchaseHandler();

		public event Action<DataType, int> OnFurnitureCategoryPurchaseSuccess;
		public event Action<DataType, int, int> OnFurniturePurchaseSuccess;

		public void PurchaseFurnitureCategory(int categoryId)
		{
			DataBase.Instance.SetFurnitureCategoryPurchased(categoryId);
			OnFurnitureCategoryPurchaseSuccess?.Invoke(DataBase.Instance.GetCategory(categoryId).currency, categoryId);
		}

		public void PurchaseFurniture(int categoryId, int furnitureId)
		{
			// Currency of the first furniture in the category whose id matches.
			DataType currency = Array.Find(DataBase.Instance.GetCategory(categoryId).furnitures, furniture => furniture.id == furnitureId).currency;
			OnFurniturePurchaseSuccess?.Invoke(currency, categoryId, furnitureId);
		}
	}
}
