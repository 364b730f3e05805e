// Stand-in for Stan's Assets (Android Native) AndroidNotificationManager and AndroidNotificationBuilder: local
// notifications are logged and kept in Scheduled (ids count up from 1); nothing is posted, so title, icon and
// vibration are not kept.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
	public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();
	int lastId;

	public int GetNextId { get { return ++lastId; } }

	public void ScheduleLocalNotification(AndroidNotificationBuilder builder)
	{
		Debug.Log("AndroidNotificationManager.ScheduleLocalNotification " + builder.Id + " in " + builder.Time + " s: " + builder.Message);
		Scheduled.Add(builder);
	}

	public void CancelAllLocalNotifications()
	{
		Debug.Log("AndroidNotificationManager.CancelAllLocalNotifications");
		Scheduled.Clear();
	}
}

public class AndroidNotificationBuilder
{
	public AndroidNotificationBuilder(int id, string title, string message, int time) { Id = id; Message = message; Time = time; }

	public int Id { get; private set; }
	public string Message { get; private set; }
	public int Time { get; private set; }

	public void SetIconName(string name) { }
	public void SetVibration(bool vibrate) { }
}
