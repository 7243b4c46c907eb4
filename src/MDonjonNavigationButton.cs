/*
 * On Start, points the previous and next buttons' UIButtonMessage at the
 * MDonjonCreateGameFacebookFriends found among this object's parents, so their click messages
 * reach that component.
 */
using UnityEngine;

public class MDonjonNavigationButton : MonoBehaviour
{
    public UIImageButtonCustom buttonPrevious;

    public UIImageButtonCustom buttonNext;

    private void Start()
    {
        buttonPrevious.GetComponent<UIButtonMessage>().target = ObjectHelper.FindInParents<MDonjonCreateGameFacebookFriends>(base.gameObject).gameObject;
        buttonNext.GetComponent<UIButtonMessage>().target = ObjectHelper.FindInParents<MDonjonCreateGameFacebookFriends>(base.gameObject).gameObject;
    }
}
