// Stand-in for the ELAN local-notification plug-in's ELANManager (in ns.elanmanager, as Reminders.cs uses it): notifications
// are recorded in Scheduled (pending) and Cancelled (ids) and logged; nothing is shown. Cleared on Host.Resetting.
using System.Collections.Generic;
using UnityEngine;

namespace ns.elanmanager;

public static class ELANManager
{
    public class Notification
    {
        public int id, delaySeconds;
        public string title, message;
    }

    /// <summary>Host: the notifications sent and not cancelled.</summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();
    /// <summary>Host: the ids cancelled one by one, and those pending when all were cancelled.</summary>
    public static readonly List<int> Cancelled = new List<int>();
    static int lastId;

    static ELANManager() { Host.Resetting += () => { Scheduled.Clear(); Cancelled.Clear(); lastId = 0; }; }

    /// <summary>Schedules a notification; returns its id (greater than 0).</summary>
    public static int SendNotification(string title, string message, int delaySeconds)
    {
        var n = new Notification { id = ++lastId, title = title, message = message, delaySeconds = delaySeconds };
        Scheduled.Add(n);
        Debug.Log("ELAN: notification " + n.id + " in " + delaySeconds + " s: " + title + " / " + message);
        return n.id;
    }

    public static void CancelLocalNotification(int id)
    {
        Cancelled.Add(id);
        Scheduled.RemoveAll(n => n.id == id);
        Debug.Log("ELAN: cancel notification " + id);
    }

    public static void CancelAllNotifications()
    {
        foreach (var n in Scheduled) Cancelled.Add(n.id);
        Scheduled.Clear();
        Debug.Log("ELAN: cancel all notifications");
    }
}
