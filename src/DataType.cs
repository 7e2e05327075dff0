/*
 * Currencies for categories and furniture; furniture marked Free is placed without a purchase.
 */
namespace Cultivate
{
	public enum DataType
	{
		Coin,
		Key,
		Free,
	}
}
