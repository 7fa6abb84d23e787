/// <summary>
/// Goal kinds that CollectStuff matches cleared pieces against; All and Gem compare colour.
/// </summary>
public enum CollectTypeEnum
{
	All,
	Rocket,
	DropDown,
	Jelly,
	Gem,
	Stone,
	Bomb,
	SpecialSuper,
	SpecialHorizontal,
	SpecialVertical,
	SpecialVerticalOrSpecialHorizontal
}
