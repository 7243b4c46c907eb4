/*
 * Pooled-object base class that lets subclasses report a hit or a miss to listeners through
 * fireHitEvent and fireMissedEvent.
 */
using System;
using UnityEngine;

public abstract class HitOrMissEntity : PoolObjectScript
{
    /// <summary>
    /// Starting from empty delegates lets the fire methods run with no subscribers.
    /// </summary>
    private Action _onHit = delegate { };
    public event Action onHit
    {
        add
        {
            _onHit += value;
        }
        remove
        {
            _onHit -= value;
        }
    }

    private Action _onMissed = delegate { };
    public event Action onMissed
    {
        add
        {
            _onMissed += value;
        }
        remove
        {
            _onMissed -= value;
        }
    }

    protected void fireHitEvent()
    {
        _onHit();
    }

    protected void fireMissedEvent()
    {
        _onMissed();
    }
}
