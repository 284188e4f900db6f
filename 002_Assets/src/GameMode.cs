/// <summary>
/// 关卡的游戏模式（LPCommon.GetGameModeByLevel 按关卡编号区分；MapInfoTool 以 1..6 遍历）
/// </summary>
public enum GameMode
{
	None = 0,
	Normal = 1,
	Bonus = 2,
	Event = 3,
	EveryDay = 4,
	BearPark = 5,
}
