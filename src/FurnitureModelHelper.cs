/*
 * Marks a category's spot in a room; UIPoint is its own transform.
 */
using UnityEngine;

namespace Cultivate
{
	public class FurnitureModelHelper : MonoBehaviour
	{
		public int categoryId;

		public Transform UIPoint => transform;
	}
}
