/*
 * Gives one countdown per name: an existing game object with that name is reused, otherwise a new
 * one under the game manager gets a fresh TimeManager.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TimeManagerWrapper : MonoBehaviour {

    public TimeManager CreateNewTimeManager(string name, TimeSpan time, UnityAction<string> _method, bool writeInSave = true)
    {
        GameObject timerObject = GameObject.Find(name);
        if (timerObject)
        {
            // The found timer is returned as is; the new length and callback are not applied.
            return timerObject.GetComponent<TimeManager>();
        }
        else
        {
            timerObject = new GameObject(name);
            timerObject.transform.SetParent(Singleton<GameManager>.Instance.transform, false);
            TimeManager timeManager = timerObject.AddComponent<TimeManager>();
            timeManager.Init(name, time, _method, writeInSave);
            return timeManager;
        }
        
    }
	
}
