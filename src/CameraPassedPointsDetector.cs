/*
 * Fires callbacks once the camera has scrolled past registered X positions. Each LateUpdate finds
 * the left edge of a view centred on this object's X, runs every entry whose X is left of that
 * edge, and drops it. Entries are matched by value, so unregistering with the same X and callback
 * removes a registered entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BrasaTia/Camera/CameraPassedPointsDetector")]
public class CameraPassedPointsDetector : SingletonMonoBehaviour<CameraPassedPointsDetector>
{
    private class ReferencePointAction
    {
        public float CameraBounds;
        public Action callback;

        public ReferencePointAction(float x, Action callback)
        {
            this.CameraBounds = x;
            this.callback = callback;
        }

        /// <summary>
        /// Two entries are equal when their X values and callbacks compare equal. This lets
        /// unregister build a fresh entry and still find the stored one.
        /// </summary>
        public bool Equals(ReferencePointAction other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.CameraBounds.Equals( CameraBounds) && Equals(other.callback, callback);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (ReferencePointAction)) return false;
            return Equals((ReferencePointAction) obj);
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal entries hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (CameraBounds.GetHashCode()*397) ^ (callback != null ? callback.GetHashCode() : 0);
            }
        }
    }

    private List<ReferencePointAction> toCheck = new List<ReferencePointAction>();

    public void registerPassedVisiblePoint(float x, Action callback)
    {
        toCheck.Add(new ReferencePointAction(x, callback));
    }
    
    public void unregisterPassedVisiblePoint(float x, Action callback)
    {
        toCheck.Remove(new ReferencePointAction(x, callback));
    }

    public void LateUpdate()
    {
        // Example: camera x 1000 and width 1136 give an edge of 432, so a point at 400 fires.
        float limitX = transform.position.x - UIManager.VirtualScreenSize.x / 2;

        // Iterating backward keeps removals from skipping entries. Remove deletes the first entry
        // equal to the fired one.
        for (int i = toCheck.Count - 1; i >= 0; --i)
        {
            ReferencePointAction referencePointAction = toCheck[i];
            if (referencePointAction.CameraBounds < limitX)
            {
                referencePointAction.callback();
                toCheck.Remove(referencePointAction);
            }
                
        }
    }

    public void clear()
    {
        toCheck.Clear();
    }
}
