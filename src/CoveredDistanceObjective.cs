/*
 * Reports the distance covered so far as this donjon challenge objective's value.
 */
using brasatia.donjon.objectives;

public class CoveredDistanceObjective : DonjonChallengeObjective {
    public float getValue() {
        return CoveredDistanceComputer.Distance;
    }
}
