/*
 * Runs one persistent manager that schedules and cancels device local notifications by integer id.
 * AddLocalPush turns a target DateTime into a seconds-from-now delay before scheduling it. The
 * reset path cancels ids 1 through 5. Setting or clearing the stored turn notification, calling
 * Initial, and resuming after a long pause all run that reset.
 */
using Evvezo.Utils;
using System;
using UnityEngine;

public class LocalPushManager : SingletonMono<LocalPushManager>
{
	private LocalPushCustomInfo turnNotification;

	private float startPauseTime;

	private string tokenDevice = string.Empty;

	public string TokenDevice
	{
		get
		{
			return this.tokenDevice;
		}
	}

	private void Start()
	{
		// Keeps this object, along with its pause timestamp and stored turn notification, alive
		// across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public void Initial()
	{
		this.ResetQueueLocalPush();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			this.startPauseTime = Time.realtimeSinceStartup;
		}
		else if (Time.realtimeSinceStartup - this.startPauseTime > 120f)
		{
			// A reset happens only when the pause lasted more than 120 seconds; for example,
			// pausing at 300 and resuming at 450 gives 150.
			this.ResetQueueLocalPush();
		}
	}

	public void ResetQueueLocalPush()
	{
		this.RemoveAllPush();
	}

	public void AddLocalPush(string text, DateTime datetime, string caption, int id)
	{
		// Any pending notification with this id is cancelled before a new one is scheduled under
		// the same id.
		LocalNotification.CancelNotification(id);
		DateTime now = DateTime.Now;

		long ticksFromNow = datetime.Ticks - now.Ticks;
		// Ticks are 100 ns, so dividing by TicksPerSecond gives whole seconds from now. For example,
		// 90 minutes ahead gives 5400, and a past datetime gives a negative delay.
		long secondsFromNow = ticksFromNow / TimeSpan.TicksPerSecond;
		Debug.LogError("Add Local Push:" + text + "," + datetime.ToString());
		LocalNotification.SendNotification(id, secondsFromNow, caption, text, new Color32(byte.MaxValue, 68, 68, byte.MaxValue), true, true, true, "drawable/app_icon", LocalNotification.NotificationExecuteMode.ExactAndAllowWhileIdle);
	}

	public void RemoveAllPush()
	{
		LocalNotification.CancelNotification(1);
		LocalNotification.CancelNotification(2);
		LocalNotification.CancelNotification(3);
		LocalNotification.CancelNotification(4);
		LocalNotification.CancelNotification(5);
	}

	public void RemoveTurnNotification()
	{
		if (this.turnNotification != null)
		{
			this.turnNotification = null;
		}
		this.ResetQueueLocalPush();
	}

	public void SetTurnNotification(DateTime datetime, string text)
	{
		if (this.turnNotification == null)
		{
			// The info object is created only once and then reused, so its fields are overwritten
			// on every call.
			this.turnNotification = new LocalPushCustomInfo(datetime.Ticks, text);
		}
		this.turnNotification.timePush = datetime.Ticks;
		this.turnNotification.text = text;
		this.ResetQueueLocalPush();
	}

	public void SetInactiveRewardNotification(DateTime datetime, string text)
	{
	}

	public void CancelLocalPush(int id)
	{
		LocalNotification.CancelNotification(id);
	}
}
