/*
 * Supplies standard-run sections, alternating floor and transition and starting with a floor after
 * reset. A transition from top or bottom always returns to the middle. From the middle it goes up
 * or down per floorDirection, or at random. A floor is the FloorManager component matching the
 * current level. Example with UP: floor MIDDLE (LevelIndex 1), transition to TOP, floor TOP (2),
 * transition to MIDDLE, floor MIDDLE (3).
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Decors/StandardRun Decor Section Factory")]
public class StandardRunDecorSectionFactory : DecorSectionFactory {
    public enum FloorDirection {
        RANDOM,
        UP,
        DOWN
    }
    public enum SectionType {
        FLOOR,
        TRANSITION
    }
    /// <summary>
    /// Static and read by TransitionDecor to show the floor number; reset sets it back to 0.
    /// </summary>
    public static int LevelIndex = 0;
    public StandardRunDecorSectionFactory.FloorDirection floorDirection;
    private StandardRunDecorSectionFactory.SectionType sectionType;
    /// <summary>
    /// Holds the level of the floor last produced; createTransition moves it to the next level.
    /// </summary>
    private FloorLevel lastFloorLevel = FloorLevel.LEVEL_MIDDLE;

    public override DecorSection getNextSection() {
        if (this.sectionType == StandardRunDecorSectionFactory.SectionType.FLOOR) {
            this.sectionType = StandardRunDecorSectionFactory.SectionType.TRANSITION;
            return createFloor();
        }
        this.sectionType = StandardRunDecorSectionFactory.SectionType.FLOOR;
        return createTransition();
    }

    private DecorSection createTransition() {
        FloorLevel lastFloorLevel;
        if (this.lastFloorLevel == FloorLevel.LEVEL_BOTTOM || this.lastFloorLevel == FloorLevel.LEVEL_TOP) {
            lastFloorLevel = FloorLevel.LEVEL_MIDDLE;
        } else if (this.floorDirection == StandardRunDecorSectionFactory.FloorDirection.UP) {
            lastFloorLevel = FloorLevel.LEVEL_TOP;
        } else if (this.floorDirection == StandardRunDecorSectionFactory.FloorDirection.DOWN) {
            lastFloorLevel = FloorLevel.LEVEL_BOTTOM;
        } else {
            // RandomBoolean false gives LEVEL_TOP; true gives LEVEL_BOTTOM.
            lastFloorLevel = (!RandomUtility.RandomBoolean()) ? FloorLevel.LEVEL_TOP : FloorLevel.LEVEL_BOTTOM;
        }
        var component = base.GetComponent<DecorTransitionManager>();
        // Receives the old level first and the new level second; the field is updated only
        // afterwards.
        component.setup(this.lastFloorLevel, lastFloorLevel);
        this.lastFloorLevel = lastFloorLevel;
        return component;
    }

    private DecorSection createFloor() {
        // Incremented before the floor is returned, so the first floor after reset makes it 1.
        StandardRunDecorSectionFactory.LevelIndex++;
        var floorManager = getFloorManager();
        floorManager.enabled = true;
        return floorManager;
    }

    private FloorManager getFloorManager() {
        var array = base.GetComponents<FloorManager>();
        for (int i = 0; i < array.Length; i++) {
            var floorManager = array[i];
            if (floorManager.floorNumber == this.lastFloorLevel) {
                return floorManager;
            }
        }
        // Thrown when no FloorManager on this object has a floorNumber equal to the current level.
        throw new System.Exception();
    }

    public override void reset() {
        LevelIndex = 0;
        this.lastFloorLevel = FloorLevel.LEVEL_MIDDLE;
        // FLOOR makes the next getNextSection return a floor again.
        this.sectionType = StandardRunDecorSectionFactory.SectionType.FLOOR;
        var array = base.GetComponents<FloorManager>();
        for (int i = 0; i < array.Length; i++) {
            var floorManager = array[i];
            floorManager.resetFloorRandom();
        }
    }
}
