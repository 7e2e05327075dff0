/*
 * xUnit tests that build the scene with Scene.Build and then drive it only by clicking paths and
 * reading active state, labels and singletons. Start nulls every writable static field in the
 * Cultivate namespace, so each build reloads data and creates fresh singletons. An optional setup
 * can change state before the build. Helpers chain clicks into common flows: choosing furniture, a
 * round trip to the game screen, and marking the first room furnished.
 */
using System;
using System.IO;
using System.Reflection;
using Cultivate;
using UnityEngine;
using Xunit;

public class DecorateTests
{
	/// <summary>
	/// Unlike the scene builder's prefixes, several of these lack a trailing slash, so callers add
	/// "/".
	/// </summary>
	private const string Screen = "UIDecorateScreen/", Bottom = Screen + "1Anchor - Bottom/Tween", Top = Screen + "2Anchor - Top/Tween", Mission = Bottom + "/MissionButton", Shot = Screen + "3Anchor - TopRight/Tween/ShotButton", Chest = Screen + "4Anchor - BottomLeft/Tween/ChestButton",
		Lower = Screen + "LowerPanel/", List = Lower + "CategoryList", Unlock = Lower + "UIFurnitureCategoryUnlock", Helper = Lower + "Build_Bottom", Cancel = Helper + "/Contain/Cancel";

	private GameObject scene;

	private void Start(Action setup = null)
	{
		foreach (Type type in typeof(DataBase).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants and readonly fields are skipped because they cannot be reassigned.
				if (type.Namespace == "Cultivate" && !field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, null);
				}
			}
		}
		// This flag sits outside the Cultivate namespace, so the reset loop misses it and it is
		// cleared here.
		CheckSubscription.isSubscriptionActive = false;
		// Setup runs after the reset and before Build, so preset data is in place when the scene's
		// components wake.
		setup?.Invoke();
		scene = Scene.Build();
	}

	private GameObject Get(string path) => scene.transform.Find(path).gameObject;
	/// <summary>
	/// Uses activeInHierarchy, so a hidden ancestor makes the object count as not shown.
	/// </summary>
	private bool Shown(string path) => Get(path).activeInHierarchy;
	private static void Click(string path) => Assert.True(Scene.Click(path), path);
	private static string Guide => UIGuildNotify.Instance.pointing?.gameObject.name;

	/// <summary>
	/// Buys only when the category is unpurchased, then clicks the furniture-th clone in the build
	/// list, counting from 1.
	/// </summary>
	private static void Choose(int category, int furniture)
	{
		Click(List + "/" + category);
		if (!DataBase.Instance.HasFurnitureCategoryPurchased(category))
		{
			Click(Unlock + "/Contain/Content/Buy");
		}
		Click(Helper + "/Contain/BuildList/UIFurniture(Clone)#" + furniture);
	}

	private static void GameAndBack()
	{
		Click(Bottom + "/Play");
		Click("GameScreen/Back");
	}

	/// <summary>
	/// Places furniture in both categories of the first room, 1100 and 1200, then runs the
	/// completion check.
	/// </summary>
	private static void CompleteFirstRoom()
	{
		DataBase.Instance.PlacedFurniture(1100, 110001);
		DataBase.Instance.PlacedFurniture(1200, 120001);
		DataBase.Instance.CheckHasRoomAllFurnitureCategoryUnlock();
	}

	[Fact]
	public void OpeningShowsTheFirstRoomWithTheStartGuide()
	{
		// Console output is captured before Start, so the ad call logged during Build can be
		// checked.
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Start();
		Assert.Contains("CallPosAds intervalmainmenu", log.ToString());
		Assert.True(Shown("Models/Room40000"));
		Assert.False(Shown("Models/Room40001"));
		Assert.Equal(new[] { 1100, 1200 }, UIDecorateSystem.Instance.UIFurnitureCategories.Keys);
		Assert.Equal("免费", Get(Chest + "/Opened/Free/label").GetComponent<UILabel>().text);
		Assert.False(Shown(Mission));
		Assert.True(Get(Mission + "/Tip").activeSelf);
		Assert.Equal("Play", Guide);
		Assert.False(Shown(Top + "/Coin"));
	}

	[Fact]
	public void MainScreenPopupsQueueAfterTheTutorialAndGiveTheFocusBack()
	{
		Start(() =>
		{
			GameDataInfo data = GameDataInfo.Instance;
			data.tutorialCompleted = true;
			data.isNewPlayer = false;
			data.mainScreenShowCount = 9;
			data.firstInstallDate = DateTime.Today.AddDays(-1);
			TrialManager.Instance.currentTrialInfo = new TrialInfo();
		});
		Assert.Equal(1, GameDataInfo.Instance.mainScreenShowCount);
		Assert.True(Shown("TrialPopup"));
		Assert.False(Shown("DailyRewardsPopup"));
		Assert.False(ModelsManager.Instance.GetRoomCameraActivate());
		Assert.False(Shown(Top));
		Assert.Null(Guide);
		Click("TrialPopup/Close");
		Click("DailyRewardsPopup/Close");
		Assert.True(ModelsManager.Instance.GetRoomCameraActivate());
		Assert.True(Shown(Top));

		// Second visit: an active subscription and a raised game-over count change which popup
		// opens on return.
		CheckSubscription.isSubscriptionActive = true;
		GameDataInfo.Instance.gameOverScreenShowCount = 4;
		GameAndBack();
		Assert.True(Shown("SubscribePopup"));
		Click("SubscribePopup/Close");
		Assert.True(Shown("TrialPopup"));
		Assert.False(Shown("DailyRewardsPopup"));
	}

	[Fact]
	public void LeavingForTheGameCleansTheScreenAndComingBackCountsTheVisit()
	{
		Start();
		Click(Bottom + "/Play");
		Assert.True(Shown("GameScreen"));
		Assert.False(Shown("UIDecorateScreen"));
		Assert.Empty(UIDecorateSystem.Instance.UIFurnitureCategories);
		Assert.Null(Guide);
		Click("GameScreen/Back");
		Assert.Equal(2, GameDataInfo.Instance.mainScreenShowCount);
		Assert.True(Shown(List + "/1100"));
	}

	[Fact]
	public void TappingACategoryOrAModelOpensTheUnlockPanelOrTheHelper()
	{
		Start();
		Click(List + "/1100");
		Assert.True(Shown(Unlock));
		Click(Unlock + "/Contain/Content/Buy");
		Assert.Contains("BuildList/UIFurniture(Clone) = Coin", Scene.View());
		Assert.False(Shown(Bottom));
		Assert.True(Shown(Top));
		Click(Cancel);
		Assert.True(Shown(List));
		Click(List + "/1100");
		Assert.True(Shown(Helper));
		Click(Cancel);

		// With this flag set, tapping the category still opens the unlock panel, but tapping the
		// room model opens the helper instead.
		Game.Instance.unlockCategoryByMission = true;
		Click(List + "/1200");
		Assert.True(Shown(Unlock));
		Click("Models/Room40000/Furniture1200");
		Assert.True(Shown(Helper));
		Assert.False(Shown(Unlock));
	}

	[Fact]
	public void FurnishingTheRoomCompletesItOnceAndOpensTheDoor()
	{
		Start();
		Choose(1100, 2);
		Assert.True(Shown(Mission));
		Assert.Equal("MissionButton", Guide);
		Choose(1200, 1);
		Assert.Equal("x3.3", Get(Top + "/Multiple").GetComponent<UILabel>().text);
		Assert.True(Shown("BuildCompletedPopup"));
		Assert.False(Shown(Top));
		Assert.False(Shown(Mission));
		Assert.False(Get(Lower + "Door").activeSelf);
		Click("BuildCompletedPopup/Close");
		Assert.True(Shown(Lower + "Door"));
		Assert.False(Get(Mission + "/Tip").activeSelf);
		// A second placement in the completed room must not show the completion popup again.
		Choose(1200, 1);
		Assert.False(Shown("BuildCompletedPopup"));
	}

	[Fact]
	public void TheDoorAndASideMissionMoveBetweenRooms()
	{
		Start(CompleteFirstRoom);
		Click(Lower + "Door");
		Assert.True(Shown("Models/Room40001"));
		Assert.Equal(new[] { 1300 }, UIDecorateSystem.Instance.UIFurnitureCategories.Keys);
		Assert.True(Shown(Top));
		Assert.True(Shown(Mission));

		Click(Mission + "/SideMissionLine");
		Assert.True(Shown("Models/Room40000"));
		Assert.True(Shown(List + "/1300"));
		Click("Models/Room40000/Furniture1100");
		Click(Cancel);
		Assert.True(Shown(List + "/1100"));
	}

	[Fact]
	public void PhotographsHideTheUIShareTheShotAndEnd()
	{
		// The old photo is deleted so that File.Exists proves this run wrote it.
		string photo = Path.Combine(Application.persistentDataPath, "Photograph.png");
		if (File.Exists(photo))
		{
			File.Delete(photo);
		}
		Start(CompleteFirstRoom);
		Click(Shot);
		Click(Shot + "/Choices/Vertical");
		Assert.False(Shown(Top));
		Click(Screen + "Shutter/Vertical");
		Assert.True(File.Exists(photo));
		Click("BuildSharePopup/Close");
		Assert.True(Shown(Top));
		Assert.False(Shown(Shot + "/Choices"));

		Click(Shot);
		Click(Shot + "/Choices/Horizontal");
		Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
		Click(Screen + "Shutter/Horizontal");
		Click("BuildSharePopup/Close");
		Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
	}

	[Fact]
	public void GuidesPointOneAtATimeAndButtonsFollowTheirState()
	{
		Start(() => GameDataInfo.Instance.tutorialCompleted = true);
		Assert.True(Shown(Top + "/Coin"));
		Assert.Equal("PuzzleButton", Guide);
		Assert.False(Shown(Chest));
		GameAndBack();
		Assert.Equal("ChestButton", Guide);
		GameAndBack();
		Assert.Null(Guide);

		// A second Start rebuilds with fresh statics. Scene's root now points at the new tree, and
		// Get reads through the new scene field.
		Start(() =>
		{
			GameDataInfo.Instance.HelmetUnlockingType = Helmets.HelmType.puzzle;
			GameDataInfo.Instance.amountOfSliverChestsOpened = 1;
		});
		Assert.Equal("Play", Guide);
		Assert.True(Shown(Screen + "3Anchor - TopRight/Tween/PuzzleButton"));
		Assert.True(Shown(Chest));
	}

	[Fact]
	public void HarmlessMistakesAreLetPass()
	{
		// Category 1200 is placed beforehand and the model helpers are emptied, so choosing 1100
		// completes the room without any helper to update. A level of 2 shows exactly one upgrade.
		Start(() => DataBase.Instance.PlacedFurniture(1200, 120001));
		ModelsManager.Instance.CurrentRoomModel.helpers = new FurnitureModelHelper[0];
		Choose(1100, 2);
		Assert.Equal(2f, DataBase.Instance.level);
		Click("BuildCompletedPopup/Close");

		UIFurnitureCategory first = UIDecorateSystem.Instance.UIFurnitureCategories[1100];
		// A second category with a duplicate id must not replace the first one registered.
		UIFurnitureCategory twin = new GameObject("1100").AddComponent<UIFurnitureCategory>();
		twin.CategoryID = 1100;
		UIDecorateSystem.Instance.Add(twin);
		Assert.Same(first, UIDecorateSystem.Instance.UIFurnitureCategories[1100]);

		// A null entry in the private hideWhenStartGuild array must not stop Star from being
		// hidden.
		typeof(UIDecorateScreen).GetField("hideWhenStartGuild", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Get("UIDecorateScreen").GetComponent<UIDecorateScreen>(), new[] { null, Get(Top + "/Star") });
		GameAndBack();
		Assert.False(Shown(Top + "/Star"));
	}
}
