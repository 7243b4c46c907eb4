/*
 * On any trigger entry, sends the configured message name to the configured target object.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/Trigger")]
internal class DonjonTrigger : MonoBehaviour {
    [SerializeField]
    private GameObject eventTarget;
    [SerializeField]
    private string eventName;

    public void OnTriggerEnter() {
        this.eventTarget.SendMessage(this.eventName);
    }
}
