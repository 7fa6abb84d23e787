/// <summary>
/// Item tool kinds by fixed integer code; None is zero, and no member takes 9 to 11.
/// </summary>
public enum PropToolsEnum
{
	None = 0,
	Shuffle = 1,
	KillOne = 2,
	SetSuper = 3,
	Switch = 4,
	SwapSoFar = 5,
	SwapBorder = 6,
	AddMoves = 7,
	AddTimes = 8,
	GemSuper = 12,
	GemBomb = 13,
	GemHorizontal = 14,
	GemVertical = 15,
	GemVH = 16
}
