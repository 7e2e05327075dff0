/*
 * Lazily created shared instance holding one flag, autoShowPopup.
 */
namespace Cultivate
{
	public class AdStrategy
	{
		private static AdStrategy _instance;
		public static AdStrategy Instance => _instance ??= new AdStrategy();

		public bool autoShowPopup;
	}
}
