/*
 * Holds witch speed and apparition settings. In the editor it draws 100 by 768 columns at the
 * witch's x and at the warning and alert distances to its left, measured in 1024-unit screen
 * widths.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/Witch")]
public class DonjonWitch : MonoBehaviour {
    public const int SCREEN_WIDTH = 1024;
    public float speed = 1f;
    public float followingSpeed = 1f;
    public float alertApparitionFactor = 2f;
    public float warningApparitionFactor = 4.5f;

    public void onWhiteWarningTrigger() {
    }

    public void onRedWarningTrigger() {
    }

    public void onApparitionTrigger() {
    }

    public void OnDrawGizmos() {
        Gizmos.color = new Color(0f, 0.5f, 0f, 0.2f);
        // Example: warningApparitionFactor 4.5 puts the warning icon and column 4608 units left;
        // alertApparitionFactor 2 puts the alert column 2048 units left.
        Gizmos.DrawIcon(base.transform.position + new Vector3(-SCREEN_WIDTH * this.warningApparitionFactor, 0f, 0f), "Donjon/Icons/witch-warning-white.png");
        Gizmos.DrawCube(new Vector3(base.transform.position.x - SCREEN_WIDTH * this.warningApparitionFactor, 0f, 0f), new Vector3(100f, 768f, 1f));
        Gizmos.DrawCube(new Vector3(base.transform.position.x - SCREEN_WIDTH * this.alertApparitionFactor, 0f, 0f), new Vector3(100f, 768f, 1f));
        Gizmos.DrawCube(new Vector3(base.transform.position.x, 0f, 0f), new Vector3(100f, 768f, 1f));
        Gizmos.color = Color.white;
    }
}
