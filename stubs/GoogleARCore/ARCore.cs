// Stand-in for the ARCore SDK for Unity: the session status and the planes that the device
// reports are set by the host, and a screen tap is cast onto those planes. There are no feature
// points here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleARCore
{
    public enum SessionStatus
    {
        None,
        Initializing,
        Tracking,
        LostTracking,
        NotTracking,
        FatalError = 100,
        ErrorPermissionNotGranted
    }

    public static class SessionStatusExtensions
    {
        public static bool IsError(this SessionStatus status)
        {
            return status >= SessionStatus.FatalError;
        }
    }

    public enum TrackingState
    {
        Tracking,
        Paused,
        Stopped
    }

    public enum TrackableQueryFilter
    {
        All
    }

    [Flags]
    public enum TrackableHitFlags
    {
        None = 0,
        PlaneWithinPolygon = 1,
        FeaturePointWithSurfaceNormal = 2
    }

    public static class Session
    {
        /// <summary>Set by the host.</summary>
        public static SessionStatus Status = SessionStatus.None;

        /// <summary>What the device has found, added by the host.</summary>
        public static readonly List<Trackable> reportedTrackables = new List<Trackable>();

        public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter) where T : Trackable
        {
            trackables.Clear();
            trackables.AddRange(reportedTrackables.OfType<T>());
        }
    }

    public abstract class Trackable
    {
        public TrackingState TrackingState = TrackingState.Tracking;

        /// <summary>
        /// Makes an anchor on a new scene object at the pose.
        /// </summary>
        public Anchor CreateAnchor(Pose pose)
        {
            var anchor = new GameObject("Anchor").AddComponent<Anchor>();
            anchor.transform.position = pose.position;
            anchor.transform.rotation = pose.rotation;
            return anchor;
        }
    }

    public class Anchor : MonoBehaviour
    {
    }

    /// <summary>
    /// A flat surface: its centre pose, with the plane's normal along the pose's up, and its
    /// size along the pose's x and z.
    /// </summary>
    public class DetectedPlane : Trackable
    {
        public readonly Pose CenterPose;
        public readonly float ExtentX;
        public readonly float ExtentZ;

        public DetectedPlane(Pose centerPose, float extentX, float extentZ)
        {
            CenterPose = centerPose;
            ExtentX = extentX;
            ExtentZ = extentZ;
        }
    }

    public struct TrackableHit
    {
        internal TrackableHit(Pose pose, Trackable trackable, TrackableHitFlags flags)
        {
            Pose = pose;
            Trackable = trackable;
            Flags = flags;
        }

        public Pose Pose { get; }
        public Trackable Trackable { get; }
        public TrackableHitFlags Flags { get; }
    }

    public static class Frame
    {
        /// <summary>
        /// Casts a ray from the phone's camera, a pinhole with a 60 degree vertical field of view,
        /// through screen pixel (x, y) onto the tracked planes, from either side, and answers the
        /// nearest hit.
        /// </summary>
        public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult)
        {
            hitResult = default(TrackableHit);
            var eye = UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault();
            if (eye == null || (filter & TrackableHitFlags.PlaneWithinPolygon) == 0)
            {
                return false;
            }
            var tan = (float)Math.Tan(Math.PI / 6);
            var ray = eye.transform.rotation * new Vector3(
                (2 * x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * y / Screen.height - 1) * tan, 1);
            var origin = eye.transform.position;
            var nearest = float.MaxValue;
            foreach (var plane in Session.reportedTrackables.OfType<DetectedPlane>().Where(t => t.TrackingState == TrackingState.Tracking))
            {
                var normal = plane.CenterPose.rotation * Vector3.up;
                var distance = Vector3.Dot(plane.CenterPose.position - origin, normal) / Vector3.Dot(ray, normal);
                var point = origin + ray * distance;
                var local = Quaternion.Inverse(plane.CenterPose.rotation) * (point - plane.CenterPose.position);
                if (distance > 0 && distance < nearest &&
                    Math.Abs(local.x) <= plane.ExtentX / 2 && Math.Abs(local.z) <= plane.ExtentZ / 2)
                {
                    nearest = distance;
                    hitResult = new TrackableHit(new Pose(point, plane.CenterPose.rotation), plane, TrackableHitFlags.PlaneWithinPolygon);
                }
            }
            return nearest < float.MaxValue;
        }
    }
}

namespace GoogleARCore.Examples.Common
{
    /// <summary>
    /// Draws a detected plane in the SDK; nothing is drawn here.
    /// </summary>
    public class DetectedPlaneVisualizer : MonoBehaviour
    {
    }
}
