using UnityEngine;

using brasatia.statistics.core;

internal class WizardFlightTracker
{
    private int previousDistance;

    public WizardFlightTracker()
    {
    }

    /// <summary>
    /// Fire the (brasatia specific) event WIZARD_DELTA_DISTANCE_FLOWN when the wizard is flying.
    /// This allows to track the delta distance statistic as enemy interactions do in a proper way.
    /// </summary>
    /// <param name="state"></param>
    public void OnWizardStateChanged(WizardManager.WizardState state)
    {
        if (state == WizardManager.WizardState.STATE_FALLING || state == WizardManager.WizardState.STATE_FLYING)
        {
            int newDistance = CoveredDistanceComputer.Distance;
            int deltaDistance = newDistance - previousDistance;
            if (deltaDistance > 0)
            {
                StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.WIZARD_DELTA_DISTANCE_FLOWN, deltaDistance);
            }
        }
        previousDistance = CoveredDistanceComputer.Distance;
    }
}
