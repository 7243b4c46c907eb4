/*
 * In Start, both buttons' UIButtonMessage targets are set to the GameObject of the nearest
 * MLeaderboardInviteFriends among this object's parents, so their clicks are sent there.
 */
using UnityEngine;

public class MLeaderboardNavigationButton : MonoBehaviour
{
    public UIImageButtonCustom buttonPrevious;
    public UIImageButtonCustom buttonNext;

    void Start() {
        buttonPrevious.GetComponent<UIButtonMessage>().target = ObjectHelper.FindInParents<MLeaderboardInviteFriends>(gameObject).gameObject;
        buttonNext.GetComponent<UIButtonMessage>().target = ObjectHelper.FindInParents<MLeaderboardInviteFriends>(gameObject).gameObject;
    }
}
