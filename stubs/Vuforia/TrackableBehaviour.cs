// Stand-in for Vuforia's TrackableBehaviour and ITrackableEventHandler: handlers register and unregister; with no
// camera the trackable is never seen, so its status never changes and no handler is ever called.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get { return name; } }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return handlers.Remove(handler); }
    }
}
