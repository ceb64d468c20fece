/// <summary>
/// Schedules a local notification after a delay in seconds, or cancels all of them.
/// </summary>
public interface INotificationCommand {
	void LocalNotification(string title, string message, int seconds);
	void CancelNotifications();
}

public interface INotificationData {
}

public interface INotificationListener {
}
