/*
 * Passes the game's analytics calls on to GameAnalytics: purchases, design events with or without
 * a value, and level progression. The SDK start and rich event tracking do nothing, and the
 * conversion data callback only prints what it receives.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;


public class AnalyticsManager : MonoBehaviour, ICustomAnalytics {
	
	public void NewBusinessEventGooglePlay(string currency, int amount, 
		string itemType, string itemId, string cartType, string receipt,
		string signature){
		GameAnalytics.NewBusinessEventGooglePlay (currency, amount, itemType, 
			itemId, cartType, receipt, signature);
	}
	
	public void NewDesignEvent(string message){
		GameAnalytics.NewDesignEvent (message);
	}
	
	public void NewDesignEvent(string message, float value){
		GameAnalytics.NewDesignEvent (message, value);
	}
	
	public void NewProgressionEvent(LevelStatus levelStatus, string levelName){
		// The status is cast by number, so LevelStatus must list its values in the same order as
		// GAProgressionStatus.
		GameAnalytics.NewProgressionEvent((GameAnalyticsSDK.GAProgressionStatus)levelStatus, levelName);
	}
	
	public void InitializeSDK() {

	}

	/**
	 * Called when response is received with conversion data
	 */
	public void didReceiveConversionData(string conversionData) {
		print ("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
	}

	public void TrackRichEvent (string eventName, Dictionary<string, string> purchaseEvent)
	{
	}
}
