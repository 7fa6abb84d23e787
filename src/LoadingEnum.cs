/// <summary>
/// Which way the loading mask is taking the player; dlgLoading reads it from Player.LoadingState.
/// </summary>
public enum LoadingEnum
{
	BeginToMap,			// 登录 -> 地图
	MapToGame,			// 地图 -> 游戏
	GameToMap,			// 游戏 -> 地图
	ChangeLevelMode,	// 地图内切换普通/活动
}
