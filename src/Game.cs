/*
 * Lazy singleton of two shared flags; SideMissionLine sets sideMissionChangeRoom.
 */
namespace Cultivate
{
	public class Game
	{
		private static Game _instance;
		public static Game Instance => _instance ??= new Game();

		public bool unlockCategoryByMission, sideMissionChangeRoom;
	}
}
