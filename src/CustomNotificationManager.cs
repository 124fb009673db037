using System;
using UnityEngine;

public class CustomNotificationManager : MonoBehaviour
{
    private static CustomNotificationManager instance;
    public static CustomNotificationManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "NotificationManager";
                instance = obj.AddComponent<CustomNotificationManager>();
                DontDestroyOnLoad(obj);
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
