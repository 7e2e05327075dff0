/*
 * Runs the HUD of the main decorating screen. It plays the screen's tween groups, moves the room
 * camera to a chosen furniture category, and reacts to purchases, room completion and photo mode.
 * outerState records whether the HUD is shown, hidden, partly hidden, animating or in photo mode,
 * and SetOuterState turns the mask collider on only while Animating. Most transitions set
 * Animating, start a tween through ToggleTotal or ToggleOne, and pick the final state in that
 * tween's finish callback. The lifecycle overrides and the events bound in OnEnable decide which
 * popups, guide prompts and buttons appear.
 */
using UnityEngine;
using System;


namespace Cultivate
{
	public class UIDecorateScreen : UIBaseScreen 
	{

		/// <summary>
		/// SetOuterState enables this collider only in the Animating state. GainFocus also enables
		/// it for the length of its re-show tween.
		/// </summary>
		[SerializeField]
		private BoxCollider mask;
		[SerializeField]
		private GameObject PuzzleButton;
		[SerializeField]
		private GameObject ChestButton;
		/// <summary>
		/// RefreshShotButton shows this only while the current room is completed. Both End handlers
		/// in photo mode call PlayReversed on it.
		/// </summary>
		[SerializeField]
		private UICameraShot ShotButton;
		[SerializeField]
		private UITweenAnimator uiTweenAnimator;

		
		[SerializeField]
		private UILowerDecorate uiLowerDecorate;
		
		[SerializeField]
		private Multiple multiple;
		
		/// <summary>
		/// play is the target of the Start guide. coin and star are where the purchase effects
		/// start, and multipleScore is where the multiple effect ends.
		/// </summary>
		[SerializeField]
		private Transform play;
		[SerializeField]
		private Transform coin;
		[SerializeField]
		private Transform star;
		[SerializeField]
		private Transform map;
		[SerializeField]
		private Transform multipleScore;


		/// <summary>
		/// CheckMissionButtonShow uses this room ID as the last room. In that room the mission
		/// button follows side-mission progress instead of furniture placement.
		/// </summary>
		[SerializeField]
		private int lastRoomId = 40001;


		/// <summary>
		/// CheckGuildForStart, which runs on each OnEnable, activates these objects only once Start
		/// guide step 0 is finished. Null entries are skipped.
		/// </summary>
		[SerializeField]
		private GameObject[] hideWhenStartGuild;

		[SerializeField]
		private GameObject missionButton;



		/// <summary>
		/// Set only through SetOuterState, except in Init and Hide, which assign it directly and
		/// leave the mask untouched.
		/// </summary>
		private OuterState outerState;
		private InnerState innerState;
		/// <summary>
		/// Counts completed show tweens since Init. It is incremented after the popup checks in
		/// InShowAfterTween, so those checks see the count from before this show.
		/// </summary>
		private int _showTimes;

		/// <summary>
		/// Saved in LooseFocus before the room camera is turned off, and restored in GainFocus.
		/// </summary>
		private bool prefCameraActive;
		
		/// <summary>
		/// These two fields snapshot gameOverScreenShowCount. A popup fires only when the count has
		/// changed since the previous check, so one game-over value cannot trigger the same popup
		/// twice.
		/// </summary>
		private int _lastGameoverScreenShowCountForSubscribe;

		private int _lastGameoverScreenShowCountForTrialRole;

		/// <summary>
		/// The click handlers read this to cancel the active guide prompt before the camera moves.
		/// </summary>
		private bool isInGuilding = true;

		/// <summary>
		/// Tells GainFocus which End handler to run when focus returns while the screen is still in
		/// Shotting.
		/// </summary>
		private bool isShottingHorizontal;

		/// <summary>
		/// Records which lower panel is up: Unlock after a locked category is picked, Buttom while
		/// the furniture helper is shown, and Normal otherwise.
		/// </summary>
		public enum InnerState
		{
			Normal = 0,
			Unlock = 1,
			Buttom = 2,
		}

		/// <summary>
		/// Normal means the HUD is shown. Animating means a tween or camera move is running.
		/// Shotting is photo mode. InnerHide means group 1 is hidden while the furniture helper is
		/// up. Hide means the whole HUD is hidden.
		/// </summary>
		public enum OuterState
		{
			Normal = 0,
			Animating = 1,
			Shotting = 2,
			InnerHide = 3,
			Hide = 4,
		}
		
		/// <summary>
		/// Registers the transforms the guide system points at. The Once pairs (0,1), (1,0) and
		/// (3,0) are the same pairs later passed to Check_Once.
		/// </summary>
		private void Awake()
		{
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Start, 0, 3, play);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 0, 1, PuzzleButton.transform);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 1, 0, ChestButton.transform);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 3, 0, missionButton.transform);
            // Overwrites the text of the label found at this hierarchy path.
            ModifyUILabelText("3Anchor - TopRight/Tween/0/FreeReward/label", "免费");

        }

		/// <summary>
		/// Starts with the HUD hidden and the puzzle, chest and shot buttons off; RefreshGuild
		/// turns them back on. Both game-over snapshots start equal to the current count, so the
		/// first check sees no change.
		/// </summary>
		public override void Init()
		{
			base.Init();
			_showTimes = 0;
			outerState = OuterState.Hide;
			innerState = InnerState.Normal;

            ChestButton.SetActive(false);
			PuzzleButton.SetActive(false);
			ShotButton.gameObject.SetActive(false);
          
            _lastGameoverScreenShowCountForTrialRole = GameDataInfo.Instance.gameOverScreenShowCount;
            _lastGameoverScreenShowCountForSubscribe = GameDataInfo.Instance.gameOverScreenShowCount; 
            NotificationsObserver.instance.RegisterNotificationAction(UpdateTips);
		}


        void CheckGuildForStart()
        {
            bool startGuildFinished = UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Start, 0);
            
            for (int i = 0, size = hideWhenStartGuild.Length; i < size; ++i)
            {
				if (hideWhenStartGuild[i] != null)
				{
					hideWhenStartGuild[i].SetActive(startGuildFinished);
				}
            }
        }

		
		/// <summary>
		/// Enters the room and refreshes the tips, the lower panel and the mission button. It then
		/// plays the full show tween with resetOnPlay set. Only when that tween finishes does the
		/// state become Normal and the popup logic run.
		/// </summary>
		public override void Show ()
		{
			base.Show();
            JniSdk.CallHideBanner();
            JniSdk.CallPosAds("intervalmainmenu", "");

			DecorateSystem.Instance.EnterRoom ();

			if (MissionButton.instance != null)
			{
				MissionButton.instance.CheckShowTip();
			}
			UpdateTips();

			uiLowerDecorate.Init ();
            CheckMissionButtonShow();
			SetOuterState (OuterState.Animating);
			SetInnerState (InnerState.Normal);
			ToggleTotal (true, true, delegate 
			{
				SetOuterState(OuterState.Normal);
                InShowAfterTween();
            });

            // These label overrides run right after the tween starts, not when it finishes.
            ModifyUILabelText(
                "4Anchor - BottomLeft/Tween/ChestButton/Opened/Free/label",
                "免费");
            ModifyUILabelText(
                "LowerPanel/UIFurnitureCategoryUnlock/Contain/Content/FreeView/label",
                "免费");
            ModifyUILabelText(
                "LowerPanel/Build_Bottom/Contain/BuildList/UIFurniture(Clone)/FreeView/0CoinAmountLabel",
                "免费");
            
        }

	    public void CheckMissionButtonShow()
	    {
            // In the last room the button stays visible while side-mission sets remain or the room
            // is unfinished.
            if (DataBase.Instance.CurrentRoomID == lastRoomId)
            {
                if (GameDataInfo.Instance.currentSideMissionSet < SideMissions.Instance().sideMissionsArray.Length || !DataBase.Instance.HasCurrentRoomCompleted())
                {
                    missionButton.SetActive(true);
                }
                else
                {
                    missionButton.SetActive(false);
                }
            }
            else
            {
                // In other rooms a completed room hides the button. Otherwise the button appears
                // once category 1100 has furniture placed, and the first time this happens the
                // mission guide step also runs.
                if (DataBase.Instance.HasCurrentRoomCompleted())
                {
                    missionButton.SetActive(false);
                    return;
                }

                if (DataBase.Instance.HasFurnitureCategoryPlaced(1100))
                {
                    if (!UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Once, 3))
                    {
                        UIDecorateSystem.Instance.isAnimating = true;
                        UIGuildNotify.Instance.Check_Once(3, 0);
                    }

                    missionButton.SetActive(true);
                }
                else
                {
                    missionButton.SetActive(false);
                }
            }
        }

		/// <summary>
		/// Queues the automatic popups, but only after the tutorial is done. refreshGuild becomes
		/// false when a subscribe or daily popup is queued, so the guide prompts are skipped for
		/// that show. The trial branches set it back to true.
		/// </summary>
		private void InShowAfterTween()
		{
            bool refreshGuild = true;
			if (GameDataInfo.Instance.tutorialCompleted)
			{
				DateTime currentDate = DateTime.UtcNow;
				GameDataInfo gameDataInfo = GameDataInfo.Instance;
				bool reset = false;
				// On the first show of a new day, the daily counters are zeroed and reset is
				// raised. The trial branch below reads reset.
				if ((DateTime.Today - gameDataInfo.gameOverFullAdDate).Days > 0)
				{
					gameDataInfo.gameOverFullAdDate = DateTime.Today;
					gameDataInfo.gameOverFullAdCount = 0;
					gameDataInfo.mainScreenShowCount = 0;
					gameDataInfo.gameOverScreenShowCount = 0;
					reset = true;
				}
				if (CheckSubscription.isSubscriptionActive && !gameDataInfo.hasSubscribed)
				{
					// Fires on the second show of this session while the day's main-screen count
					// is 1, or when the game-over count has just changed to 5 or 10. For example,
					// a count of 4 that becomes 5 queues the popup, and the snapshot is then set
					// to 5 so it won't repeat.
					if ((_showTimes == 1 && gameDataInfo.mainScreenShowCount == 1)
					    || (gameDataInfo.gameOverScreenShowCount != _lastGameoverScreenShowCountForSubscribe
					        && (gameDataInfo.gameOverScreenShowCount == 5 || gameDataInfo.gameOverScreenShowCount == 10)))
					{
						AdStrategy.Instance.autoShowPopup = true;
						UIScreenController.Instance.QueuePopup("SubscribePopup");
						_lastGameoverScreenShowCountForSubscribe = gameDataInfo.gameOverScreenShowCount;
						refreshGuild = false;
					}
				}
				bool toTry = false;
				if (!TrialManager.Instance.nothingElse && TrialManager.Instance.currentTrialInfo != null
				                                       && TrialManager.Instance.CheckOnMainScreen())
				{
					// A returning player gets the trial popup at once on the first show after a
					// daily reset. Every other case falls back to the game-over check below.
					if (!gameDataInfo.isNewPlayer & reset)
					{
						refreshGuild = true;
						gameDataInfo.showTrialPopupCount++;
						AdStrategy.Instance.autoShowPopup = true; 
						IvyCloud.Instance.Statistics(string.Empty,string.Empty,"Try_popup_auto");
						UIScreenController.Instance.QueuePopup("TrialPopup");
					}
					else
					{
						toTry = true;
					}
				}
				// The fallback needs showTrialPopupCount of at most 4, a changed game-over count,
				// and a count of at least 4. After it fires, the count is zeroed, so the snapshot
				// below is also 0.
				if (gameDataInfo.showTrialPopupCount <= 4 && _lastGameoverScreenShowCountForTrialRole
			         != gameDataInfo.gameOverScreenShowCount
			         && !(gameDataInfo.gameOverScreenShowCount < 4) && toTry)
				{
					refreshGuild = true;
					gameDataInfo.showTrialPopupCount++;
					IvyCloud.Instance.Statistics(string.Empty,string.Empty,"Try_popup_auto");
					AdStrategy.Instance.autoShowPopup = true;
					UIScreenController.Instance.QueuePopup("TrialPopup");
                    gameDataInfo.gameOverScreenShowCount = 0;
                }
				TrialManager.Instance.preUseTryRole = false;
				_lastGameoverScreenShowCountForTrialRole = gameDataInfo.gameOverScreenShowCount;

				// The daily landing popup can only appear on a later calendar day than install,
				// and at most once, because its two flags are flipped here.
				if ((currentDate.Date - gameDataInfo.firstInstallDate.Date).Days > 0
				    && gameDataInfo.shouldShowDailyLandingPopup
				    && !gameDataInfo.hasShowDailyLandingPopup)
				{
					AdStrategy.Instance.autoShowPopup = true;
					UIScreenController.Instance.QueuePopup("DailyRewardsPopup");
					gameDataInfo.shouldShowDailyLandingPopup = false;
					gameDataInfo.hasShowDailyLandingPopup = true;
					refreshGuild = false;
				}    
			}
			GameDataInfo.Instance.mainScreenShowCount++;
			_showTimes++;
            if (refreshGuild)
            {
                RefreshGuild();
            }
            // The lower panel may return no callback, hence the null check.
            uiLowerDecorate.ShowFurnitureCategoryHelper()?.Invoke();
        }

		/// <summary>
		/// The shot button follows room completion both ways. The puzzle and chest buttons are only
		/// ever switched on here, never off.
		/// </summary>
		private void RefreshShotButton()
		{
			if (DataBase.Instance.HasCurrentRoomCompleted ())
            {
				ShotButton.gameObject.SetActive(true);
            }
			else
			{
				ShotButton.gameObject.SetActive(false);
			}
			
			if (GameDataInfo.Instance.HelmetUnlockingType != Helmets.HelmType.normal)
			{
				PuzzleButton.SetActive(true);
			}

			if (GameDataInfo.Instance.amountOfSliverChestsOpened > 0)
			{
				ChestButton.SetActive(true);
			}
		}

		/// <summary>
		/// Runs the Start guide and the one-shot guides, and turns on the puzzle and chest buttons
		/// when their guide step fires or their unlock condition already holds.
		/// </summary>
		private void RefreshGuild()
		{
			RefreshShotButton();
            UIGuildNotify.Instance.Check_Start(3);

            if (UIGuildNotify.Instance.Check_Once(0, 1) || GameDataInfo.Instance.HelmetUnlockingType != Helmets.HelmType.normal)
			{
				PuzzleButton.SetActive(true);
			}

			if (UIGuildNotify.Instance.Check_Once(1, 0) || GameDataInfo.Instance.amountOfSliverChestsOpened > 0 )
            {
				ChestButton.SetActive(true);
			}

            UIGuildNotify.Instance.Check_Recycle(0, -1);
		}

		/// <summary>
		/// Sets Hide directly instead of through SetOuterState, so the mask keeps whatever state it
		/// had.
		/// </summary>
		public override void Hide ()
		{
			uiTweenAnimator.Clear ();
			uiLowerDecorate.Clean ();
			UIGuildNotify.Instance.Cancel ();
			outerState = OuterState.Hide;
			base.Hide();
		}
		
		public override void GainFocus()
		{
			if (MissionButton.instance != null)
			{
				MissionButton.instance.CheckShowTip();
			}

			UpdateTips();

            CheckMissionButtonShow();

			// Restores the camera state that LooseFocus saved.
			ModelsManager.Instance.SetRoomCameraActivate(prefCameraActive);
		    UIGuildNotify.Instance.Activate();
            // The End handlers leave outerState at Shotting until their tween finishes. So when
            // photo mode ends here, the Hide and Normal branches below do not run.
            if (outerState == OuterState.Shotting)
		    {
                if (isShottingHorizontal)
                {
                    OnTakePhotographEnd_Horizontal();
                }
                else
                {
                    OnTakePhotographEnd_Vertical();
                }
		    }

            // LooseFocus leaves the state at Hide, so focus returning re-shows the HUD. The mask
            // stays on until the tween is done.
            if (outerState == OuterState.Hide)
            {
                mask.enabled = true;
                ToggleTotal(true, false, delegate
                {
                    mask.enabled = false;
                    SetOuterState(OuterState.Normal);
                    RefreshGuild();
                });
            }

            // Runs only when the HUD never left Normal, so no tween was started above.
            if(outerState == OuterState.Normal)
			{
                RefreshGuild();
            }
			base.GainFocus ();
		}
		
		public override void LooseFocus()
		{
			prefCameraActive = ModelsManager.Instance.GetRoomCameraActivate();
			ModelsManager.Instance.SetRoomCameraActivate(false);

            // Collapses the HUD only from Normal. A focus loss during an animation or photo mode
            // leaves outerState as it is. The tween has no callback, so isAnimating stays true
            // until a later toggle clears it.
            if (outerState == OuterState.Normal)
            {
                SetOuterState(OuterState.Hide);
                ToggleTotal(false, false, null);
            }

            UIGuildNotify.Instance.DeActivate();
			base.LooseFocus();
		}

		private void SetOuterState(OuterState newState)
		{
            // A repeated state is a no-op. Otherwise the mask is on for Animating and off for
            // every other state.
            if (outerState == newState) return;
            outerState = newState;

            if (outerState == OuterState.Animating)
            {
                if (!mask.enabled)
                {
                    mask.enabled = true;
                }
            }
            else
            {
                if (mask.enabled)
                {
                    mask.enabled = false;
                }
            }
		}

		private void SetInnerState(InnerState newState)
		{
			if (innerState != newState)
			{
				innerState = newState;
			}
		}

        #region EventBinding
		private void OnEnable()
		{
			// Every subscription here is removed in OnDisable. The two lists must match, or
			// handlers would pile up across enable cycles.
			UIFurnitureCategory.OnUIFurnitureCategoryClick += OnUIFurnitureCategoryClick;
			FurnitureModel.OnFurnitureModelClick += OnFurnitureCategoryModelClick;
			
			UIFurnitureHelper.OnFurnitureHelperCancel += HideFurnitureHelper;
			
			DataBase.Instance.OnRoomCompleted += OnRoomCompleted;

			PurchaseHandler.Instance.OnFurnitureCategoryPurchaseSuccess += OnFurnitureCategoryPurchaseSuccess;
			PurchaseHandler.Instance.OnFurniturePurchaseSuccess += OnFurniturePurchaseSuccess;

			uiLowerDecorate.AddDoorBeforeEnterRoom(BeforeEnterRoom);
			uiLowerDecorate.AddDoorAfterEnterRoom(AfterEnterRoom);
			// A side-mission room change re-shows the HUD the same way a door transition does.
			SideMissionLine.SideMissionChangeRoom += AfterEnterRoom;
			
			// Re-evaluated on every enable, so the objects hidden for the Start guide appear once
			// that step is done.
			CheckGuildForStart();
		}

		private void OnDisable()
		{
			UIFurnitureCategory.OnUIFurnitureCategoryClick -= OnUIFurnitureCategoryClick;
			FurnitureModel.OnFurnitureModelClick -= OnFurnitureCategoryModelClick;
			
			UIFurnitureHelper.OnFurnitureHelperCancel -= HideFurnitureHelper;
			DataBase.Instance.OnRoomCompleted -= OnRoomCompleted;
			PurchaseHandler.Instance.OnFurnitureCategoryPurchaseSuccess -= OnFurnitureCategoryPurchaseSuccess;
			PurchaseHandler.Instance.OnFurniturePurchaseSuccess -= OnFurniturePurchaseSuccess;

			uiLowerDecorate.RemoveDoorBeforeEnterRoom(BeforeEnterRoom);
			uiLowerDecorate.RemoveDoorAfterEnterRoom(AfterEnterRoom);
			SideMissionLine.SideMissionChangeRoom -= AfterEnterRoom;
		}

		/// <summary>
		/// Hides the whole HUD while the door moves to another room; AfterEnterRoom shows it again.
		/// </summary>
		private void BeforeEnterRoom()
		{
			SetOuterState (OuterState.Animating);
			ToggleTotal (false, false, delegate 
			{
				SetOuterState(OuterState.Hide);
			});
		}

		private void AfterEnterRoom()
		{
			uiLowerDecorate.RefreshDoor ();
			CheckMissionButtonShow();
            SetOuterState (OuterState.Animating);
			ToggleTotal(true, false, delegate
			           {
				SetOuterState(OuterState.Normal);
			});
		}

        #endregion

        #region UserEvent

		/// <summary>
		/// Door colliders stay off until a purchase or the helper closing turns them back on. The
		/// empty callback still clears isAnimating when the tween ends. unlocked is read before the
		/// camera moves, so the callback acts on the state as it was at the click.
		/// </summary>
		private void OnUIFurnitureCategoryClick(UIFurnitureCategory uiFurnitureCategory)
		{
            uiLowerDecorate.SetDoorColliderEnabled(false);

			ToggleTotal (true, false, delegate {});

		    if (isInGuilding)
		    {
                UIGuildNotify.Instance.Cancel();
		    }

			bool unlocked = DataBase.Instance.HasFurnitureCategoryPurchased(uiFurnitureCategory.CategoryID);
			SetOuterState(OuterState.Animating);
			ModelsManager.Instance.RoomCameraAutoMove(uiFurnitureCategory.CategoryID, 
			                                          delegate 
			{
				if (!unlocked)
				{
				    // Without mission-based unlocking, the unlock panel opens right away.
				    // Otherwise another show tween runs first, and the panel opens when it ends.
				    if (!Game.Instance.unlockCategoryByMission)
				    {
				        SetInnerState(InnerState.Unlock);
				        SetOuterState(OuterState.Normal);
				        uiLowerDecorate.ShowFurnitureCategoryUnlock(uiFurnitureCategory);
                    }
				    else
				    {
                        SetOuterState(OuterState.Animating);
			            ToggleTotal (true, false, delegate 
				        {
				            SetInnerState(InnerState.Unlock);
                            SetOuterState(OuterState.Normal);
                            uiLowerDecorate.ShowFurnitureCategoryUnlock(uiFurnitureCategory);
					
					    });
				    }
				}
				else
				{
					ShowFurnitureHelper(uiFurnitureCategory.CategoryID);
				}
			});
		}

		/// <summary>
		/// Clicking a model goes straight to the furniture helper with no unlock check.
		/// </summary>
		private void OnFurnitureCategoryModelClick(int categoryId)
		{
            uiLowerDecorate.SetDoorColliderEnabled(false);

            if (isInGuilding)
            {
                UIGuildNotify.Instance.Cancel();
            }
            
			SetOuterState (OuterState.Animating);
            ModelsManager.Instance.RoomCameraAutoMove (categoryId, 
			                                           delegate {
                ShowFurnitureHelper(categoryId);
            });
		}

		private void ShowFurnitureHelper(int categoryId)
		{
			// The panel's callback is fetched before the group-1 hide tween starts, and it runs
			// only after that tween has finished.
			EventDelegate.Callback onFinish = uiLowerDecorate.ShowFurnitureHelper(categoryId);

			ToggleOne (false, delegate 
			{
				onFinish();
				SetInnerState(InnerState.Buttom);
				SetOuterState(OuterState.InnerHide);
			});
		}

		/// <summary>
		/// Coin and key purchases fly an effect from the coin or star transform to the unlock
		/// content. Any other type only waits. Every path ends in
		/// AfterFurnitureCategoryPurchaseSuccess with the same categoryId.
		/// </summary>
		public void OnFurnitureCategoryPurchaseSuccess(DataType dataType, int categoryId)
		{
			SetOuterState(OuterState.Animating);
			switch (dataType)
			{
				case DataType.Coin:
					DecorateEffect.Instance.SetCoinEffect(coin.position, uiLowerDecorate.UnlockContent, 
					              AfterFurnitureCategoryPurchaseSuccess, categoryId);
					break;
				case DataType.Key:
					DecorateEffect.Instance.SetKeyEffect(star.position, uiLowerDecorate.UnlockContent,
					              AfterFurnitureCategoryPurchaseSuccess, categoryId);
					break;
				default:
					DecorateEffect.Instance.Wait(AfterFurnitureCategoryPurchaseSuccess, categoryId);
					break;
			}

		}

		/// <summary>
		/// Opens the helper for the new category, raises the level, then flies a multiple effect
		/// from the unlock icon with an add value of 1.
		/// </summary>
		private void AfterFurnitureCategoryPurchaseSuccess(int categoryId)
		{
			ShowFurnitureHelper(categoryId);

			DataBase.Instance.UpgradeLevel();

            DecorateEffect.Instance.SetMultipleEffect(uiLowerDecorate.UnlockIconGo, multipleScore.position,
			              AddMultiple, 1);
		}

		
		private void AddMultiple(int add)
		{
			multiple.PlayAnimation();
		}
		
		/// <summary>
		/// Without a model helper, the helper panel closes at once and the placement is still
		/// recorded.
		/// </summary>
		public void OnFurniturePurchaseSuccess(DataType dataType, int categoryId, int furnitureId)
		{

            uiLowerDecorate.SetDoorColliderEnabled(true);
        
            FurnitureModelHelper furnitureModelHelper = ModelsManager.Instance.GetFurnitureModelHelper(categoryId);
			if (furnitureModelHelper == null)
			{
				HideFurnitureHelper (categoryId, furnitureId);
				return;
			}
			
			SetOuterState(OuterState.Animating);
			
			// Converts the model's anchor to centred UI units. For example, a 1080x1920 screen
			// point (540, 1440) becomes (0, 480), and with a root height of 1920 it becomes (0,
			// 0.5).
			Vector3 pos = ModelsManager.Instance.WorldToScreenPoint (furnitureModelHelper.UIPoint.position);
			pos -= new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0);
			pos /= UIScreenController.Instance.UIRootHeight () * 0.5f;
			
			switch (dataType)
			{
				case DataType.Coin:
					DecorateEffect.Instance.SetCoinEffect(coin.position, pos, 
					              AfterFurniturePurchaseSuccess, new object[]{ categoryId, furnitureId, pos });
					break;
				case DataType.Key:
					DecorateEffect.Instance.SetKeyEffect(star.position, pos,
					              AfterFurniturePurchaseSuccess, new object[]{ categoryId, furnitureId, pos });
					break;
				default:
					DecorateEffect.Instance.Wait(AfterFurniturePurchaseSuccess, new object[]{ categoryId, furnitureId, pos });
					break;
			}
		}

		/// <summary>
		/// The boxed values are cast back in the packing order. The id pair travels on to
		/// AddMultiple(int[]), which closes the helper and records the placement.
		/// </summary>
		private void AfterFurniturePurchaseSuccess(object[] objs)
		{
			DataBase.Instance.UpgradeLevel (0.3f);
			DecorateEffect.Instance.SetMultipleEffect((Vector3) (objs [2]), multipleScore.position,
			              AddMultiple, new int[]{ (int)(objs [0]), (int)(objs [1]) });
		}
		
		private void AddMultiple(int[] ids)
		{
			multiple.PlayAnimation();
			HideFurnitureHelper (ids);
		}

		/// <summary>
		/// Records a placement only when at least a category and a furniture ID are given; shorter
		/// arrays just close the helper. The room-unlock check runs after the group-1 show tween.
		/// </summary>
		private void HideFurnitureHelper(params int[] ids)
		{
			SetOuterState(OuterState.Animating);
			EventDelegate.Callback toCategoryHelper = uiLowerDecorate.ShowFurnitureCategoryHelper();
			if (ids != null && ids.Length >= 2)
			{
				DataBase.Instance.PlacedFurniture (ids [0], ids [1]);
			}
			ToggleOne (true, delegate 
			{
				SetOuterState(OuterState.Normal);
				SetInnerState (InnerState.Normal);
				toCategoryHelper();
				DataBase.Instance.CheckHasRoomAllFurnitureCategoryUnlock();
			});
		}

		/// <summary>
		/// On close, the room-unlock check runs only for free items. Category 1100 also triggers
		/// the one-time mission guide step and shows the mission button.
		/// </summary>
		private void HideFurnitureHelper(int categoryId, bool isFree, bool isCancel)
		{

            uiLowerDecorate.SetDoorColliderEnabled(true);

            CheckMissionButtonShow();
			
			SetOuterState(OuterState.Animating);
			EventDelegate.Callback toCategoryHelper = uiLowerDecorate.ShowFurnitureCategoryHelper();
			ToggleOne (true, delegate 
			           {
				SetOuterState(OuterState.Normal);
				SetInnerState(InnerState.Normal);
				toCategoryHelper();
			    if (isFree)
			    {
				    DataBase.Instance.CheckHasRoomAllFurnitureCategoryUnlock();
			    }

			    if (categoryId == 1100)
			    {
                    if (!UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Once, 3))
                    {
                        UIDecorateSystem.Instance.isAnimating = true;
                        UIGuildNotify.Instance.Check_Once(3, 0);
                    }

                    missionButton.SetActive(true);
                }
			});

			// After a side-mission room change, Show reruns the whole entry sequence right away,
			// without waiting for the tween above, and the flag is cleared.
			if (Game.Instance.sideMissionChangeRoom)
			{
				Show();
				Game.Instance.sideMissionChangeRoom = false;
			}
		}
		
		/// <summary>
		/// Hides the HUD, then pushes the completion popup once the tween ends, provided the screen
		/// controller exists.
		/// </summary>
		private void OnRoomCompleted(int roomId)
		{
			SetOuterState(OuterState.Animating);
			ToggleTotal (false, false, delegate 
			{
				SetOuterState(OuterState.Hide);
				
				if (UIScreenController.Instance != null)
				{
					UIScreenController.Instance.PushPopup("BuildCompletedPopup");
				}
			});
		}
		#endregion

		/// <summary>
		/// Drives tween group 3 with the LessOrEqual ignore type and makes the door follow value.
		/// isAnimating is set true here and cleared only by the callback wrapper, so a null
		/// callback leaves it raised.
		/// </summary>
		private void ToggleTotal(bool value, bool resetOnPlay, EventDelegate.Callback callback)
		{
			uiLowerDecorate.SetDoorActive (value);
			UIDecorateSystem.Instance.isAnimating = true;
			uiTweenAnimator.resetOnPlay = resetOnPlay;
			uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.LessOrEqual;
			uiTweenAnimator.tweenGroup = 3;
			if (callback != null)
			{
				EventDelegate.Add(uiTweenAnimator.onFinished, delegate 
				{
					callback();
					UIDecorateSystem.Instance.isAnimating = false;
				});
			}
			uiTweenAnimator.Play (value);
		}

		/// <summary>
		/// Drives tween group 1 with the Equal ignore type. The finish wrapper also re-checks the
		/// mission button.
		/// </summary>
		private void ToggleOne(bool value, EventDelegate.Callback callback)
		{
			UIDecorateSystem.Instance.isAnimating = true;
			uiTweenAnimator.resetOnPlay = false;
			uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.Equal;
			uiTweenAnimator.tweenGroup = 1;
			if (callback != null)
			{
				EventDelegate.Add(uiTweenAnimator.onFinished, delegate
				{
					callback();
					UIDecorateSystem.Instance.isAnimating = false;
                    CheckMissionButtonShow();
                });
            }
			uiTweenAnimator.Play (value);
		}
		
		/// <summary>
		/// Plays group 3 with the Equal ignore type, with no callback and no change to isAnimating.
		/// </summary>
		private void ToggleThree(bool value, EventDelegate.Callback callback)
		{
			uiTweenAnimator.resetOnPlay = false;
			uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.Equal;
			uiTweenAnimator.tweenGroup = 3;
			uiTweenAnimator.Play (value);
		}

		/// <summary>
		/// Also registered with the notification observer in Init, so it reruns on notification
		/// updates.
		/// </summary>
		private void UpdateTips()
		{
			NotificationsObserver.instance.SetNotificationShow (gameObject);
		}
		
		#region Vertical
		/// <summary>
		/// Hides the whole HUD first. The room model is prepared only once the state is Shotting.
		/// </summary>
		public void OnTakePhotographReady_Vertical()
		{
            isShottingHorizontal = false;
            UIGuildNotify.Instance.Cancel();
            SetOuterState (OuterState.Animating);
            ToggleTotal (false, false, delegate() {
				    SetOuterState (OuterState.Shotting);
					ModelsManager.Instance.CurrentRoomModel.TakePhotographReady_Vertical();
				});
		}
		
		public void OnTakePhotographShot_Vertical()
		{
			ModelsManager.Instance.CurrentRoomModel.TakePhotographShot_Vertical();
            ShotButton.PlayReversed();

            UIScreenController.Instance.PushPopup("BuildSharePopup");
		}
		
		/// <summary>
		/// Shows the HUD again after photo mode. The state returns to Normal only when the tween
		/// finishes.
		/// </summary>
		public void OnTakePhotographEnd_Vertical()
		{
            RefreshGuild();
            ShotButton.PlayReversed();
			ModelsManager.Instance.CurrentRoomModel.TakePhotographEnd_Vertical();
			ToggleTotal (true, false, delegate {
				SetOuterState(OuterState.Normal); 
			});
		}
		#endregion
		
		
		#region Horizontal
		/// <summary>
		/// Same sequence as the vertical version, with the orientation recorded for GainFocus.
		/// </summary>
		public void OnTakePhotographReady_Horizontal()
		{
            isShottingHorizontal = true;

			UIGuildNotify.Instance.Cancel();
			SetOuterState (OuterState.Animating);
            ToggleTotal (false, false, delegate() {
				SetOuterState (OuterState.Shotting);
				ModelsManager.Instance.CurrentRoomModel.TakePhotographReady_Horizontal();
			});
		}

		public void OnTakePhotographShot_Horizontal()
		{
			ModelsManager.Instance.CurrentRoomModel.TakePhotographShot_Horizontal();
			UIScreenController.Instance.PushPopup("BuildSharePopup");
		}

		public void OnTakePhotographEnd_Horizontal()
		{
            RefreshGuild();
            ShotButton.PlayReversed();
            ModelsManager.Instance.CurrentRoomModel.TakePhotographEnd_Horizontal();
			ToggleTotal (true, false, delegate {
				SetOuterState(OuterState.Normal);
			});
		}
		#endregion
	}
}
