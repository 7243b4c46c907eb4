/*
 * Makes the active runner's sprite blink between full and 30 percent opacity for about the given
 * duration, then restores full opacity and invokes the callback.
 */
using UnityEngine;
using System.Collections;

public class RunnerInvicibility : MonoBehaviour
{
    public void startInvicibility(float duration, System.Action endAction)
    {
        StartCoroutine(startInvicibilityCoroutine(duration, endAction));
    }

    private IEnumerator startInvicibilityCoroutine(float duration, System.Action endAction)
    {
        Color fullColor = new Color(1f, 1f, 1f, 1f);
        Color halfColor = new Color(1f, 1f, 1f, 0.3f);
        float blinkDuration = 0.15f;
        // Each pass takes 0.3 seconds and the count rounds up: a duration of 2 gives 2 / 0.3 =
        // 6.67, so seven passes lasting 2.1 seconds.
        for (int i=0;i<duration / (blinkDuration * 2);i++)
        {
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.Runner.spriteRunner.color = fullColor;
            yield return new WaitForSeconds(blinkDuration);
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.Runner.spriteRunner.color = halfColor;
            yield return new WaitForSeconds(blinkDuration);
        }
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.Runner.spriteRunner.color = fullColor;
        endAction.Invoke();
    }
}
