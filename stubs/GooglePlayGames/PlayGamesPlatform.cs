// Stand-in for Google Play Games for Unity (GooglePlayGames): PlayGamesPlatform.Activate makes it Unity's Social
// platform; it signs in a local player, logs scores, achievements and events, and shows nothing.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public interface IEventsClient
    {
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }

    public class PlayGamesPlatform : Local
    {
        sealed class EventsClient : IEventsClient
        {
            public void IncrementEvent(string eventId, uint stepsToIncrement)
            {
                Debug.Log("Play Games: event " + eventId + " +" + stepsToIncrement);
            }
        }

        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        PlayGamesPlatform() : base("Play Games") { Events = new EventsClient(); }

        public IEventsClient Events { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("Play Games: activated as the Social platform");
            return Instance;
        }
    }
}
