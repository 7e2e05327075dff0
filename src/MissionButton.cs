/*
 * Registers itself as the static instance on Awake and raises the tipPath notification while any
 * category of the current room is unpurchased.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class MissionButton : MonoBehaviour
	{
		public static MissionButton instance;

		[SerializeField]
		private string tipPath;

		private void Awake()
		{
			instance = this;
		}

		public void CheckShowTip()
		{
			NotificationsObserver.instance.SetNotification(tipPath, Array.Exists(DataBase.Instance.CurrentRoom.categories, category => !DataBase.Instance.HasFurnitureCategoryPurchased(category.id)));
		}
	}
}
