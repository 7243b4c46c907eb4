/*
 * Draws editor gizmos for the dragon's start and end triggers: an icon 384 units above each and a
 * translucent red 100 by 768 box centred on it.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/Dragon")]
public class DonjonDragon : MonoBehaviour {
    public void OnDrawGizmos() {
        Gizmos.color = new Color(r: 1f, g: 0f, b: 0f, a: 0.2f);
        Gizmos.DrawIcon(transform.Find("StartTrigger").position + new Vector3(0f, 384f, 0f), "Donjon/Icons/dragon-start.png");
        Gizmos.DrawCube(transform.Find("StartTrigger").position, new Vector3(100f, 768f, 1f));
        Gizmos.DrawIcon(transform.Find("EndTrigger").position + new Vector3(0f, 384f, 0f), "Donjon/Icons/dragon-end.png");
        Gizmos.DrawCube(transform.Find("EndTrigger").position, new Vector3(100f, 768f, 1f));
        // Restores white so gizmos drawn afterwards are not tinted.
        Gizmos.color = Color.white;
    }
}
