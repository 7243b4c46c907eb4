/*
 * Positions one or two buttons on three serialized anchors: when both are shown they take the left
 * and right anchors, and when only one is shown it is centered.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/ButtonAnchorHelper")]
class ButtonAnchoringHelper : MonoBehaviour
{
    [SerializeField]
    private Transform _leftAnchor;

    [SerializeField]
    private Transform _centerAnchor;

    [SerializeField]
    private Transform _rightAnchor;

    private void place(Transform button)
    {
        button.position = _centerAnchor.position;
    }

    private void place(Transform leftButton, Transform rightButton)
    {
        leftButton.position = _leftAnchor.position;
        rightButton.position = _rightAnchor.position;
    }

    public void setup(Transform leftButton, Transform rightButton, bool showLeft, bool showRight)
    {
        if (showLeft && showRight)
        {
            place(leftButton, rightButton);
        }
        else if (showLeft)
        {
            place(leftButton);
        }
        else
        {
            // Reached whenever showLeft is false, whatever showRight is, so the right button is
            // centered even when neither button is meant to show.
            place(rightButton);
        }
    }
}
