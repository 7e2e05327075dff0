using System;
using System.IO;
using System.Reflection;
using Cultivate;
using UnityEngine;
using Xunit;

public class DecorateTests
{
	private const string Screen = "UIDecorateScreen/", Bottom = Screen + "1Anchor - Bottom/Tween/", Top = Screen + "2Anchor - Top/Tween/", Shot = Screen + "3Anchor - TopRight/Tween/ShotButton", Lower = Screen + "LowerPanel/", Unlock = Lower + "UIFurnitureCategoryUnlock";

	private GameObject scene;

	private void Start(Action setup = null)
	{
		foreach (Type type in typeof(DataBase).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (type.Namespace == "Cultivate" && !field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, null);
				}
			}
		}
		CheckSubscription.isSubscriptionActive = false;
		setup?.Invoke();
		scene = Scene.Build();
	}

	private bool Shown(string path) => scene.transform.Find(path.TrimEnd('/')).gameObject.activeInHierarchy;
	private static void Click(string path) => Assert.True(Scene.Click(path), path);
	private static string Guide => UIGuildNotify.Instance.pointing?.gameObject.name;

	private static void Choose(int category, int furniture)
	{
		Click(Lower + "CategoryList/" + category);
		if (!DataBase.Instance.HasFurnitureCatecogyPurchased(category))
		{
			Click(Unlock + "/Contain/Content/Buy");
		}
		Click(Lower + "Build_Bottom/Contain/BuildList/UIFurniture(Clone)#" + furniture);
	}

	private static void CompleteFirstRoom()
	{
		DataBase.Instance.PlacedFurniture(1100, 110001);
		DataBase.Instance.PlacedFurniture(1200, 120001);
		DataBase.Instance.CheckHasRoomAllFurnitureCategoryUnlock();
	}

	[Fact]
	public void OpeningShowsTheFirstRoomWithTheStartGuide()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Start();
		Assert.Contains("CallHideBanner", log.ToString());
		Assert.Contains("CallPosAds intervalmainmenu", log.ToString());
		Assert.True(Shown("Models/Room40000"));
		Assert.False(Shown("Models/Room40001"));
		Assert.True(Shown(Lower + "CategoryList/1200"));
		Assert.Equal(new[] { 1100, 1200 }, UIDecorateSystem.Instance.UIFurnitureCategories.Keys);
		Assert.Contains("免费", scene.transform.Find(Screen + "4Anchor - BottomLeft/Tween/ChestButton/Opened/Free/label").GetComponent<UILabel>().text);
		Assert.Contains("FreeReward/label = 免费", Scene.View());
		Assert.False(Shown(Bottom + "MissionButton"));
		Assert.Equal("Play", Guide);
		Assert.False(Shown(Top + "Coin"));
		Assert.True(scene.transform.Find(Bottom + "MissionButton/Tip").gameObject.activeSelf);
	}

	[Fact]
	public void MainScreenPopupsQueueAfterTheTutorialAndGiveTheFocusBack()
	{
		Start(() =>
		{
			GameDataInfo.Instance.tutorialCompleted = true;
			GameDataInfo.Instance.isNewPlayer = false;
			GameDataInfo.Instance.mainScreenShowCount = 9;
			GameDataInfo.Instance.firstInstallDate = DateTime.Today.AddDays(-1);
			TrialManager.Instance.currentTrialInfo = new TrialInfo();
		});
		Assert.Equal(1, GameDataInfo.Instance.mainScreenShowCount);
		Assert.True(Shown("TrialPopup"));
		Assert.False(Shown("DailyRewardsPopup"));
		Assert.False(ModelsManager.Instance.GetRoomCameraActivate());
		Assert.False(Shown(Top));
		Assert.Null(Guide);
		Click("TrialPopup/Close");
		Assert.True(Shown("DailyRewardsPopup"));
		Click("DailyRewardsPopup/Close");
		Assert.True(ModelsManager.Instance.GetRoomCameraActivate());
		Assert.True(Shown(Top));

		CheckSubscription.isSubscriptionActive = true;
		Click(Bottom + "Play");
		GameDataInfo.Instance.gameOverScreenShowCount = 4;
		Click("GameScreen/Back");
		Assert.True(Shown("SubscribePopup"));
		Assert.False(Shown("TrialPopup"));
		Click("SubscribePopup/Close");
		Assert.True(Shown("TrialPopup"));
		Assert.Equal(0, GameDataInfo.Instance.gameOverScreenShowCount);
		Assert.False(Shown("DailyRewardsPopup"));
	}

	[Fact]
	public void LeavingForTheGameCleansTheScreenAndComingBackCountsTheVisit()
	{
		Start();
		Click(Bottom + "Play");
		Assert.True(Shown("GameScreen"));
		Assert.False(Shown(Screen));
		Assert.Empty(UIDecorateSystem.Instance.UIFurnitureCategories);
		Assert.Null(Guide);
		Click("GameScreen/Back");
		Assert.Equal(2, GameDataInfo.Instance.mainScreenShowCount);
		Assert.True(Shown(Lower + "CategoryList/1100"));
		Assert.Equal("Play", Guide);
	}

	[Fact]
	public void TappingACategoryOrAModelOpensTheUnlockPanelOrTheHelper()
	{
		Start();
		Click(Lower + "CategoryList/1100");
		Assert.True(Shown(Unlock));
		Assert.Null(Guide);
		Click(Unlock + "/Contain/Content/Buy");
		Assert.False(Shown(Unlock));
		Assert.Contains("BuildList/UIFurniture(Clone) = Coin", Scene.View());
		Assert.False(Shown(Bottom));
		Assert.True(Shown(Top));
		Assert.Contains("Multiple = x2", Scene.View());
		Click(Lower + "Build_Bottom/Contain/Cancel");
		Assert.True(Shown(Lower + "CategoryList/1100"));
		Assert.True(Shown(Bottom));

		Click(Lower + "CategoryList/1100");
		Assert.True(Shown(Lower + "Build_Bottom"));
		Click(Lower + "Build_Bottom/Contain/Cancel");

		Game.Instance.unlockCategoryByMission = true;
		Click(Lower + "CategoryList/1200");
		Assert.True(Shown(Unlock));
		Click("Models/Room40000/Furniture1200");
		Assert.True(Shown(Lower + "Build_Bottom"));
		Assert.False(Shown(Lower + "CategoryList"));
		Assert.False(Shown(Unlock));
	}

	[Fact]
	public void FurnishingTheRoomCompletesItOnceAndOpensTheDoor()
	{
		Start();
		Choose(1100, 2);
		Assert.Equal("x2.3", scene.transform.Find(Top + "Multiple").GetComponent<UILabel>().text);
		Assert.True(DataBase.Instance.HasFurnitureCatecogyPlaced(1100));
		Assert.True(Shown(Lower + "CategoryList"));
		Assert.True(Shown(Bottom + "MissionButton"));
		Assert.Equal("MissionButton", Guide);

		Choose(1200, 1);
		Assert.True(Shown("BuildCompletedPopup"));
		Assert.False(Shown(Top));
		Assert.False(Shown(Bottom + "MissionButton"));
		Assert.False(scene.transform.Find(Lower + "Door").gameObject.activeSelf);
		Click("BuildCompletedPopup/Close");
		Assert.True(Shown(Lower + "Door"));
		Assert.False(scene.transform.Find(Bottom + "MissionButton/Tip").gameObject.activeSelf);
		Assert.True(Shown(Shot));
		Choose(1200, 1);
		Assert.False(Shown("BuildCompletedPopup"));
	}

	[Fact]
	public void ABoughtFurnitureCompletesTheRoomToo()
	{
		Start(() => DataBase.Instance.PlacedFurniture(1200, 120001));
		Choose(1100, 2);
		Assert.True(Shown("BuildCompletedPopup"));
	}

	[Fact]
	public void TheDoorAndASideMissionMoveBetweenRooms()
	{
		Start(CompleteFirstRoom);
		Click(Lower + "Door");
		Assert.True(Shown("Models/Room40001"));
		Assert.Equal(new[] { 1300 }, UIDecorateSystem.Instance.UIFurnitureCategories.Keys);
		Assert.True(Shown(Top));
		Assert.False(Shown(Lower + "Door"));
		Assert.True(Shown(Bottom + "MissionButton"));

		Click(Bottom + "MissionButton/SideMissionLine");
		Assert.True(Shown("Models/Room40000"));
		Assert.False(Shown(Bottom + "MissionButton"));
		Assert.True(Shown(Lower + "CategoryList/1300"));
		Click("Models/Room40000/Furniture1100");
		Click(Lower + "Build_Bottom/Contain/Cancel");
		Assert.True(Shown(Lower + "CategoryList/1100"));
		Assert.False(Game.Instance.sideMissionChangeRoom);
	}

	[Fact]
	public void PhotographsHideTheUIShareTheShotAndEnd()
	{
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
		Assert.True(Shown("BuildSharePopup"));
		Click("BuildSharePopup/Close");
		Assert.True(Shown(Top));
		Assert.False(Shown(Shot + "/Choices"));

		Click(Shot);
		Click(Shot + "/Choices/Horizontal");
		Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
		Click(Screen + "Shutter/Horizontal");
		Assert.True(Shown("BuildSharePopup"));
		Click("BuildSharePopup/Close");
		Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
		Assert.True(Shown(Top));
	}

	[Fact]
	public void GuidesPointOneAtATimeAndButtonsFollowTheirState()
	{
		Start(() => GameDataInfo.Instance.tutorialCompleted = true);
		Assert.True(Shown(Top + "Coin"));
		Assert.Equal("PuzzleButton", Guide);
		Assert.True(Shown(Screen + "3Anchor - TopRight/Tween/PuzzleButton"));
		Assert.False(Shown(Screen + "4Anchor - BottomLeft/Tween/ChestButton"));
		Click(Bottom + "Play");
		Click("GameScreen/Back");
		Assert.Equal("ChestButton", Guide);
		Click(Bottom + "Play");
		Click("GameScreen/Back");
		Assert.Null(Guide);

		Start(() =>
		{
			GameDataInfo.Instance.HelmetUnlockingType = Helmets.HelmType.puzzle;
			GameDataInfo.Instance.amountOfSliverChestsOpened = 1;
		});
		Assert.Equal("Play", Guide);
		Assert.True(Shown(Screen + "3Anchor - TopRight/Tween/PuzzleButton"));
		Assert.True(Shown(Screen + "4Anchor - BottomLeft/Tween/ChestButton"));
	}

	[Fact]
	public void HarmlessMistakesAreLetPass()
	{
		Start();
		ModelsManager.Instance.CurrentRoomModel.helpers = new FurnitureModelHelper[0];
		Choose(1100, 2);
		Assert.True(DataBase.Instance.HasFurnitureCatecogyPlaced(1100));
		Assert.Equal(2f, DataBase.Instance.level);
		Assert.True(Shown(Lower + "CategoryList/1100"));

		UIFurnitureCategory first = UIDecorateSystem.Instance.UIFurnitureCategories[1100];
		UIFurnitureCategory twin = new GameObject("1100").AddComponent<UIFurnitureCategory>();
		twin.CategoryID = 1100;
		UIDecorateSystem.Instance.Add(twin);
		Assert.Same(first, UIDecorateSystem.Instance.UIFurnitureCategories[1100]);

		typeof(UIDecorateScreen).GetField("hideWhenStartGuild", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene.transform.Find("UIDecorateScreen").GetComponent<UIDecorateScreen>(), new[] { null, scene.transform.Find(Top + "Star").gameObject });
		Click(Bottom + "Play");
		Click("GameScreen/Back");
		Assert.False(Shown(Top + "Star"));
	}
}
