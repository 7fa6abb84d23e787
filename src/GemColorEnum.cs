/// <summary>
/// Piece colours, also used for the player's sign; DestroySuper never picks White or Black.
/// </summary>
public enum GemColorEnum
{
	Aries = 0,
	Libra = 1,
	Leo = 2,
	sagittarius = 3,
	Gemini = 4,
	aquarius = 5,
	scorpio = 6,
	virgo = 7,
	Taurus = 8,
	Cancer = 9,
	Capricornus = 10,
	Pisces = 11,
	White = 12,
	Black = 13
}
