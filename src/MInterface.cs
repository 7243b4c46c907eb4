/*
 * Base screen for derived menus: showing activates the GameObject and its children, hiding
 * deactivates the object alone, and isVisible reads its active state.
 */
using UnityEngine;

public class MInterface : MonoBehaviour
{
    public virtual void showInterface()
    {
        ObjectHelper.SetActive(gameObject, true);
        ObjectHelper.SetActiveChildren(gameObject, true);
    }

    public virtual void hideInterface()
    {
        ObjectHelper.SetActive(gameObject, false);
    }

    public bool isVisible()
    {
        return ObjectHelper.GetActive(gameObject);
    }
}
