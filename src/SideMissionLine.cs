/*
 * On click, if the current side mission set's room differs from the current one, sets
 * CurrentRoomID before EnterRoom, which reads it, then flags Game and raises
 * SideMissionChangeRoom.
 */
using System;
using UnityEngine;

namespace Cultivate
{
	public class SideMissionLine : MonoBehaviour
	{
		public static event Action SideMissionChangeRoom;

		private void OnClick()
		{
			int roomId = SideMissions.Instance().sideMissionsArray[GameDataInfo.Instance.currentSideMissionSet].roomId;
			if (roomId != DataBase.Instance.CurrentRoomID)
			{
				DataBase.Instance.CurrentRoomID = roomId;
				DecorateSystem.Instance.EnterRoom();
				Game.Instance.sideMissionChangeRoom = true;
				SideMissionChangeRoom?.Invoke();
			}
		}
	}
}
