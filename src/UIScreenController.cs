/*
 * Controls one current screen with a stack of popups above it; Top is the last popup, or the
 * current screen when none is open. Awake registers Instance and Start initialises every screen
 * and shows the first. A queued popup waits while any popup is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
	public class UIScreenController : MonoBehaviour
	{
		public static UIScreenController Instance;

		[SerializeField]
		private UIBaseScreen[] screens;

		private UIBaseScreen current;
		private readonly List<UIBaseScreen> popups = new List<UIBaseScreen>();
		private readonly Queue<string> queuedPopups = new Queue<string>();

		private UIBaseScreen Top => popups.Count > 0 ? popups[popups.Count - 1] : current;

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			foreach (UIBaseScreen screen in screens)
			{
				screen.Init();
			}
			current = screens[0];
			current.Show();
		}

		private UIBaseScreen Find(string name) => Array.Find(screens, screen => screen.gameObject.name == name);

		public void ShowScreen(string name)
		{
			current.Hide();
			current = Find(name);
			current.Show();
		}

		public void PushPopup(string name)
		{
			Top.LooseFocus();
			popups.Add(Find(name));
			Top.Show();
		}

		public void QueuePopup(string name)
		{
			if (popups.Count == 0)
			{
				PushPopup(name);
			}
			else
			{
				queuedPopups.Enqueue(name);
			}
		}

		public void ClosePopup()
		{
			Top.Hide();
			// Needs an open popup: otherwise Top is the screen and RemoveAt(-1) throws.
			popups.RemoveAt(popups.Count - 1);
			if (popups.Count == 0 && queuedPopups.Count > 0)
			{
				// A queued popup replaces the closed last one, so the screen below is not given
				// focus.
				popups.Add(Find(queuedPopups.Dequeue()));
				Top.Show();
			}
			else
			{
				Top.GainFocus();
			}
		}

		public int UIRootHeight() => Screen.height;
	}
}
