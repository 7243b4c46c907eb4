/*
 * Places the blocs of a floor transition and returns the jump elements to use. setupStart places
 * the start bloc at the current bloc's left border and makes it current. It places any
 * complementary bloc to the start bloc's left and shows the coming floor number. setupEnd places
 * the end bloc as the next bloc. Both choose one collider set by direction.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Decors/Transition decor")]
public class TransitionDecor : MonoBehaviour {
    [System.Serializable]
    public class TransitionDecorColliders {
        public TransitionJumpElement[] startingBoxColliders;
        public TransitionJumpElement[] endingBoxColliders;
    }

    private const int COLLIDER_ARRAY_INDEX_FLOOR_UP = 0;
    private const int COLLIDER_ARRAY_INDEX_FLOOR_DOWN = 1;
    [SerializeField]
    private BlocComponent m_blocTransitionStart;
    [SerializeField]
    private BlocComponent m_blocTransitionEnd;
    [SerializeField]
    private BlocComponent m_blocComplementary;
    [SerializeField]
    private exSpriteFont m_spriteFloorLevel;
    [SerializeField]
    private TransitionDecor.TransitionDecorColliders[] _colliders;

    public void init() {
        this.m_blocTransitionStart.init();
        this.m_blocTransitionEnd.init();
        if (this.m_blocComplementary != null) {
            this.m_blocComplementary.init();
        }
    }

    public TransitionJumpElement[] setupEnd(int nextFloorDirection) {
        BlocLayout.PlaceNextBloc(this.m_blocTransitionEnd);
        var colliderArrayIndex = this.getColliderArrayIndex(nextFloorDirection);
        return this._colliders[colliderArrayIndex].endingBoxColliders;
    }

    private int getColliderArrayIndex(int nextFloorDirection) {
        // A positive direction gives 0; zero or negative gives 1; with one set the index is always
        // 0.
        var num = (nextFloorDirection <= 0) ? 1 : 0;
        if (this._colliders.Length == 1) {
            num = 0;
        }
        return num;
    }

    public TransitionJumpElement[] setupStart(int nextFloorDirection) {
        BlocLayout.PlaceBloc(this.m_blocTransitionStart, BlocLayout.CurrentBloc.LeftBorder);
        BlocLayout.CurrentBloc = this.m_blocTransitionStart;
        if (this.m_blocComplementary != null) {
            BlocLayout.PlaceBloc(this.m_blocComplementary, BlocLayout.CurrentBloc.LeftBorder - this.m_blocComplementary.Width);
        }
        // Shows LevelIndex + 1; for example, LevelIndex 2 displays "3".
        this.m_spriteFloorLevel.text = (StandardRunDecorSectionFactory.LevelIndex + 1).ToString();
        var colliderArrayIndex = this.getColliderArrayIndex(nextFloorDirection);
        return this._colliders[colliderArrayIndex].startingBoxColliders;
    }

    public float getLeft() {
        return this.m_blocTransitionEnd.LeftBorder;
    }
}
