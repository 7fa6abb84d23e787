/// <summary>
/// Level kinds; FallRevive, StanjePolja and CollectStuff change board rules for some Activity
/// kinds.
/// </summary>
public enum GameTypes
{
	PointsTurns,
	PointsTime,
	BringDownTurns,
	BringDownTime,
	CollectTurns,
	CollectTime,
	JellyTurns,
	JellyTime,
	RocketTurns,
	RocketTime,
	ActivityStepByStep,
	ActivityRocket,
	ActivityEarth,
	ActivitySnowSlide,
	Normal
}
