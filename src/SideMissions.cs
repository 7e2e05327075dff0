/*
 * Lazy singleton whose array is read from DataBase's sideMissions at its first Instance() call.
 */
namespace Cultivate
{
	public class SideMissions
	{
		private static SideMissions _instance;

		public static SideMissions Instance() => _instance ??= new SideMissions();

		public DataBase.SideMission[] sideMissionsArray = DataBase.Instance.sideMissions;
	}
}
