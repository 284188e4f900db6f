/// <summary>
/// REQ_FriendRanking.nRankingType（1：好友累计，当前赛区）
/// </summary>
public enum RANKING_TYPE
{
	/// <summary>
	/// This value goes on the wire: friends' accumulated scores within the current area.
	/// </summary>
	RANKING_TYPE_CURRENT_STAGE = 1,
}
