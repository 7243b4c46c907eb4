using UnityEngine;

public class MCoinCounter : MonoBehaviour
{
    [SerializeField]
    private UINumericText _uiNumericText;

    private int _previousValue = -1;

    public void LateUpdate()
    {
        if (MGame.runContext.coinCount == _previousValue)
        {
            return;
        }
        _uiNumericText.setValue(MGame.runContext.coinCount);
        _previousValue = MGame.runContext.coinCount;
    }
}
