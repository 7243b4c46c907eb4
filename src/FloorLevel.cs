/// <summary>
/// The three heights a floor can stand at; a transition always goes from one to a neighbour.
/// </summary>
public enum FloorLevel
{
	LEVEL_BOTTOM,
	LEVEL_MIDDLE,
	LEVEL_TOP
}
