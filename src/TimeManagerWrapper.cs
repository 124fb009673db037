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
        GameObject temp = GameObject.Find(name);
        if (temp)
        {
            // The found timer is returned as is; the new length and callback are not applied.
            return temp.GetComponent<TimeManager>();
        }
        else
        {
            temp = new GameObject(name);
            temp.transform.SetParent(Singleton<GameManager>.Instance.transform, false);
            TimeManager r = temp.AddComponent<TimeManager>();
            r.Init(name, time, _method, writeInSave);
            return r;
        }
        
    }
	
}
