/*
 * EnterRoom activates each room model whose roomId equals DataBase's CurrentRoomID and deactivates
 * the rest; with no match, all are hidden.
 */
namespace Cultivate
{
	public class DecorateSystem
	{
		private static DecorateSystem _instance;
		public static DecorateSystem Instance => _instance ??= new DecorateSystem();

		public void EnterRoom()
		{
			foreach (RoomModel room in ModelsManager.Instance.roomModels)
			{
				room.gameObject.SetActive(room.roomId == DataBase.Instance.CurrentRoomID);
			}
		}
	}
}
