// Stands in for the Vuforia SDK: image targets whose found/lost state the host reports, and the handlers they call.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        private readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();
        private Status mStatus = Status.UNKNOWN;

        // The target's name in the data set (set by the host).
        public string TrackableName { get; set; }


        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!mHandlers.Contains(handler)) mHandlers.Add(handler);
        }

        // Host side: the tracker reports this target's status; handlers hear of every change.
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = mStatus;
            if (previous == newStatus) return;
            mStatus = newStatus;
            Host.Record("target " + TrackableName + ": " + newStatus);
            foreach (ITrackableEventHandler handler in mHandlers.ToArray())
                handler.OnTrackableStateChanged(previous, newStatus);
        }

        public void SetFound() { OnTrackerUpdate(Status.TRACKED); }

        public void SetLost() { OnTrackerUpdate(Status.NOT_FOUND); }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        private Vector2 mSize;

        // The printed size of the page.
        public Vector2 GetSize() { return mSize; }

        // Host side: sets the printed size.
        public void SetSize(Vector2 size) { mSize = size; }
    }
}

namespace Qualcomm.Vuforia.UnityExtensions
{
    // The SDK's older namespace, still imported by some scripts; a namespace needs a type to exist.
    internal class NamespaceMarker { }
}
