/*
 * Runs a recycling scroll list on top of the NGUI scroll view: only enough item objects to fill
 * the view plus one extra row or column are created, kept in mList and also chained through
 * Prev/Next. Init creates and fills that pool through mCallback, and SetTemplate places two hidden
 * marker objects at the start and end of the full content. As the view moves, MoveRelative and
 * SetDragAmount call UpdateCurrentPosition, which in vertical mode picks a new first index,
 * rotates items between the ends of mList, reassigns contiguous indices, refills changed items
 * through mCallback and repositions them with UpdatePosition. Vertical rows can differ in height,
 * read from mapHeightDic by index. Horizontal mode lays items out in a fixed grid of CellWidth by
 * CellHeight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel : UIScrollView
{
    public enum EArrangement
    {
        Vertical,
        Horizontal,
    }
    /// <summary>
    /// Extra distance added to the summed heights in getMinY, extending how far MoveRelative lets
    /// the content scroll.
    /// </summary>
    public int totalHeightIncrement;
    /// <summary>
    /// Height of each item by index; getAllHeight, getMinY and getCurrentIndexByY all read it, and
    /// the latter two accumulate it in enumeration order.
    /// </summary>
    public Dictionary<int, float> mapHeightDic = new Dictionary<int, float>();
    /// <summary>
    /// Used as a screen height: its half is the midpoint offset in UpdateCurrentPosition, and
    /// UpdatePosition uses it to offset scaled items.
    /// </summary>
    public int screenHeight = 1136;
    public bool topToButtom = true;
    public EArrangement Arrangement;
    public float CellWidth;
    public float CellHeight;
    /// <summary>
    /// Items per row in vertical mode and per column in horizontal mode.
    /// </summary>
    public int LineCount;
    public GameObject TemplatePrefab;
    /// <summary>
    /// Stays false until mCallback has filled items; while false, UpdateCurrentPosition refills the
    /// pool even if the index did not change.
    /// </summary>
    bool hasLoadData = false;
    int ItemCount;
    Transform mFirstTemplate;
    Transform mLastTemplate;
    /// <summary>
    /// Content position captured at Start and Init; UpdateCurrentPosition subtracts the live
    /// position from it to get the scroll offset.
    /// </summary>
    Vector3 mFirstPosition = Vector3.zero;
    Vector3 mPrevPosition = Vector3.zero;
    float mDragFristPos = 0;
    float mDragLastPos = 0;
    /// <summary>
    /// Pool size computed in Init; UpdateItem grows or shrinks the pool toward this limit.
    /// </summary>
    int mMinShowCount;

    /// <summary>
    /// Live pooled items, kept in index order; the Prev/Next links mirror this order.
    /// </summary>
    public List<LPUIListItem> mList = new List<LPUIListItem>();
    private LPUIListItem Head { get { return mList.Count <= 0 ? null : mList[0]; } }
    private LPUIListItem Tail { get { return mList.Count <= 0 ? null : mList[mList.Count - 1]; } }
    /// <summary>
    /// Columns per screen: with a clip width of 640 and a CellWidth of 200, horizontal mode gives
    /// ceil(3.2) = 4.
    /// </summary>
    private int maxCol
    {
        get
        {
            if (Arrangement == EArrangement.Horizontal)
                return Mathf.CeilToInt(panel.finalClipRegion.z / CellWidth);
            else
                return LineCount;
        }
    }
    /// <summary>
    /// Rows per screen: with a clip height of 1136 and a CellHeight of 400, vertical mode gives
    /// ceil(2.84) = 3.
    /// </summary>
    private int maxRow
    {
        get
        {
            if (Arrangement == EArrangement.Horizontal)
                return LineCount;
            else
                return Mathf.CeilToInt(panel.baseClipRegion.w / CellHeight);
        }
    }

    /// <summary>
    /// Called with an item and the data index it should now display.
    /// </summary>
    public delegate void ChangeIndexDelegate(LPUIListItem item, int index);
    public delegate void SaveIndexDelegate(LPUIListItem item, int index);
    public ChangeIndexDelegate mCallback;
    SaveIndexDelegate mSaveCallback;

    public override void Start()
    {
        base.Start();
        // Base restriction is turned off, so vertical limits come from the clamp in MoveRelative.
        restrictWithinPanel = false;
        mFirstPosition = mTrans.localPosition;
        mPrevPosition = mTrans.localPosition;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveAll();
    }

    /// <summary>
    /// Must run before scrolling is used, since it sets mCallback and builds the pool; a second
    /// call destroys the old pool first through RemoveAll.
    /// </summary>
    public void Init(int count, float curScale, ChangeIndexDelegate callback, SaveIndexDelegate savecallback = null)
    {
        mCallback = callback;
        mSaveCallback = savecallback;
        mFirstPosition = mTrans.localPosition;
        mPrevPosition = mTrans.localPosition;
        ItemCount = count;
        RemoveAll();
        SetTemplate(count);

        // One extra row or column beyond what fits, so an item can be recycled while the others
        // still cover the view. With LineCount 1 and maxRow 3, the pool holds 1 * 4 = 4 items.
        if (Arrangement == EArrangement.Vertical)
            mMinShowCount = maxCol * (maxRow + 1);
        else
            mMinShowCount = (maxCol + 1) * maxRow;

        var loadCount = Mathf.Min(count, mMinShowCount);
        GameObject obj = null;
        LPUIListItem oldItem = null;
        for (int i = 0; i < loadCount; i++)
        {
            obj = NGUITools.AddChild(gameObject, TemplatePrefab);
            // Adds a drag forwarder when the prefab lacks one, so dragging an item drags this
            // view.
            if (obj.GetComponent<UIDragScrollView>() == null)
                obj.AddComponent<UIDragScrollView>().scrollView = this;
            obj.transform.localScale = new Vector3(curScale, curScale, 1f);
            var item = obj.GetComponent<LPUIListItem>();
            item.SetIndex(i);
            mList.Add(item);
            item.Prev = oldItem;
            item.Next = null;
            if (oldItem != null)
                oldItem.Next = item;
            oldItem = item;
            // hasLoadData becomes true only when a callback exists to fill the items.
            if (mCallback != null)
            {
                hasLoadData = true;
                mCallback.Invoke(item, i);
            }
        }
        UpdatePosition();
    }

    /// <summary>
    /// Clamps vertical movement so localPosition.y stays between -getMinY() and 25. For example,
    /// with heights 500 and 600 and no increment, y cannot go below -1100.
    /// </summary>
    public override bool MoveRelative(Vector3 relative)
    {
        if (mList.Count == 0)
            return false;

        float yMax = 0;
        float yMin = 0;
        yMin = getMinY() - yMax;
        Vector3 localPos = mTrans.localPosition;
        localPos = localPos + relative;
        if (localPos.y > yMax + 25f)
        {
            relative = new Vector3(relative.x, yMax + 25f - mTrans.localPosition.y, relative.z);
        }
        else if (localPos.y < -yMin)
        {
            relative = new Vector3(relative.x, -yMin - mTrans.localPosition.y, relative.z);
        }
        bool ret = base.MoveRelative(relative);
        if (ret)
            UpdateCurrentPosition();
        return ret;
    }

    /// <summary>
    /// Scrollbar-driven moves skip MoveRelative, so recycling is triggered here as well.
    /// </summary>
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        UpdateCurrentPosition();
    }

    /// <summary>
    /// Sums the heights of all entries whose key is below maxOpenChapter, or of every entry when it
    /// is -1, plus totalHeightIncrement. For example, heights {0:500, 1:600, 2:700} with
    /// maxOpenChapter 2 give 1100.
    /// </summary>
    public float getMinY()
    {
        var unLockChapter = LPCommon.instance.maxOpenChapter;
        float res = 0;
        foreach (var v in mapHeightDic)
        {
            if (v.Key >= unLockChapter && unLockChapter != -1)
            {
                continue;
            }
            res += v.Value;
        }
        return res + totalHeightIncrement;
    }

    /// <summary>
    /// Moves one row's worth of items (maxCol or maxRow) from the end of mList to the front. It
    /// relinks Prev/Next before changing the list, so Head and Tail still return the old ends
    /// during relinking. It stops early when the pool has fewer than two items.
    /// </summary>
    public void TailToHead()
    {
        var count = Arrangement == EArrangement.Vertical ? maxCol : maxRow;
        for (int i = 0; i < count; i++)
        {
            LPUIListItem tail = Tail;
            if (tail == null) return;

            LPUIListItem head = Head;
            if (tail == head) return;

            if (tail.Prev != null)
                tail.Prev.Next = null;
            tail.Next = Head;
            tail.Prev = null;
            head.Prev = tail;

            mList.RemoveAt(mList.Count - 1);
            mList.Insert(0, tail);
        }
    }
    /// <summary>
    /// Mirror of TailToHead: moves one row's worth of items from the front to the end, stopping
    /// when fewer than two remain.
    /// </summary>
    public void HeadToTail()
    {
        var count = Arrangement == EArrangement.Vertical ? maxCol : maxRow;
        for (int i = 0; i < count; i++)
        {
            LPUIListItem head = Head;
            if (head == null) return;

            LPUIListItem tail = Tail;
            if (tail == head) return;

            head.Next.Prev = null;
            head.Next = null;
            head.Prev = Tail;
            Tail.Next = head;
            mList.RemoveAt(0);
            mList.Insert(mList.Count, head);
        }
    }

    /// <summary>
    /// Creates the two inactive marker objects once, then moves them to the first and last content
    /// positions for count items. It also turns the component off when the content does not exceed
    /// the checked clip size.
    /// </summary>
    void SetTemplate(int count, bool easing = true)
    {
        if (mFirstTemplate == null)
        {
            GameObject fObj = NGUITools.AddChild(gameObject, TemplatePrefab);
            fObj.SetActive(false);
            mFirstTemplate = fObj.transform;
            mFirstTemplate.name = "first rect";
        }
        if (mLastTemplate == null)
        {
            GameObject fObj = NGUITools.AddChild(gameObject, TemplatePrefab);
            fObj.SetActive(false);
            mLastTemplate = fObj.transform;
            mLastTemplate.name = "last rect";
        }
        if (Arrangement == EArrangement.Vertical)
        {
            var FirstX = 0f;
            var FirstY = panel.baseClipRegion.y;
            mDragFristPos = mTrans.localPosition.y;
            mDragLastPos = mTrans.localPosition.y;
            mFirstTemplate.localPosition = new Vector3(FirstX, FirstY, 0);
            var height = getAllHeight(count);
            // The end marker sits at the summed height of all count items, the same formula
            // UpdatePosition uses for an item's y.
            mLastTemplate.localPosition = new Vector3(FirstX, FirstY + height, 0);
            if (height < panel.baseClipRegion.y)
                enabled = false;
            else
                enabled = true;
        }
        else
        {
            var FirstX = panel.baseClipRegion.x - (panel.baseClipRegion.z - CellWidth) * 0.5f;
            var FirstY = panel.baseClipRegion.y + (panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * 0.5f;
            mDragFristPos = mTrans.localPosition.x;
            // Scroll limit along x: columns times CellWidth minus the clip width.
            mDragLastPos = mTrans.localPosition.x + CellWidth * (count / LineCount) - panel.baseClipRegion.z;
            mFirstTemplate.localPosition = new Vector3(FirstX, FirstY, 0);
            // When count is a multiple of LineCount, the last column is one fewer. For example,
            // with LineCount 3, count 10 puts the marker at column 3, while count 9 puts it at
            // column 2.
            var yc = count % LineCount;
            if (yc != 0)
                mLastTemplate.localPosition = new Vector3(FirstX + CellWidth * (count / LineCount), FirstY - (LineCount - 1) * CellHeight, 0);
            else
                mLastTemplate.localPosition = new Vector3(FirstX + CellWidth * ((count - LineCount) / LineCount), FirstY - (LineCount - 1) * CellHeight, 0);
            if (CellWidth * (count / LineCount) < panel.baseClipRegion.z)
                enabled = false;
            else
                enabled = true;
        }
    }

    /// <summary>
    /// Recycles items in vertical mode based on the scroll offset. currentPos.y grows as the
    /// content moves down, and a grow since the last call counts as a pull down.
    /// </summary>
    public void UpdateCurrentPosition()
    {
        Vector3 currentPos = mFirstPosition - mTrans.localPosition;

        if (mList.Count <= 0)
            return;
        // screenHeight / 2 is integer division before the conversion to float.
        float screenMid = screenHeight / 2;

        if (Arrangement == EArrangement.Vertical)
        {
            bool isPullDown = currentPos.y > mPrevPosition.y;
            var count = maxCol;
            // Index of the entry lying one half-screen past the offset, capped at the entry count
            // minus 2, so that maxCount + 1 stays within the map.
            var maxCount = Mathf.Min(getCurrentIndexByY(currentPos.y + screenMid), mapHeightDic.Count - 2);
            if (isPullDown)
            {
                float maxIndex = Mathf.Max(ItemCount - count,0);

                // When this tool instance is absent and chapters are capped, the first index may
                // not pass the last open chapter.
                if (NewStageLevelTool.instance == null && LPCommon.instance.maxOpenChapter != -1)
                {
                    maxIndex = Mathf.Min(ItemCount - 1, LPCommon.instance.maxOpenChapter - 1);
                }

                if (mapHeightDic.ContainsKey(maxCount + 1))
                {
                    float curHeigth = mapHeightDic[maxCount + 1];
                    // The two directions probe points shifted in opposite directions by half the
                    // next entry's height and a fixed margin, so the first index is chosen
                    // differently when going down than when going up.
                    int index = getCurrentIndexByY(currentPos.y - curHeigth / 2 + screenMid - 100);
                    index = Mathf.Clamp(index, 0, (int)maxIndex);
                    // && binds tighter than ||, so an unloaded pool always refills here. Otherwise
                    // the window moves only when the new first index is ahead of Head and still
                    // leaves room for a full pool.
                    if (Head != null)
                    if (Head.Index < index && index <= ItemCount - mList.Count || !hasLoadData)
                    {
                        //下拉
                        TailToHead();

                        SetIndexHeadtoTail(index);
                        UpdatePosition();
                        hasLoadData = true;
                    }
                }
            }
            else
            {
                if (mapHeightDic.ContainsKey(maxCount + 1))
                {
                    float curHeigth = mapHeightDic[maxCount + 1];
                    int index = getCurrentIndexByY(currentPos.y + curHeigth / 2 + screenMid + 100);
                    index = Mathf.Clamp(index, 0, ItemCount - 1);
                    // Index is forced to at least 1 before the window check.
                    index = Mathf.Max(index, 1);

                    if (Tail != null && Tail.Index > index && index >= mList.Count - 1 || !hasLoadData)
                    {
                        HeadToTail();

                        // The new last index is index, so the first index is index - (pool size -
                        // 1). For example, 4 items and index 6 give indices 3, 4, 5, 6.
                        SetIndexTailtoHead((int)(index - (mList.Count - 1)));
                        UpdatePosition();
                        hasLoadData = true;
                    }
                }
            }
        }
        else
        {

        }
        mPrevPosition = currentPos;
    }
    /// <summary>
    /// Counts how many entries fit entirely at or below dy. For example, heights 500, 600 and 700
    /// with dy 800 return 1. If dy is beyond all entries, the entry count is returned.
    /// </summary>
    public int getCurrentIndexByY(float dy)
    {
        var maxCount = 0;
        if (mList.Count < 0) return maxCount;
        float curHeight = 0;
        foreach (var v in mapHeightDic)
        {
            curHeight += v.Value;
            if (dy < curHeight)
            {
                break;
            }
            else
            {
                maxCount++;
            }
        }
        return maxCount;
    }

    /// <summary>
    /// Gives the items contiguous indices from headIndex in list order, calling mCallback only for
    /// items whose index changed, or for every item while unloaded.
    /// </summary>
    public void SetIndexHeadtoTail(int headIndex)
    {
        int oldIndex = -1;
        int index = -1;
        int i = 0;
        foreach (LPUIListItem item in mList)
        {
            index = item.Index;
            oldIndex = i + headIndex;
            item.SetIndex(oldIndex);
            if (index != oldIndex || !hasLoadData)
            {
                if (mCallback != null)
                    mCallback.Invoke(item, oldIndex);
            }
            i = i + 1;
        }
    }

    /// <summary>
    /// Same reindexing, but it refills only changed items and calls mCallback without a null check.
    /// </summary>
    public void SetIndexTailtoHead(int headIndex)
    {
        int oldIndex = -1;
        int index = -1;
        int i = 0;
        foreach (LPUIListItem item in mList)
        {
            index = item.Index;
            oldIndex = i + headIndex;
            item.SetIndex(oldIndex);
            if (index != oldIndex)
                mCallback.Invoke(item, oldIndex);
            i = i + 1;
        }
    }

    /// <summary>
    /// Passes each live item and its index to the save callback set in Init.
    /// </summary>
    public void SaveItem()
    {
        if (mSaveCallback == null)
            return;
        foreach (LPUIListItem item in mList)
            mSaveCallback.Invoke(item, item.Index);
    }

    /// <summary>
    /// True once Init has set a non-null callback.
    /// </summary>
    public bool isInitialized
    {
        get
        {
            return mCallback != null;
        }
    }

    public void UpdateItem()
    {
        if (mCallback == null)
            return;
        foreach (LPUIListItem item in mList)
            mCallback.Invoke(item, item.Index);
    }

    /// <summary>
    /// Resizes the pool to min(mMinShowCount, Count) by adding or destroying items at the tail,
    /// then refills every item and recomputes the markers and positions.
    /// </summary>
    public void UpdateItem(int Count, float curScale, bool easing = true)
    {
        if (mCallback == null)
            return;
        ItemCount = Count;
        if (mMinShowCount >= mList.Count && ItemCount != mList.Count)
        {
            var loadCount = Mathf.Min(mMinShowCount, ItemCount) - mList.Count;
            while (true)
            {
                if (loadCount > 0)
                {
                    GameObject obj = NGUITools.AddChild(gameObject, TemplatePrefab);
                    obj.transform.localScale = new Vector3(curScale, curScale, 1f);
                    if (obj.GetComponent<UIDragScrollView>() == null)
                        obj.AddComponent<UIDragScrollView>().scrollView = this;
                    var item = obj.GetComponent<LPUIListItem>();
                    item.Prev = Tail;
                    item.Next = null;
                    if (Tail != null)
                    {
                        item.SetIndex(Tail.Index + 1);
                        Tail.Next = item;
                    }
                    else
                    {
                        item.SetIndex(0);
                    }

                    mList.Add(item);
                    loadCount--;
                }
                else if (loadCount < 0)
                {
                    // On an empty pool the counter still advances, so the loop ends.
                    if (mList.Count > 0)
                    {
                        var tail = Tail;
                        if (tail.Prev != null)
                        {
                            tail.Prev.Next = null;
                        }
                        mList.Remove(tail);
                        DestroyImmediate(tail.gameObject);
                    }
                    loadCount++;
                }
                else
                {
                    break;
                }
            }
        }
        // Shifts the window back so it ends at the last item. For example, with ItemCount 5, 4
        // items and a head index of 3, the indices become 1, 2, 3, 4.
        if (Head != null && Head.Index + mList.Count > ItemCount)
        {
            for (int i = 0; i < mList.Count; i++)
                mList[i].SetIndex(Mathf.Max(ItemCount - mList.Count, 0) + i);
        }
        foreach (var item in mList)
        {
            mCallback.Invoke(item, item.Index);
        }
        SetTemplate(ItemCount, easing);
        UpdatePosition();
    }

    /// <summary>
    /// Refreshes only the item currently showing that index; an index that is not in the pool is
    /// ignored.
    /// </summary>
    public void UpdateItemByIndex(int index)
    {
        if (mCallback == null)
            return;
        foreach (var item in mList)
        {
            if (item.Index == index)
            {
                mCallback.Invoke(item, item.Index);
                break;
            }
        }
    }

    /// <summary>
    /// Places each item by its data index, not by its list slot.
    /// </summary>
    void UpdatePosition()
    {
        float FirstX = 0;
        float FirstY = 0;
        if (Arrangement == EArrangement.Vertical)
        {
            FirstX = 0;
            if (mList.Count > 0)
            {
                // Shifts y for the scale of the first item: a scale of 0.9 with a screenHeight of
                // 1136 gives -56.8.
                FirstY = -screenHeight * (1f - mList[0].transform.localScale.y) / 2f;
            }
            var count = maxCol;
            for (int i = 0; i < mList.Count; i++)
            {
                Transform tr = mList[i].transform;
                Vector3 pos = Vector3.zero;
                float height = getAllHeight(mList[i].Index);
                pos.x = FirstX;
                pos.y += FirstY + height;
                tr.localPosition = pos;
            }
        }
        else
        {
            FirstX = panel.baseClipRegion.x - (panel.baseClipRegion.z - CellWidth) * 0.5f;
            FirstY = panel.baseClipRegion.y + (panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * 0.5f;
            var count = maxRow;
            for (int i = 0; i < mList.Count; i++)
            {
                Transform tr = mList[i].transform;
                Vector3 pos = Vector3.zero;
                // Horizontal grid: column = Index / rows and row = remainder. For example, index 7
                // with 3 rows goes to column 2, row 1, that is FirstX + 2*CellWidth and FirstY -
                // CellHeight.
                var yc = mList[i].Index / count;
                var xc = mList[i].Index - count * yc;
                pos.x += FirstX + yc * CellWidth;
                pos.y -= -FirstY + xc * CellHeight;
                tr.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Destroys the pooled item objects and empties the list; the two marker objects are kept.
    /// </summary>
    public void RemoveAll()
    {
        Logger.Log("RemoveAll():");
        LPUIListItem item = null;
        for (int i = 0; i < mList.Count; i++)
        {
            item = mList[i];
            if (item)
                DestroyImmediate(item.gameObject);
        }
        mList.Clear();
        UpdatePosition();
    }

    /// <summary>
    /// Sums the heights of keys 0 to count-1, skipping missing keys. For example, count 2 with
    /// heights 500 and 600 gives 1100.
    /// </summary>
    private float getAllHeight(int count)
    {
        float allHeight = 0;
        for (int i = 0; i < count; i++)
        {
            if (mapHeightDic.ContainsKey(i))
            {
                allHeight += mapHeightDic[i];
            }
        }

        return allHeight;
    }
}
