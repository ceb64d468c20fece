/*
 * Forwards local notification calls to the AndroidNotificationManager singleton: one schedules a
 * notification after a delay in seconds, and the other cancels all pending ones.
 */
using UnityEngine;

public class NotificationController : INotificationData, INotificationCommand, INotificationListener
{
    public void LocalNotification(string title, string message, int seconds)
    {
        AndroidNotificationManager.Instance.ScheduleLocalNotification(title, message, seconds);
    }

    public void CancelNotifications()
    {
        AndroidNotificationManager.Instance.CancelAllLocalNotifications();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
    }

    private void Load()
    {
    }
}
