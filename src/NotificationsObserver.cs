/*
 * Lazy singleton keeping the latest shown flag per child path. SetNotification records a path's
 * flag and then calls every registered action; SetNotificationShow applies all recorded flags to
 * the matching children under a root, skipping paths it lacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
	public class NotificationsObserver
	{
		private static NotificationsObserver _instance;
		public static NotificationsObserver instance => _instance ??= new NotificationsObserver();

		private readonly Dictionary<string, bool> notifications = new Dictionary<string, bool>();
		private Action actions;

		public void RegisterNotificationAction(Action action) => actions += action;

		public void SetNotification(string path, bool show)
		{
			notifications[path] = show;
			actions?.Invoke();
		}

		public void SetNotificationShow(GameObject root)
		{
			foreach (KeyValuePair<string, bool> notification in notifications)
			{
				root.transform.Find(notification.Key)?.gameObject.SetActive(notification.Value);
			}
		}
	}
}
