/*
 * Loads decorating data once from the "Decorate" text resource: rooms hold categories, and
 * categories hold furnitures. Progress is kept only in memory: current room index, purchased
 * categories, the furniture placed per category, completed rooms and level.
 * CheckHasRoomAllFurnitureCategoryUnlock must be called after placements to detect completion, and
 * it raises OnRoomCompleted at most once per room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cultivate
{
	public class DataBase
	{
		public class Furniture
		{
			public int id;
			public DataType currency;
		}

		public class Category
		{
			public int id;
			public DataType currency;
			public Furniture[] furnitures;
		}

		public class Room
		{
			public int id;
			public Category[] categories;
		}

		public class SideMission
		{
			public int roomId;
		}

		private static DataBase _instance;
		public static DataBase Instance => _instance ??= JsonUtility.FromJson<DataBase>(Resources.Load<TextAsset>("Decorate").text);

		public Room[] rooms;
		public SideMission[] sideMissions;
		public float level = 1f;
		public event Action<int> OnRoomCompleted;

		private int roomIndex;
		private readonly HashSet<int> purchasedCategories = new HashSet<int>();
		private readonly Dictionary<int, int> placedFurnitures = new Dictionary<int, int>();
		private readonly HashSet<int> completedRooms = new HashSet<int>();

		public int CurrentRoomID
		{
			get { return CurrentRoom.id; }
			// An unknown id gives index -1, after which CurrentRoom throws.
			set { roomIndex = Array.FindIndex(rooms, room => room.id == value); }
		}

		public Room CurrentRoom => rooms[roomIndex];
		/// <summary>
		/// Null when the current room is the last one.
		/// </summary>
		public Room NextRoom => roomIndex + 1 < rooms.Length ? rooms[roomIndex + 1] : null;

		/// <summary>
		/// Searches every room, not just the current one. The first match wins, and First throws
		/// when nothing matches.
		/// </summary>
		public Category GetCategory(int categoryId) => rooms.SelectMany(room => room.categories).First(category => category.id == categoryId);

		public bool HasFurnitureCategoryPurchased(int categoryId) => purchasedCategories.Contains(categoryId);
		public void SetFurnitureCategoryPurchased(int categoryId) => purchasedCategories.Add(categoryId);
		public bool HasFurnitureCategoryPlaced(int categoryId) => placedFurnitures.ContainsKey(categoryId);
		/// <summary>
		/// Placing again in a category overwrites the earlier furniture id. The category still
		/// counts once.
		/// </summary>
		public void PlacedFurniture(int categoryId, int furnitureId) => placedFurnitures[categoryId] = furnitureId;
		public bool HasCurrentRoomCompleted() => completedRooms.Contains(CurrentRoomID);
		public void UpgradeLevel(float add = 1f) => level += add;

		public void CheckHasRoomAllFurnitureCategoryUnlock()
		{
			// The completed-rooms guard keeps the event to one firing per room. A room with no
			// categories completes at the first check.
			if (!HasCurrentRoomCompleted() && CurrentRoom.categories.All(category => HasFurnitureCategoryPlaced(category.id)))
			{
				completedRooms.Add(CurrentRoomID);
				OnRoomCompleted?.Invoke(CurrentRoomID);
			}
		}
	}
}
