/*
 * Gives callers a single notification manager, created on first access of Instance on a new
 * GameObject that persists across scene loads.
 */
using System;
using UnityEngine;

public class CustomNotificationManager : MonoBehaviour
{
    private static CustomNotificationManager instance;
    public static CustomNotificationManager Instance
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, so a new one is then
            // created.
            if (instance == null)
            {
                GameObject managerObject = new GameObject();
                managerObject.name = "NotificationManager";
                instance = managerObject.AddComponent<CustomNotificationManager>();
                DontDestroyOnLoad(managerObject);
            }

            return instance;
        }
    }

    public void AddNotification(string title, string body, TimeSpan time)
    {
    }

    public void CancelAll()
    {
    }

    public void RequestNotificationPermission()
    {
    }
}
