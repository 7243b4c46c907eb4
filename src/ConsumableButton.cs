/*
 * Configures a consumable button from a ButtonDisplayInfo. INVISIBLE deactivates the whole object,
 * USE shows the use component, and any other type shows the buy component, which then gets the
 * price label. An inactive button has its background and icon drawn at half alpha and its collider
 * disabled.
 */
using System.Globalization;
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Consumable Button")]
public class ConsumableButton : MonoBehaviour
{
    [SerializeField]
    private ConsumableButtonComponent _useComponent;

    [SerializeField]
    private ConsumableButtonComponent _buyComponent;

    public BoxCollider buttonCollider;

    public UISprite icon;

    private void setState(bool iActivated, ConsumableButtonComponent button)
    {
        button.setBgAlpha(iActivated ? 1.0f : 0.5f);

        icon.alpha = iActivated ? 1.0f : 0.5f;
    }

    public void setup(ButtonDisplayInfo displayInfo)
    {
        if (displayInfo.type == ButtonDisplayInfo.GameEndButtonType.INVISIBLE)
        {
            gameObject.SetActive(false);
            return;
        }

        ConsumableButtonComponent button;
        if (displayInfo.type == ButtonDisplayInfo.GameEndButtonType.USE)
        {
            // Only the buy component is null-checked, so a use-only button may leave it
            // unassigned; the use component must always be set.
            if (_buyComponent != null)
            {
                _buyComponent.gameObject.SetActive(false);
            }
            button = _useComponent;
        }
        else
        {
            _useComponent.gameObject.SetActive(false);
            button = _buyComponent;
        }
        // Reactivates the root in case an earlier INVISIBLE setup turned it off.
        gameObject.SetActive(true);
        button.gameObject.SetActive(true);
        button.setup(displayInfo);
        setState(displayInfo.activated, button);
        
        buttonCollider.enabled = displayInfo.activated;
    }
}

class ConsumableButtonComponent : MonoBehaviour
{
    [SerializeField]
    public UISprite background;

    [SerializeField]
    public UILabel label;

    public void setBgAlpha(float alpha)
    {
        background.alpha = alpha;
    }

    public void setup(ButtonDisplayInfo displayInfo)
    {
        // The invariant culture keeps the price text the same on every device locale.
        label.text = displayInfo.price.ToString(CultureInfo.InvariantCulture);
    }
}
