/*
 * Builds the single decor section used by a donjon run. setup stores the run, start offset and one
 * decor picked by id. Each getNextSection adds a new DonjonRunSection component set up with them,
 * and reset removes one.
 */
using System;
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/Donjon Decor Section factory")]
internal class DonjonDecorSectionFactory : DecorSectionFactory {
    private DonjonRun donjonRun;
    [SerializeField]
    private DecorComponent corridorDecor;
    [SerializeField]
    private DecorComponent treasureRoomDecor;
    [SerializeField]
    private DecorComponent livingRoomDecor;
    [SerializeField]
    private DecorComponent jailDecor;
    private DecorComponent decorComponent;
    private int startOffset;

    public void setup(DonjonRun donjonRun, int decorId, int startOffset) {
        this.donjonRun = donjonRun;
        this.startOffset = startOffset;
        // decorId follows the DonjonRun.Decor order, not the field order: 0 corridor, 1 treasure
        // room, 2 jail, 3 living room. Any other id throws IndexOutOfRangeException.
        this.decorComponent = new DecorComponent[]
        {
            this.corridorDecor,
            this.treasureRoomDecor,
            this.jailDecor,
            this.livingRoomDecor
        } [decorId];
    }

    public override DecorSection getNextSection() {
        var section = base.gameObject.AddComponent<DonjonRunSection>();
        section.setup(this.decorComponent, this.donjonRun, this.startOffset);
        return section;
    }

    /// <summary>
    /// Only the first DonjonRunSection found is removed.
    /// </summary>
    public override void reset() {
        var component = base.GetComponent<DonjonRunSection>();
        if (component != null) {
            // DestroyImmediate removes it at once, so LevelManager.startRun can call reset and
            // then add a new section in the same frame.
            UnityEngine.Object.DestroyImmediate(component);
        }
    }
}
