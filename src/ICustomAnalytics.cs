/*
 * Analytics back-end contract: InitializeSDK sets up the SDK, and the other calls record design,
 * level-progress, Google Play purchase and named events with string key-value data.
 */
using System.Collections.Generic;

/// <summary>
/// A simple model class meant to create an event for rich businnes logging.
/// </summary>
public interface ICustomAnalytics
{
    void NewDesignEvent(string message);
    void NewProgressionEvent(LevelStatus levelStatus, string levelName);
    void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature);
    void InitializeSDK();
    void TrackRichEvent(string eventName, Dictionary<string, string> purchaseEvent);
}
