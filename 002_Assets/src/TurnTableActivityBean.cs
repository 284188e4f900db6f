/// <summary>
/// Plain mutable holders for a turntable activity's settings, wheel items, tasks, material rewards
/// and reward records. Each class keeps private fields behind get/set pairs, with no validation or
/// other logic. TurnTableMaterialReward adds a remaining amount and a status to a
/// TurnTableMaterialRewardBean. TurnTableTask adds progress and two flags to a TurnTableTaskBean,
/// and can point to another task. TurnTableConstants supplies the defaults that two beans read when
/// they are constructed. The static DAILY_MATERIAL_REWARD_LIMIT is the only state shared across
/// instances.
/// </summary>
public class TurnTableActivityBean
{
	private int period;
	private int freeLotteryCount;
	private int lotteryCount;
	/// <summary>
	/// A bean built without a call to setConsumeType reports LOTTERY_CONSUMED_TYPE_SCORE, which is
	/// 1.
	/// </summary>
	private int consumeType = TurnTableConstants.LOTTERY_CONSUMED_TYPE_SCORE;
	private int consumeAmountOnce;
	/// <summary>
	/// The static limit is read once, when the bean is constructed. If
	/// TurnTableConstants.DAILY_MATERIAL_REWARD_LIMIT changes from 3 to 5, only beans created
	/// afterwards start at 5. Existing beans keep 3 until setDailyMaterialRewardLimit is called.
	/// </summary>
	private int dailyMaterialRewardLimit = TurnTableConstants.DAILY_MATERIAL_REWARD_LIMIT;
	private int turnTableId;
	private int acceptRewardId;
	/// <summary>
	/// Dates and times are kept as raw strings. No parsing or format check happens here, so any
	/// string, including null, is stored as given.
	/// </summary>
	private string startDate;
	private string endDate;
	private string acceptRewardStartTime;
	private string acceptRewardEndTime;

	public TurnTableActivityBean() {

	}
	public int getPeriod() {
		return period;
	}
	public void setPeriod(int period) {
		this.period = period;
	}
	public int getFreeLotteryCount() {
		return freeLotteryCount;
	}
	public void setFreeLotteryCount(int freeLotteryCount) {
		this.freeLotteryCount = freeLotteryCount;
	}

	public int getLotteryCount() {
		return lotteryCount;
	}
	public void setLotteryCount(int lotteryCount) {
		this.lotteryCount = lotteryCount;
	}
	public int getConsumeType() {
		return consumeType;
	}
	public void setConsumeType(int consumeType) {
		this.consumeType = consumeType;
	}
	public int getConsumeAmountOnce() {
		return consumeAmountOnce;
	}
	public void setConsumeAmountOnce(int consumeAmountOnce) {
		this.consumeAmountOnce = consumeAmountOnce;
	}
	public int getDailyMaterialRewardLimit() {
		return dailyMaterialRewardLimit;
	}
	public void setDailyMaterialRewardLimit(int dailyMaterialRewardLimit) {
		this.dailyMaterialRewardLimit = dailyMaterialRewardLimit;
	}
	public int getTurnTableId() {
		return turnTableId;
	}
	public void setTurnTableId(int turnTableId) {
		this.turnTableId = turnTableId;
	}
	public int getAcceptRewardId() {
		return acceptRewardId;
	}
	public void setAcceptRewardId(int acceptRewardId) {
		this.acceptRewardId = acceptRewardId;
	}
	public string getStartDate() {
		return startDate;
	}
	public void setStartDate(string startDate) {
		this.startDate = startDate;
	}
	public string getEndDate() {
		return endDate;
	}
	public void setEndDate(string endDate) {
		this.endDate = endDate;
	}
	public string getAcceptRewardStartTime() {
		return acceptRewardStartTime;
	}
	public void setAcceptRewardStartTime(string acceptRewardStartTime) {
		this.acceptRewardStartTime = acceptRewardStartTime;
	}
	public string getAcceptRewardEndTime() {
		return acceptRewardEndTime;
	}
	public void setAcceptRewardEndTime(string acceptRewardEndTime) {
		this.acceptRewardEndTime = acceptRewardEndTime;
	}
}
public class TurnTableMaterialReward
{
	/// <summary>
	/// Stays null until setTurnTableMaterialRewardBean is called, so the getter returns null before
	/// then.
	/// </summary>
	private TurnTableMaterialRewardBean turnTableMaterialRewardBean;
	/// <summary>
	/// remainAmount and status are set on their own. Nothing here derives them from the wrapped
	/// bean's amount or consumedAmount, or keeps them in step with those values.
	/// </summary>
	private int remainAmount;
	private int status;

	public TurnTableMaterialReward() {

	}
	public TurnTableMaterialRewardBean getTurnTableMaterialRewardBean() {
		return turnTableMaterialRewardBean;
	}
	public int getRemainAmount() {
		return remainAmount;
	}
	public void setRemainAmount(int remainAmount) {
		this.remainAmount = remainAmount;
	}
	public void setTurnTableMaterialRewardBean(TurnTableMaterialRewardBean turnTableMaterialRewardBean) {
		this.turnTableMaterialRewardBean = turnTableMaterialRewardBean;
	}
	public int getStatus() {
		return status;
	}
	public void setStatus(int status) {
		this.status = status;

	}
}
public class TurnTableMaterialRewardBean
{
	private int acceptRewardId;
	private int id;
	private string name;
	private int type;
	private int amount;
	/// <summary>
	/// amount and consumedAmount are independent setters. No remaining value is computed from them
	/// in this class.
	/// </summary>
	private int consumedAmount;
	private int limit;
	private int discount;

	public TurnTableMaterialRewardBean() {

	}
	public int getAcceptRewardId() {
		return acceptRewardId;
	}
	public void setAcceptRewardId(int acceptRewardId) {
		this.acceptRewardId = acceptRewardId;
	}
	public int getId() {
		return id;
	}
	public void setId(int id) {
		this.id = id;
	}
	public int getType() {
		return type;
	}
	public void setType(int type) {
		this.type = type;
	}
	public string getName() {
		return name;
	}
	public void setName(string name) {
		this.name = name;
	}
	public int getAmount() {
		return amount;
	}
	public void setAmount(int amount) {
		this.amount = amount;
	}
	public int getConsumedAmount() {
		return consumedAmount;
	}
	public void setConsumedAmount(int consumedAmount) {
		this.consumedAmount = consumedAmount;
	}
	public int getLimit() {
		return limit;
	}
	public void setLimit(int limit) {
		this.limit = limit;
	}
	public int getDiscount() {
		return discount;
	}
	public void setDiscount(int discount) {
		this.discount = discount;
	}
}
public class TurnTableItemBean
{
	private int turnTableId;
	private int position;
	private int rewardId;
	private string rewardName;
	private int rewardType;
	private int type;
	private int rewardAmount;
	/// <summary>
	/// The weight is stored exactly as passed in. This class does not normalise it or check its
	/// range.
	/// </summary>
	private double weight;

	public TurnTableItemBean() {

	}
	public int getTurnTableId() {
		return turnTableId;
	}
	public void setTurnTableId(int turnTableId) {
		this.turnTableId = turnTableId;
	}
	public int getPosition() {
		return position;
	}
	public void setPosition(int position) {
		this.position = position;
	}
	public int getRewardId() {
		return rewardId;
	}
	public void setRewardId(int rewardId) {
		this.rewardId = rewardId;
	}
	public string getRewardName() {
		return rewardName;
	}
	public void setRewardName(string rewardName) {
		this.rewardName = rewardName;
	}
	public int getType() {
		return type;
	}
	public void setType(int type) {
		this.type = type;
	}
	public int getRewardType() {
		return rewardType;
	}
	public void setRewardType(int rewardType) {
		this.rewardType = rewardType;
	}
	public int getRewardAmount() {
		return rewardAmount;
	}
	public void setRewardAmount(int rewardAmount) {
		this.rewardAmount = rewardAmount;
	}
	public double getWeight() {
		return weight;
	}
	public void setWeight(double weight) {
		this.weight = weight;
	}
}
public class TurnTableTask
{
	private TurnTableTaskBean turnTableTaskBean;
	private int progress;
	/// <summary>
	/// The two flags change only through their own setters. setProgress does not mark a task
	/// completed, and setCompleted does not touch _isReceived.
	/// </summary>
	private bool _isCompleted;
	private bool _isReceived;
	/// <summary>
	/// Tasks form a singly linked chain through this field, and null ends the chain. setNextTask
	/// only replaces the reference and leaves the previous next task unchanged.
	/// </summary>
	private TurnTableTask nextTask;

	public TurnTableTask() {
	}
	public TurnTableTaskBean getTurnTableTaskBean() {
		return turnTableTaskBean;
	}
	public void setTurnTableTaskBean(TurnTableTaskBean turnTableTaskBean) {
		this.turnTableTaskBean = turnTableTaskBean;
	}
	public int getProgress() {
		return progress;
	}
	public void setProgress(int progress) {
		this.progress = progress;
	}
	/// <summary>
	/// The backing fields carry a leading underscore because C# does not allow a field and a method
	/// with the same name, such as isCompleted.
	/// </summary>
	public bool isCompleted() {
		return _isCompleted;
	}
	public void setCompleted(bool isCompleted) {
		this._isCompleted = isCompleted;
	}
	public bool isReceived() {
		return _isReceived;
	}
	public void setReceived(bool isReceived) {
		this._isReceived = isReceived;
	}
	public TurnTableTask getNextTask() {
		return nextTask;
	}
	public void setNextTask(TurnTableTask nextTask) {
		this.nextTask = nextTask;
	}
}
public class TurnTableTaskBean
{
	/// <summary>
	/// This value is 1, the same as TurnTableConstants.TASK_REWARD_TYPE_SCORE. It is the default
	/// for rewardType below.
	/// </summary>
	public const int TASK_REWARD_TYPE_SCORE = 1;
	private int id;
	private int type;
	private string name;
	private string desc;
	private string goalDesc;
	private int goal;
	private int rewardType = TASK_REWARD_TYPE_SCORE;
	private int rewardAmount;
	/// <summary>
	/// Holds another task's id and defaults to 0. This class does not resolve the id into a
	/// TurnTableTask or a nextTask link.
	/// </summary>
	private int preTaskId;

	public TurnTableTaskBean() {
	}
	public int getId() {
		return id;
	}
	public void setId(int id) {
		this.id = id;
	}
	public string getName() {
		return name;
	}
	public void setName(string name) {
		this.name = name;
	}
	public string getDesc() {
		return desc;
	}
	public void setDesc(string desc) {
		this.desc = desc;
	}
	public string getGoalDesc() {
		return goalDesc;
	}
	public void setGoalDesc(string goalDesc) {
		this.goalDesc = goalDesc;
	}
	public int getGoal() {
		return goal;
	}
	public void setGoal(int goal) {
		this.goal = goal;
	}
	public int getRewardType() {
		return rewardType;
	}
	public void setRewardType(int rewardType) {
		this.rewardType = rewardType;
	}
	public int getRewardAmount() {
		return rewardAmount;
	}
	public void setRewardAmount(int rewardAmount) {
		this.rewardAmount = rewardAmount;
	}
	public int getPreTaskId() {
		return preTaskId;
	}
	public void setPreTaskId(int preTaskId) {
		this.preTaskId = preTaskId;
	}
}
public class TurnTableConstants
{
	/// <summary>
	/// Several constants share the value 1 across different categories, so a bare 1 is ambiguous on
	/// its own. Compare a field only against the constants for that field's category.
	/// </summary>
	public const int LOTTERY_CONSUMED_TYPE_SCORE = 1;
	public const int TASK_REWARD_TYPE_SCORE = 1;
	public const int ITEM_REWARD_TYPE_MATERIAL = 1;
	public const int ITEM_REWARD_TYPE_PROPERTY = 2;
    /// <summary>
    /// Unlike its neighbours, this field is static but not const. It can be reassigned at runtime,
    /// and TurnTableActivityBean reads its current value in a field initializer.
    /// </summary>
    public static int DAILY_MATERIAL_REWARD_LIMIT = 3;
    public const int GET_MATERIAL_REWARD_WAY_LOTTERY = 1;
    public const int GET_MATERIAL_REWARD_WAY_EXCHANGE = 2;
    public const int SHARE_TURN_TABLE_TASK_ID = 1;
    /// <summary>
    /// The class has only constants and a static field, so an instance carries no state of its own.
    /// </summary>
    public TurnTableConstants()
    {

    }
}
public class TurnTableMaterialRewardRecord
{
    private string userName;
    /// <summary>
    /// Accepts any int. Nothing here limits it to GET_MATERIAL_REWARD_WAY_LOTTERY (1) or
    /// GET_MATERIAL_REWARD_WAY_EXCHANGE (2).
    /// </summary>
    private int rewardWay;
    private string rewardDesc;
    /// <summary>
    /// Stored as an unparsed string, in the same way as the activity bean's date fields.
    /// </summary>
    private string date;

    public TurnTableMaterialRewardRecord() {

    }
    public string getUserName() {
		return userName;
	}
	public void setUserName(string userName) {
		this.userName = userName;
	}
	public int getRewardWay() {
		return rewardWay;
	}
	public void setRewardWay(int rewardWay) {
		this.rewardWay = rewardWay;
	}
	public string getRewardDesc() {
		return rewardDesc;
	}
	public void setRewardDesc(string rewardDesc) {
		this.rewardDesc = rewardDesc;
	}
	public string getDate() {
		return date;
	}
	public void setDate(string date) {
		this.date = date;
	}
}
