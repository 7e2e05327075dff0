/*
 * Lazy singleton of player progress: counters start at zero, isNewPlayer and
 * shouldShowDailyLandingPopup at true, and firstInstallDate at the day Instance is first read.
 */
using System;

namespace Cultivate
{
	public class GameDataInfo
	{
		private static GameDataInfo _instance;
		public static GameDataInfo Instance => _instance ??= new GameDataInfo();

		public int gameOverScreenShowCount, mainScreenShowCount, gameOverFullAdCount, showTrialPopupCount, amountOfSliverChestsOpened, currentSideMissionSet;
		public bool tutorialCompleted, hasSubscribed, hasShowDailyLandingPopup;
		public bool isNewPlayer = true, shouldShowDailyLandingPopup = true;
		public DateTime gameOverFullAdDate, firstInstallDate = DateTime.Today;
		public Helmets.HelmType HelmetUnlockingType;
	}
}
