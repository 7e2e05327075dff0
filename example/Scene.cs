/*
 * Builds a tree of named GameObjects from slash-separated paths, attaches components, fills their
 * private fields by reflection, wires button callbacks and then activates the whole tree. Build
 * sets the static root that Add, Click and View all resolve paths against, so Build must run
 * before the others, and each new Build replaces that root. Add reuses any segment that already
 * exists, so repeated calls with one path share a single object. Click finds a named child and
 * sends it OnClick. View lists every active leaf path with its label text, followed by room, level
 * and guide state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Cultivate
{
	public static class Scene
	{
		/// <summary>
		/// Each prefix ends with '/', so appending a child name forms a deeper path. Add trims any
		/// leading or trailing slash.
		/// </summary>
		private const string Screen = "UIDecorateScreen/", Bottom = Screen + "1Anchor - Bottom/Tween/", Top = Screen + "2Anchor - Top/Tween/", TopRight = Screen + "3Anchor - TopRight/Tween/", Lower = Screen + "LowerPanel/", Unlock = Lower + "UIFurnitureCategoryUnlock/Contain/Content/";

		/// <summary>
		/// Transform of the most recently built scene.
		/// </summary>
		private static Transform root;

		public static GameObject Build()
		{
			GameObject scene = new GameObject("Scene");
			root = scene.transform;
			// Components added to an inactive object get no Awake until it is activated, so their
			// fields are all set before any of them wakes.
			scene.SetActive(false);
			UIScreenController controller = scene.AddComponent<UIScreenController>();
			// The Screen object also receives UITweenAnimator later, because Add returns the
			// existing object for a repeated path.
			UIDecorateScreen screen = Add<UIDecorateScreen>(Screen);
			UILowerDecorate lowerDecorate = Add<UILowerDecorate>(Lower);
			UIFurnitureHelper furnitureHelper = Add<UIFurnitureHelper>(Lower + "Build_Bottom");
			UICameraShot shotButton = Add<UICameraShot>(TopRight + "ShotButton");
			UITweener shotChoices = Add<UITweener>(TopRight + "ShotButton/Choices");
			shotChoices.gameObject.SetActive(false);
			GameObject multiple = Add(Top + "Multiple").gameObject;
			multiple.AddComponent<UILabel>().text = "x1";
			multiple.AddComponent<UITweener>();
			foreach (string label in new[] { TopRight + "0/FreeReward/label", Screen + "4Anchor - BottomLeft/Tween/ChestButton/Opened/Free/label", Unlock + "FreeView/label" })
			{
				Add<UILabel>(label);
			}
			Add(Unlock + "Icon");
			Add(Bottom + "MissionButton/Tip");
			Add<SideMissionLine>(Bottom + "MissionButton/SideMissionLine");
			UITweenAnimator animator = Add<UITweenAnimator>(Screen);

			// Set takes alternating name and value pairs. tweenGroups pairs with tweeners by
			// index: Bottom 1, Top 2, TopRight 3, BottomLeft 3, Lower 2.
			Set(animator, "tweeners", new[] { Add<UITweener>(Bottom), Add<UITweener>(Top), Add<UITweener>(TopRight), Add<UITweener>(Screen + "4Anchor - BottomLeft/Tween"), Add<UITweener>(Lower) }, "tweenGroups", new[] { 1, 2, 3, 3, 2 });
			// The Coin and Star paths are added a second time inside hideWhenStartGuild. They
			// resolve to the same objects passed as coin and star.
			Set(screen, "mask", Add<BoxCollider>(Screen + "Mask"), "PuzzleButton", Add(TopRight + "PuzzleButton").gameObject, "ChestButton", Add(Screen + "4Anchor - BottomLeft/Tween/ChestButton").gameObject,
				"ShotButton", shotButton, "uiTweenAnimator", animator, "uiLowerDecorate", lowerDecorate, "multiple", multiple.AddComponent<Multiple>(),
				"play", Add(Bottom + "Play"), "coin", Add(Top + "Coin"), "star", Add(Top + "Star"), "multipleScore", multiple.transform,
				"hideWhenStartGuild", new[] { Add(Top + "Coin").gameObject, Add(Top + "Star").gameObject }, "missionButton", Add(Bottom + "MissionButton").gameObject);
			Set(lowerDecorate, "categoryList", Add(Lower + "CategoryList"), "unlockPanel", Add(Lower + "UIFurnitureCategoryUnlock").gameObject, "furnitureHelper", furnitureHelper, "door", Add<BoxCollider>(Lower + "Door").gameObject);
			Set(furnitureHelper, "buildList", Add(Lower + "Build_Bottom/Contain/BuildList"));
			Set(shotButton, "tweener", shotChoices);
			// The tip path is relative to the UIDecorateScreen object and has no Screen prefix.
			Set(Add<MissionButton>(Bottom + "MissionButton"), "tipPath", "1Anchor - Bottom/Tween/MissionButton/Tip");

			Button(Bottom + "Play", () => controller.ShowScreen("GameScreen"));
			Button("GameScreen/Back", () => controller.ShowScreen("UIDecorateScreen"));
			Button(TopRight + "ShotButton/Choices/Vertical", screen.OnTakePhotographReady_Vertical);
			Button(TopRight + "ShotButton/Choices/Horizontal", screen.OnTakePhotographReady_Horizontal);
			Button(Screen + "Shutter/Vertical", screen.OnTakePhotographShot_Vertical);
			Button(Screen + "Shutter/Horizontal", screen.OnTakePhotographShot_Horizontal);
			Button(Unlock + "Buy", lowerDecorate.Unlock);
			Button(Lower + "Build_Bottom/Contain/Cancel", furnitureHelper.Cancel);
			Button(Lower + "Door", lowerDecorate.EnterNextRoom);

			// Each popup gets a Close button that calls ClosePopup. The screens array ends up as
			// the decorate screen, GameScreen, then the popups in this order.
			string[] popups = { "SubscribePopup", "TrialPopup", "DailyRewardsPopup", "BuildCompletedPopup", "BuildSharePopup" };
			UIBaseScreen[] screens = { screen, Add<UIBaseScreen>("GameScreen") };
			foreach (string popup in popups)
			{
				Button(popup + "/Close", controller.ClosePopup);
				screens = screens.Append(Add<UIBaseScreen>(popup)).ToArray();
			}
			Set(controller, "screens", screens);

			ModelsManager models = Add<ModelsManager>("Models");
			Set(models, "roomCamera", Add<Camera>("Models/Camera"));
			// Creates one RoomModel per room in data order. For room 40000 and category 1100 this
			// yields Models/Room40000/Furniture1100 and Models/Room40000/Helper1100.
			models.roomModels = Array.ConvertAll(DataBase.Instance.rooms, room =>
			{
				string path = "Models/Room" + room.id + "/";
				RoomModel model = Add<RoomModel>(path);
				model.roomId = room.id;
				model.helpers = Array.ConvertAll(room.categories, category =>
				{
					Set(Add<FurnitureModel>(path + "Furniture" + category.id), "categoryId", category.id);
					FurnitureModelHelper helper = Add<FurnitureModelHelper>(path + "Helper" + category.id);
					helper.categoryId = category.id;
					return helper;
				});
				return model;
			});
			// Activation runs the Awake calls deferred since the start of Build.
			scene.SetActive(true);
			return scene;
		}

		/// <summary>
		/// Walks the path one segment at a time below root, creating each missing child. For
		/// example, "GameScreen/Back" yields root/GameScreen/Back.
		/// </summary>
		private static Transform Add(string path)
		{
			Transform parent = root;
			foreach (string name in path.Trim('/').Split('/'))
			{
				Transform child = parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.SetParent(parent);
				}
				parent = child;
			}
			return parent;
		}

		private static T Add<T>(string path) where T : Component, new() => Add(path).gameObject.AddComponent<T>();

		private static void Button(string path, EventDelegate.Callback onClick) => EventDelegate.Add(Add<UIButton>(path).onClick, onClick);

		/// <summary>
		/// Names must alternate with values. An unknown name makes GetField return null, and the
		/// SetValue call then throws.
		/// </summary>
		private static void Set(object target, params object[] fields)
		{
			for (int i = 0; i < fields.Length; i += 2)
			{
				target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
			}
		}

		/// <summary>
		/// Path syntax is "parent/name#n": it clicks the n-th direct child (counting from 1) of
		/// parent called name. Without '#', n is 1. A suffix that is not a number gives 0, which no
		/// match can reach, so the result is false.
		/// </summary>
		public static bool Click(string path)
		{
			string[] parts = path.Split('#');
			int slash = parts[0].LastIndexOf('/'), index = parts.Length < 2 ? 1 : int.TryParse(parts[1], out int n) ? n : 0;
			// With no slash, the children of root itself are searched.
			Transform parent = slash < 0 ? root : root.Find(parts[0].Substring(0, slash));
			if (parent == null)
			{
				return false;
			}
			foreach (Transform child in parent)
			{
				Collider collider = child.GetComponent<Collider>();
				// Only children with the right name decrement index, and inactive ones count too.
				// If the n-th match is inactive or its collider is disabled, later matches already
				// have a negative index, so nothing is clicked.
				if (child.gameObject.name == parts[0].Substring(slash + 1) && --index == 0 && child.gameObject.activeInHierarchy && (collider == null || collider.enabled))
				{
					// SendMessage also reaches private OnClick methods on any component of the
					// object.
					child.gameObject.SendMessage("OnClick");
					return true;
				}
			}
			return false;
		}

		public static string View()
		{
			StringBuilder view = new StringBuilder();
			Leaves(root, "", view);
			// A null guide pointer prints as empty. Level uses at most one decimal, so 2 prints
			// "2" and 1.5 prints "1.5".
			return view.Append($"room {DataBase.Instance.CurrentRoomID}, level {DataBase.Instance.level:0.#}, guide on {UIGuildNotify.Instance.pointing?.gameObject.name}").ToString();
		}

		/// <summary>
		/// Recurses only into active children. An object is a leaf when none of its children is
		/// active, and its path ends up as one line, e.g. "…/UIFurniture(Clone) = Coin".
		/// </summary>
		private static void Leaves(Transform parent, string path, StringBuilder view)
		{
			bool leaf = true;
			foreach (Transform child in parent)
			{
				if (child.gameObject.activeSelf)
				{
					leaf = false;
					Leaves(child, path + child.gameObject.name + "/", view);
				}
			}
			if (leaf)
			{
				UILabel label = parent.GetComponent<UILabel>();
				view.AppendLine(path.TrimEnd('/') + (label == null ? "" : " = " + label.text));
			}
		}
	}
}
