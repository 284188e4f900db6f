using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's recycling NGUI list: of a long list only the items that fit in the clip region (and one
/// line more) are made from TemplatePrefab. As the content scrolls, the items that leave the view are
/// moved to the cells coming into it and given their index; the callback given to Init fills item i.
/// </summary>
public class UIDraggablePanel2 : UIScrollView
{
    public enum EArrangement
    {
        Vertical,
        Horizontal,
    }

    public EArrangement Arrangement;
    public float CellWidth;
    public float CellHeight;
    // items side by side in a line (a row when Vertical, a column when Horizontal)
    public int LineCount = 1;
    public GameObject TemplatePrefab;

    // how far an item removed with a tween slides away (both 0: out to the left, by the view's width)
    public float offset_y;
    float offset_x;

    public delegate void ChangeIndexDelegate(LPUIListItem item, int index);
    public delegate void SaveIndexDelegate(LPUIListItem item, int index);

    // the items made, in the order of their indexes
    public List<LPUIListItem> mList = new List<LPUIListItem>();

    ChangeIndexDelegate mCallback;
    SaveIndexDelegate mSaveCallback;
    int mItemCount;
    Transform mFirstRect;
    Transform mLastRect;
    /// <summary>
    /// Items sliding away; Refill does not move them.
    /// </summary>
    HashSet<LPUIListItem> mRemoving = new HashSet<LPUIListItem>();
    /// <summary>
    /// Each tweening removal keeps its index in a one-element array, so removals finishing
    /// meanwhile can shift it; -1 means its entry is already gone.
    /// </summary>
    List<int[]> mPending = new List<int[]>();

    const float RemoveTime = 0.3f;

    public bool isInitialized
    {
        get { return mCallback != null; }
    }

    int lineLength
    {
        // A LineCount of 0 or less counts as 1.
        get { return Mathf.Max(1, LineCount); }
    }

    int lines
    {
        // Rounded up: 10 entries at 3 per line give 4 lines.
        get { return (mItemCount + lineLength - 1) / lineLength; }
    }

    // the items needed to cover the view at any scroll position
    int maxShowCount
    {
        get
        {
            Vector2 view = panel.GetViewSize();
            if (Arrangement == EArrangement.Vertical)
                return lineLength * (Mathf.CeilToInt(view.y / Mathf.Max(CellHeight, 1f)) + 1);
            return lineLength * (Mathf.CeilToInt(view.x / Mathf.Max(CellWidth, 1f)) + 1);
        }
    }

    /// <summary>
    /// Makes the items for a list of count entries and fills them with callback. saveCallback is called
    /// with an item before it is given another index; with easing the content springs back into the view,
    /// else it jumps there (then onSpringFinished). offset_x, offset_y: the slide of a removed item;
    /// template: the prefab of the items from now on; onDragFinished: set as the drag notification.
    /// </summary>
    public void Init(int count, ChangeIndexDelegate callback, SaveIndexDelegate saveCallback = null, bool easing = true,
        float offset_x = 0f, float offset_y = 0f, GameObject template = null, SpringPanel.OnFinished onSpringFinished = null,
        OnDragNotification onDragFinished = null)
    {
        // Stops removals still pending from the previous list before the new count is set.
        RemoveAll();
        mCallback = callback;
        mSaveCallback = saveCallback;
        this.offset_x = offset_x;
        this.offset_y = offset_y;
        if (template != null)
            TemplatePrefab = template;
        if (onDragFinished != null)
            this.onDragFinished = onDragFinished;

        mItemCount = Mathf.Max(0, count);
        int makeCount = Mathf.Min(mItemCount, maxShowCount);
        for (int i = 0; i < makeCount; i++)
            mList.Add(MakeItem());
        SetBounds();
        // New items have index -1, so all are filled as spares; int.MaxValue keeps none from being
        // filled twice.
        Refill(FirstVisibleIndex(), int.MaxValue);

        Vector3 constraint = Constraint();
        if (constraint.sqrMagnitude > 0f && easing)
        {
            SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f, onSpringFinished);
            return;
        }
        MoveRelative(constraint);
        if (onSpringFinished != null)
            onSpringFinished();
    }

    public override bool MoveRelative(Vector3 relative)
    {
        bool moved = base.MoveRelative(relative);
        if (moved)
            UpdateCurrentPosition();
        return moved;
    }

    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        UpdateCurrentPosition();
    }

    // the content also moves by springs, not only through MoveRelative
    void Update()
    {
        UpdateCurrentPosition();
    }

    /// <summary>Gives the items the cells of the view where the content now is.</summary>
    public void UpdateCurrentPosition()
    {
        if (mList.Count == 0)
            return;
        int head = FirstVisibleIndex();
        // mList is sorted by index, so [0] is the head. Refilling only on a change keeps the
        // per-frame call cheap.
        if (mList[0].Index != head)
            Refill(head, int.MaxValue);
    }

    /// <summary>Fills every item again (the entries behind them changed).</summary>
    public void UpdateItem()
    {
        if (mCallback == null)
            return;
        foreach (LPUIListItem item in mList)
            mCallback(item, item.Index);
    }

    /// <summary>
    /// The list now has count entries: items are made or destroyed to fit, then all are filled again.
    /// With updateIndex they take the cells where the content now is; without, they keep their indexes
    /// where they can (a page added at the end).
    /// </summary>
    public void UpdateItem(int count, bool updateIndex = true)
    {
        if (mCallback == null)
            return;
        mItemCount = Mathf.Max(0, count);
        int makeCount = Mathf.Min(mItemCount, maxShowCount);
        while (mList.Count < makeCount)
            mList.Add(MakeItem());
        // Destroys from the highest indexes.
        while (mList.Count > makeCount)
        {
            LPUIListItem tail = mList[mList.Count - 1];
            mList.RemoveAt(mList.Count - 1);
            DestroyImmediate(tail.gameObject);
        }
        SetBounds();
        int head = FirstVisibleIndex();
        // Keeps the head but clamps it so the items stay inside the list. With 20 entries, 6 items
        // and head 17, the head becomes 14.
        if (!updateIndex && mList.Count > 0 && mList[0].Index >= 0)
            head = Mathf.Clamp(mList[0].Index, 0, Mathf.Max(0, mItemCount - mList.Count));
        // refreshFrom 0: every kept item is filled again.
        Refill(head, 0);
    }

    /// <summary>Fills the item showing that index again, if it is made.</summary>
    public void UpdateItemByIndex(int index)
    {
        if (mCallback == null)
            return;
        LPUIListItem item = GetItem(index);
        if (item != null)
            mCallback(item, index);
    }

    /// <summary>The item showing that index; null when it is out of the view.</summary>
    public LPUIListItem GetItem(int index)
    {
        return mList.Find(item => item.Index == index);
    }

    /// <summary>Destroys every item: the list is empty.</summary>
    public void RemoveAll()
    {
        StopAllCoroutines();
        mRemoving.Clear();
        mPending.Clear();
        foreach (LPUIListItem item in mList)
        {
            if (item)
                DestroyImmediate(item.gameObject);
        }
        mList.Clear();
        mItemCount = 0;
        SetBounds();
    }

    /// <summary>
    /// Takes the entry at index out of the list, after delay: with tween its item first slides away
    /// (onTweenStart is told). onRemoved gets the index when the entry is gone; then the items after it
    /// move up and are filled again. Without tween this happens at the end of the frame, once the
    /// caller has removed its entry too.
    /// </summary>
    public void RemoveAt(int index, bool tween = false, float delay = 0f, Action<int> onRemoved = null, Action<LPUIListItem> onTweenStart = null)
    {
        if (index < 0 || index >= mItemCount)
            return;
        StartCoroutine(Removing(index, tween, delay, onRemoved, onTweenStart));
    }

    IEnumerator Removing(int index, bool tween, float delay, Action<int> onRemoved, Action<LPUIListItem> onTweenStart)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        LPUIListItem item = GetItem(index);
        if (tween && item != null)
        {
            mRemoving.Add(item);
            if (onTweenStart != null)
                onTweenStart(item);
            Vector3 slide = offset_x == 0f && offset_y == 0f ? new Vector3(-panel.GetViewSize().x, 0f, 0f) : new Vector3(offset_x, offset_y, 0f);
            iTween.MoveTo(item.gameObject, iTween.Hash("position", item.transform.localPosition + slide, "islocal", true,
                "time", RemoveTime, "easetype", iTween.EaseType.linear));
            int[] pending = { index };
            mPending.Add(pending);
            yield return new WaitForSeconds(RemoveTime);
            iTween.Stop(item.gameObject);
            mRemoving.Remove(item);
            mPending.Remove(pending);
            // entries removed meanwhile moved it up
            index = pending[0];
        }
        else
        {
            yield return null;
        }
        // Another removal may have taken this entry (-1) or shortened the list during the wait.
        if (index < 0 || index >= mItemCount)
            yield break;

        mItemCount--;
        // Pending removals after this entry move up one; one for the same entry is dropped.
        foreach (int[] p in mPending)
        {
            if (p[0] == index)
                p[0] = -1;
            else if (p[0] > index)
                p[0]--;
        }
        foreach (LPUIListItem it in mList)
        {
            // Marked -1 so Refill reuses it without handing it to the save callback.
            if (it.Index == index)
                it.SetIndex(-1);
            else if (it.Index > index)
                it.SetIndex(it.Index - 1);
        }
        if (onRemoved != null)
            onRemoved(index);
        // Only when the list is shorter than the items made. The item of the removed entry goes
        // first.
        if (mList.Count > mItemCount)
        {
            LPUIListItem spare = mList.Find(it => it.Index == -1) ?? mList[mList.Count - 1];
            mList.Remove(spare);
            DestroyImmediate(spare.gameObject);
        }
        SetBounds();
        // Items at or after the removed index now show other entries, so they are filled again.
        Refill(FirstVisibleIndex(), index);
    }

    LPUIListItem MakeItem()
    {
        GameObject go = NGUITools.AddChild(gameObject, TemplatePrefab);
        if (go.GetComponent<UIDragScrollView>() == null)
            go.AddComponent<UIDragScrollView>().scrollView = this;
        LPUIListItem item = go.GetComponent<LPUIListItem>();
        item.SetIndex(-1);
        return item;
    }

    // the first index in the view: the content's scroll is the opposite of the clip offset
    int FirstVisibleIndex()
    {
        Vector2 offset = panel.clipOffset;
        // For example, CellHeight 100, clipOffset.y -250 and LineCount 2 give 2.5 lines, floored
        // to 2, so the head is 4.
        float scrolled = Arrangement == EArrangement.Vertical ? -offset.y / Mathf.Max(CellHeight, 1f) : offset.x / Mathf.Max(CellWidth, 1f);
        int head = Mathf.FloorToInt(scrolled) * lineLength;
        // Clamped so every item gets an index inside the list.
        return Mathf.Clamp(head, 0, Mathf.Max(0, mItemCount - mList.Count));
    }

    /// <summary>
    /// Gives the items the indexes head, head + 1 ...: an item already showing one of them keeps it, the
    /// others take the missing ones and are filled. Those at refreshFrom or after are filled again too.
    /// </summary>
    void Refill(int head, int refreshFrom)
    {
        var taken = new HashSet<int>();
        var spare = new List<LPUIListItem>();
        foreach (LPUIListItem item in mList)
        {
            // taken.Add turns a second item with the same index into a spare.
            if (item.Index >= head && item.Index < head + mList.Count && item.Index < mItemCount && taken.Add(item.Index))
            {
                if (item.Index >= refreshFrom && mCallback != null)
                    mCallback(item, item.Index);
                continue;
            }
            spare.Add(item);
        }
        int next = head;
        foreach (LPUIListItem item in spare)
        {
            while (taken.Contains(next))
                next++;
            taken.Add(next);
            // Saves the old entry before the item is given a new one; items without an entry are
            // skipped.
            if (mSaveCallback != null && item.Index >= 0)
                mSaveCallback(item, item.Index);
            item.SetIndex(next);
            if (mCallback != null)
                mCallback(item, next);
        }
        mList.Sort((a, b) => a.Index.CompareTo(b.Index));
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].Prev = i > 0 ? mList[i - 1] : null;
            mList[i].Next = i < mList.Count - 1 ? mList[i + 1] : null;
            if (!mRemoving.Contains(mList[i]))
                mList[i].transform.localPosition = CellPosition(mList[i].Index / lineLength, mList[i].Index % lineLength);
        }
    }

    // the centre of a cell in the content, the first line starting at the top left of the clip region
    Vector3 CellPosition(int line, int place)
    {
        Vector4 clip = panel.baseClipRegion;
        Vector2 view = panel.GetViewSize();
        float left = clip.x - view.x * 0.5f;
        float top = clip.y + view.y * 0.5f;
        if (Arrangement == EArrangement.Vertical)
            return new Vector3(left + CellWidth * (place + 0.5f), top - CellHeight * (line + 0.5f), 0f);
        return new Vector3(left + CellWidth * (line + 0.5f), top - CellHeight * (place + 0.5f), 0f);
    }

    /// <summary>
    /// Puts two invisible cell-sized widgets at the first and the last cell, so that the bounds of the
    /// content are those of the whole list, not of the items made; the panel drags only when the list
    /// is longer than the view.
    /// </summary>
    void SetBounds()
    {
        if (mFirstRect == null)
            mFirstRect = MakeRect("first rect");
        if (mLastRect == null)
            mLastRect = MakeRect("last rect");
        bool any = mItemCount > 0;
        mFirstRect.gameObject.SetActive(any);
        mLastRect.gameObject.SetActive(any);
        if (!any)
        {
            enabled = false;
            return;
        }
        foreach (Transform rect in new[] { mFirstRect, mLastRect })
            rect.GetComponent<UIWidget>().SetDimensions((int)CellWidth, (int)CellHeight);
        mFirstRect.localPosition = CellPosition(0, 0);
        // The last mark spans a full line width even when the last line is short.
        mLastRect.localPosition = CellPosition(lines - 1, Mathf.Min(mItemCount, lineLength) - 1);
        Vector2 view = panel.GetViewSize();
        enabled = Arrangement == EArrangement.Vertical ? lines * CellHeight > view.y : lines * CellWidth > view.x;
    }

    Transform MakeRect(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        go.AddComponent<UIWidget>();
        return go.transform;
    }

    // the move that brings the content back inside the view
    Vector3 Constraint()
    {
        Vector2 view = panel.GetViewSize();
        Vector2 offset = panel.clipOffset;
        if (Arrangement == EArrangement.Vertical)
        {
            float scrolled = -offset.y;
            // Scroll is kept between 0 and the list's excess length. With view 800 and 10 lines of
            // 100, a scroll of 260 gives a move of -60.
            float target = Mathf.Clamp(scrolled, 0f, Mathf.Max(0f, lines * CellHeight - view.y));
            return new Vector3(0f, target - scrolled, 0f);
        }
        float scrolledX = offset.x;
        float targetX = Mathf.Clamp(scrolledX, 0f, Mathf.Max(0f, lines * CellWidth - view.x));
        // A horizontal move shifts clipOffset.x the opposite way, hence the reversed difference.
        return new Vector3(scrolledX - targetX, 0f, 0f);
    }
}
