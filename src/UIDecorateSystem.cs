/*
 * Holds a lazily created shared instance with a registry of furniture category widgets and the
 * isAnimating flag that the decorate screen raises while its tweens run.
 */
namespace Cultivate {
    using System.Collections.Generic;
    using UnityEngine;

	public class UIDecorateSystem
	{
		private static UIDecorateSystem _instance;
		
		public static UIDecorateSystem Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UIDecorateSystem();
				}
				return _instance;
			}
		}

		public Dictionary<int, UIFurnitureCategory> UIFurnitureCategories = new Dictionary<int, UIFurnitureCategory>();

		public void Add(UIFurnitureCategory uiFurnitureCategory)
		{
			// The first widget registered for an ID is kept, and later duplicates are ignored.
			if (!UIFurnitureCategories.ContainsKey(uiFurnitureCategory.CategoryID))
			{
				UIFurnitureCategories.Add (uiFurnitureCategory.CategoryID, uiFurnitureCategory);
			}
		}

		public bool isAnimating = false;
		
		public const string coin = "jinbi";
		public const string star = "diamond";
	}
}
