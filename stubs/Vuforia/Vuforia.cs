// Stand-in for the Vuforia AR SDK and the device camera that it drives. The host tells a
// trackable that the camera sees it (Track) or lost it (Lose); the trackable reports the change
// to its handlers in its next update, and Track poses the AR camera to see the target.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }

        /// <summary>The target's name in the data set; the object's name when none is set.</summary>
        public string mTrackableName;
        private readonly List<ITrackableEventHandler> m_handlers = new List<ITrackableEventHandler>();
        private Status m_status = Status.NOT_FOUND;
        private Status m_seen = Status.NOT_FOUND;

        public string TrackableName { get { return string.IsNullOrEmpty(mTrackableName) ? name : mTrackableName; } }
        public Status CurrentStatus { get { return m_status; } }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { m_handlers.Add(handler); }

        private void Update()
        {
            if (m_seen == m_status)
            {
                return;
            }
            Status previous = m_status;
            m_status = m_seen;
            foreach (ITrackableEventHandler handler in m_handlers.ToArray())
            {
                handler.OnTrackableStateChanged(previous, m_status);
            }
        }

        private static TrackableBehaviour Find(string trackableName)
        {
            foreach (GameObject root in Host.Roots)
            {
                foreach (TrackableBehaviour t in root.GetComponentsInChildren<TrackableBehaviour>())
                {
                    if (t.TrackableName == trackableName)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>The camera sees the target from distance units above it. Returns why it
        /// cannot, or null.</summary>
        public static string Track(string trackableName, float distance)
        {
            Camera camera = Camera.main;
            if (camera == null || !CameraDevice.Instance.m_started)
            {
                return "the AR camera is off";
            }
            TrackableBehaviour target = Find(trackableName);
            if (target == null)
            {
                return "no active target " + trackableName;
            }
            Transform ar = camera.transform.parent != null ? camera.transform.parent : camera.transform;
            ar.position = target.transform.position + Vector3.up * distance;
            ar.rotation = Quaternion.Euler(90, 0, 0);
            target.m_seen = Status.TRACKED;
            return null;
        }

        public static string Lose(string trackableName)
        {
            TrackableBehaviour target = Find(trackableName);
            if (target == null)
            {
                return "no active target " + trackableName;
            }
            target.m_seen = Status.NOT_FOUND;
            return null;
        }
    }

    public abstract class DataSetTrackableBehaviour : TrackableBehaviour { }

    public abstract class ImageTargetAbstractBehaviour : DataSetTrackableBehaviour { }

    public abstract class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }

    public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }

    public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }

    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }

    /// <summary>The device camera: started at launch, back-facing, and switched to the other
    /// direction only while it is stopped and deinitialised.</summary>
    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

        public static CameraDevice Instance { get; } = new CameraDevice();

        internal bool m_started = true;
        private bool m_initialised = true;
        private CameraDirection m_direction = CameraDirection.CAMERA_BACK;

        public CameraDirection GetCameraDirection() { return m_direction; }

        public bool Init(CameraDirection direction)
        {
            if (m_initialised)
            {
                return false;
            }
            m_initialised = true;
            m_direction = direction;
            return true;
        }

        public bool Deinit()
        {
            if (m_started)
            {
                return false;
            }
            m_initialised = false;
            return true;
        }

        public bool Start()
        {
            m_started = m_initialised;
            return m_started;
        }

        public bool Stop()
        {
            m_started = false;
            return true;
        }

        /// <summary>The device camera has every focus mode.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            return true;
        }
    }
}
