/*
 * Lower decorate panel switching among the category list, the unlock panel and the furniture
 * picker, and leading through the door to the next room. Init rebuilds one UIFurnitureCategory per
 * category of the current room and hands each to UIDecorateSystem; Clean empties both and hides
 * the panels. The Show methods hide panels now and return a callback that shows the next one when
 * run, so a caller can open it after another step.
 */
using UnityEngine;

namespace Cultivate
{
	public class UILowerDecorate : MonoBehaviour
	{
		[SerializeField]
		private Transform categoryList;
		[SerializeField]
		private GameObject unlockPanel;
		[SerializeField]
		private UIFurnitureHelper furnitureHelper;
		[SerializeField]
		private GameObject door;

		/// <summary>
		/// Set by ShowFurnitureCategoryUnlock and read by Unlock, so that call must come first.
		/// </summary>
		private UIFurnitureCategory unlockingCategory;
		/// <summary>
		/// Door state the caller wants; RefreshDoor can re-apply it after room progress without a
		/// new request.
		/// </summary>
		private bool doorWanted;
		private EventDelegate.Callback doorBeforeEnterRoom, doorAfterEnterRoom;

		public Vector3 UnlockContent => unlockPanel.transform.Find("Contain/Content").position;
		public GameObject UnlockIconGo => unlockPanel.transform.Find("Contain/Content/Icon").gameObject;

		public void Init()
		{
			Clean();
			foreach (DataBase.Category category in DataBase.Instance.CurrentRoom.categories)
			{
				GameObject item = new GameObject(category.id.ToString());
				item.transform.SetParent(categoryList);
				UIFurnitureCategory uiFurnitureCategory = item.AddComponent<UIFurnitureCategory>();
				uiFurnitureCategory.CategoryID = category.id;
				UIDecorateSystem.Instance.Add(uiFurnitureCategory);
			}
		}

		public void Clean()
		{
			foreach (Transform item in categoryList)
			{
				Destroy(item.gameObject);
			}
			UIDecorateSystem.Instance.UIFurnitureCategories.Clear();
			unlockPanel.SetActive(false);
			furnitureHelper.gameObject.SetActive(false);
		}

		public EventDelegate.Callback ShowFurnitureCategoryHelper()
		{
			unlockPanel.SetActive(false);
			furnitureHelper.gameObject.SetActive(false);
			return delegate { categoryList.gameObject.SetActive(true); };
		}

		public EventDelegate.Callback ShowFurnitureHelper(int categoryId)
		{
			categoryList.gameObject.SetActive(false);
			unlockPanel.SetActive(false);
			return delegate { furnitureHelper.Open(categoryId); };
		}

		public void ShowFurnitureCategoryUnlock(UIFurnitureCategory uiFurnitureCategory)
		{
			unlockingCategory = uiFurnitureCategory;
			unlockPanel.SetActive(true);
		}

		public void Unlock() => PurchaseHandler.Instance.PurchaseFurnitureCategory(unlockingCategory.CategoryID);

		public void AddDoorBeforeEnterRoom(EventDelegate.Callback callback) => doorBeforeEnterRoom += callback;
		public void RemoveDoorBeforeEnterRoom(EventDelegate.Callback callback) => doorBeforeEnterRoom -= callback;
		public void AddDoorAfterEnterRoom(EventDelegate.Callback callback) => doorAfterEnterRoom += callback;
		public void RemoveDoorAfterEnterRoom(EventDelegate.Callback callback) => doorAfterEnterRoom -= callback;

		public void EnterNextRoom()
		{
			doorBeforeEnterRoom?.Invoke();
			// Changed before EnterRoom and Init, as both read the current room; the
			// before-callbacks still see the old one.
			DataBase.Instance.CurrentRoomID = DataBase.Instance.NextRoom.id;
			DecorateSystem.Instance.EnterRoom();
			Init();
			doorAfterEnterRoom?.Invoke();
		}

		public void SetDoorActive(bool value)
		{
			doorWanted = value;
			RefreshDoor();
		}

		/// <summary>
		/// The door shows only if wanted, the current room is completed and a next room exists.
		/// </summary>
		public void RefreshDoor() => door.SetActive(doorWanted && DataBase.Instance.HasCurrentRoomCompleted() && DataBase.Instance.NextRoom != null);

		public void SetDoorColliderEnabled(bool value) => door.GetComponent<BoxCollider>().enabled = value;
	}
}
