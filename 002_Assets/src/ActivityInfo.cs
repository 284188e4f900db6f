/*
 * Holds one activity's data as a plain record with paired get and set methods.
 * RES_V236_ActivityInfo.Load fills it field by field, and that class's Save and GetLength read it
 * back in the same order. No setter checks its input, so the object holds whatever the wire
 * carried. The reward list is handed out and taken in by reference, and compareTo orders
 * activities by their index field.
 */
using System.Collections.Generic;

//活动信息
public class ActivityInfo
{
    /// <summary>
    /// One reward entry, read and written by RES_V236_ActivityInfo as a short id followed by an int
    /// amount. Its Load assigns both fields before adding the struct, so any new field here must
    /// also be assigned there or that code no longer compiles.
    /// </summary>
    public struct RewardInfo
    {
        public short id;
        public int Amount;
    }

    private int id;
    private string name = string.Empty;
    private long startTime;
    private long endTime;
    private int open;
    private int type;
    private int typeValue;
    private int exportNum;
    private string countryCode = string.Empty;
    private int index;
    private int winNum;
    private string content = string.Empty;
    private string detailContent = string.Empty;
    private int gotoType;
    /// <summary>
    /// Unlike the other strings this starts as null, and stays null until setGotoTypeArgs is
    /// called.
    /// </summary>
    private string gotoTypeArgs;
    /// <summary>
    /// Starts as an empty list, so a fresh object has no rewards; setRewardList replaces this
    /// instance rather than copying into it.
    /// </summary>
    private List<RewardInfo> rewardList = new List<RewardInfo>();
    private string backgroundID = string.Empty;
    private bool isRewardCanReceive;
    private bool alreadyReceive;
    private int progress;

    public int getId()
    {
        return id;
    }

    public void setId(int id)
    {
        this.id = id;
    }

    public string getName()
    {
        return name;
    }

    public void setName(string name)
    {
        this.name = name;
    }

    public long getStartTime()
    {
        return startTime;
    }

    public void setStartTime(long startTime)
    {
        this.startTime = startTime;
    }

    public long getEndTime()
    {
        return endTime;
    }

    public void setEndTime(long endTime)
    {
        this.endTime = endTime;
    }

    public int getOpen()
    {
        return open;
    }

    public void setOpen(int open)
    {
        this.open = open;
    }

    /// <summary>
    /// Narrows the stored int to a byte, matching the one-byte field it travels as; setType(300)
    /// reads back as 44, since 300 - 256 = 44.
    /// </summary>
    public byte getType()
    {
        return (byte)type;
    }

    public void setType(int type)
    {
        this.type = type;
    }

    public int getTypeValue()
    {
        return typeValue;
    }

    public void setTypeValue(int typeValue)
    {
        this.typeValue = typeValue;
    }

    public int getExportNum()
    {
        return exportNum;
    }

    public void setExportNum(int exportNum)
    {
        this.exportNum = exportNum;
    }

    public string getCountryCode()
    {
        return countryCode;
    }

    public void setCountryCode(string countryCode)
    {
        this.countryCode = countryCode;
    }

    public int getIndex()
    {
        return index;
    }

    public void setIndex(int index)
    {
        this.index = index;
    }

    public int getWinNum()
    {
        return winNum;
    }

    public void setWinNum(int winNum)
    {
        this.winNum = winNum;
    }

    public string getContent()
    {
        return content;
    }

    public void setContent(string content)
    {
        this.content = content;
    }

    public string getDetailContent()
    {
        return detailContent;
    }

    public void setDetailContent(string detailContent)
    {
        this.detailContent = detailContent;
    }

    public int getGotoType()
    {
        return gotoType;
    }

    public void setGotoType(int gotoType)
    {
        this.gotoType = gotoType;
    }

    public string getGotoTypeArgs()
    {
        return gotoTypeArgs;
    }

    public void setGotoTypeArgs(string gotoTypeArgs)
    {
        this.gotoTypeArgs = gotoTypeArgs;
    }

    public string getBackgroundID()
    {
        return backgroundID;
    }

    /// <summary>
    /// Spelled setBckgroundID; this is the name RES_V236_ActivityInfo.Load calls.
    /// </summary>
    public void setBckgroundID(string backgroundID)
    {
        this.backgroundID = backgroundID;
    }

    public bool getIsRewardCanReceive()
    {
        return isRewardCanReceive;
    }

    /// <summary>
    /// The parameter is named rewardSendOver, but its value lands in isRewardCanReceive.
    /// </summary>
    public void setIsRewardCanReceive(bool rewardSendOver)
    {
        this.isRewardCanReceive = rewardSendOver;
    }

    public bool getAlreadyReceive()
    {
        return alreadyReceive;
    }

    public void setAlreadyReceive(bool alreadyReceive)
    {
        this.alreadyReceive = alreadyReceive;
    }

    public int getProgress()
    {
        return progress;
    }

    public void setProgress(int progress)
    {
        this.progress = progress;
    }

    /// <summary>
    /// Returns the live list, so a caller that adds or removes rewards changes this object and what
    /// Save later writes.
    /// </summary>
    public List<RewardInfo> getRewardList()
    {
        return rewardList;
    }

    public void setRewardList(List<RewardInfo> rewardList)
    {
        this.rewardList = rewardList;
    }

    /// <summary>
    /// Negative when this index is lower, zero when equal, positive when higher; indexes 3 and 5
    /// give 3 - 5 = -2, so this activity sorts first.
    /// </summary>
    public int compareTo(ActivityInfo o)
    {
        return this.getIndex() - o.getIndex();
    }

}
