using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Maps DataValue's slots to stage data: key is the level id, _val1 the medal count and _val2 the
/// best score.
/// </summary>
public class UserStage : DataValue
{
	public UserStage() : base()
	{

	}

	/// <summary>
	/// 关卡ID
	/// </summary>
	/// <value>The level.</value>
	public int level
	{
		get{ return this.key; }
		set{ this.key = value; }
	}
	
	/// <summary>
	/// 勋章数量
	/// </summary>
	/// <value>The medal.</value>
	public int medal
	{
		get{ return this._val1; }
		set{ this._val1 = value; }
	}
	
	/// <summary>
	/// 最佳分数
	/// </summary>
	/// <value>The score.</value>
	public int score
	{
		get{ return this._val2; }
		set{ this._val2 = value; }
	}
}
