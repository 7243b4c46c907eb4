/*
 * Marks a shield pickup of one of three types. In the editor it draws its icon and a translucent
 * blue 100 by 768 column at its x, centred on y = 0.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/Shield")]
public class DonjonShield : MonoBehaviour {
    public enum DonjonShieldType {
        TYPE_1,
        TYPE_2,
        TYPE_3
    }
    public DonjonShield.DonjonShieldType shieldType;

    public void OnDrawGizmos() {
        Gizmos.color = new Color(0f, 0f, 0.5f, 0.2f);
        Gizmos.DrawIcon(base.transform.position, "Donjon/Icons/shield.png");
        Gizmos.DrawCube(new Vector3(base.transform.position.x, 0f, 0f), new Vector3(100f, 768f, 1f));
        Gizmos.color = Color.white;
    }
}
