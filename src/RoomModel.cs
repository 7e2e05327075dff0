/*
 * Room model holding its roomId and category helpers, plus photograph steps: Ready sets portrait
 * or landscape-left orientation, Shot captures the screen to Photograph.png under
 * persistentDataPath, and either End restores portrait.
 */
using System.IO;
using UnityEngine;

namespace Cultivate
{
	public class RoomModel : MonoBehaviour
	{
		public int roomId;
		public FurnitureModelHelper[] helpers;

		public void TakePhotographReady_Vertical() => Screen.orientation = ScreenOrientation.Portrait;
		public void TakePhotographReady_Horizontal() => Screen.orientation = ScreenOrientation.LandscapeLeft;
		public void TakePhotographShot_Vertical() => ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Photograph.png"));
		public void TakePhotographShot_Horizontal() => TakePhotographShot_Vertical();
		public void TakePhotographEnd_Vertical() => Screen.orientation = ScreenOrientation.Portrait;
		public void TakePhotographEnd_Horizontal() => TakePhotographEnd_Vertical();
	}
}
