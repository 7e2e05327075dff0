/*
 * Trial data holding only a role string, null until set.
 */
namespace Cultivate
{
	public class TrialInfo
	{
		public string role;
	}
}
