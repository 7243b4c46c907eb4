using UnityEngine;

/// <summary>
/// Put on an entity group holding coins: tells CoinRestrictionEntityFilter for which heroes the group
/// may still spawn while an avoid-coins mission runs.
/// </summary>
public class CoinsEntityGroupParameter : MonoBehaviour
{
    public enum RunWithoutCoinRestriction
    {
        NO_RESTRICTION,
        NEVER,
        ALLOW_FOR_KNIGHT,
        ALLOW_FOR_WIZARD,
        ALLOW_FOR_ARCHER,
        ALLOW_FOR_KNIGHT_WIZARD,
        ALLOW_FOR_KNIGHT_ARCHER,
        ALLOW_FOR_WIZARD_ARCHER
    }

    public RunWithoutCoinRestriction runWithoutCoinRestriction;
}
