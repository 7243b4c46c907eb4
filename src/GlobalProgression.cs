/// <summary>
/// Tracks quest totals and completions, reporting completion when both counts match.
/// </summary>
public struct GlobalProgression {
    public int TotalQuestCount;
    public int CompletedQuestCount;
    public GlobalProgression(int totalQuestCount, int completedQuestCount) {
        TotalQuestCount = totalQuestCount;
        this.CompletedQuestCount = completedQuestCount;
    }
    public bool IsComplete() {
        // Zero of zero counts as complete, but six of five does not.
        return this.CompletedQuestCount == TotalQuestCount;
    }
}
