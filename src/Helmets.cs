/*
 * Holds HelmType, the kind stored as GameDataInfo.HelmetUnlockingType.
 */
namespace Cultivate
{
	public class Helmets
	{
		public enum HelmType
		{
			normal,
			puzzle,
		}
	}
}
