/*
 * Pushes the run's collected-coin count to a numeric text in LateUpdate, but only on frames where
 * the count has changed.
 */
using UnityEngine;

public class MCoinCounter : MonoBehaviour
{
    [SerializeField]
    private UINumericText _uiNumericText;

    /// <summary>
    /// Starts at -1 so the first LateUpdate writes the value, even a count of 0.
    /// </summary>
    private int _previousValue = -1;

    public void LateUpdate()
    {
        if (MGame.runContext.CoinsCollected == _previousValue)
        {
            return;
        }
        _uiNumericText.setValue(MGame.runContext.CoinsCollected);
        _previousValue = MGame.runContext.CoinsCollected;
    }
}
