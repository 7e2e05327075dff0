/*
 * Room component that Awake registers as Instance; it finds the current room model by DataBase's
 * CurrentRoomID and the helper for a category there. RoomCameraAutoMove moves the room camera onto
 * that helper, leaves it in place where no helper exists, and runs onFinish at once either way.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class ModelsManager : MonoBehaviour
	{
		public static ModelsManager Instance;

		[SerializeField]
		private Camera roomCamera;

		public RoomModel[] roomModels;

		public RoomModel CurrentRoomModel => Array.Find(roomModels, room => room.roomId == DataBase.Instance.CurrentRoomID);

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// First helper in the current room with the category ID, or null when none matches.
		/// </summary>
		public FurnitureModelHelper GetFurnitureModelHelper(int categoryId) => Array.Find(CurrentRoomModel.helpers, helper => helper.categoryId == categoryId);

		public void RoomCameraAutoMove(int categoryId, EventDelegate.Callback onFinish)
		{
			FurnitureModelHelper helper = GetFurnitureModelHelper(categoryId);
			if (helper != null)
			{
				roomCamera.transform.position = helper.transform.position;
			}
			onFinish();
		}

		public Vector3 WorldToScreenPoint(Vector3 position) => roomCamera.WorldToScreenPoint(position);
		public void SetRoomCameraActivate(bool value) => roomCamera.gameObject.SetActive(value);
		public bool GetRoomCameraActivate() => roomCamera.gameObject.activeSelf;
	}
}
