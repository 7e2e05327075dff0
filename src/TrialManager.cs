/*
 * Lazy singleton of trial state; CheckOnMainScreen is true unless preUseTryRole is set.
 */
namespace Cultivate
{
	public class TrialManager
	{
		private static TrialManager _instance;
		public static TrialManager Instance => _instance ??= new TrialManager();

		public TrialInfo currentTrialInfo;
		public bool nothingElse, preUseTryRole;

		public bool CheckOnMainScreen() => !preUseTryRole;
	}
}
