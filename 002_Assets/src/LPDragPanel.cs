/*
 * Keeps an NGUI scroll list cheap by placing item objects only near the current scroll position
 * and reusing them. Each frame, Update calls UpdatePosition, which turns the scroll transform's
 * local position plus half the panel's view size into a cell index. When that index changes,
 * UpdateItem fills the cells within bundle of it, first reusing objects returned through
 * AddWaitingItem and only then adding a new prefab child. _lstIndex holds the sequence numbers
 * already placed. total starts at zero here, so no item is placed until it is raised, and
 * ResetPanel forgets all placed and waiting items without destroying them.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class LPDragPanel : MonoBehaviour
{
    public Transform scrollTans;
    public GameObject itemPrefab;

	public float posX;
    public float posY;
    public int bundle = 3;
    /// <summary>
    /// Starts at -1 so the first UpdatePosition always sees a change and the first frame fills the
    /// list.
    /// </summary>
    protected int _pos = -1;
    public UIScrollView _scroll;
    public UIGrid _grid;

    protected List<GameObject> _waitingItems = new List<GameObject>();
    /// <summary>
    /// Sequence numbers that currently have a placed object; UpdateItem skips these so a cell never
    /// gets two objects.
    /// </summary>
    protected HashSet<int> _lstIndex = new HashSet<int>();
    protected int total;

    public delegate void _OnUpdateItemContents(LPScrollListItem item, int seq);
    public _OnUpdateItemContents onUpdateItemContents;

    private UIPanel mPanel;
    private Transform mTrans;

    void Start()
    {
        _waitingItems.Clear();
        _lstIndex.Clear();
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    /// <summary>
    /// Returns an item for reuse and frees its sequence number, so a later UpdateItem for that
    /// number places an object again; the object itself is not deactivated here.
    /// </summary>
    public void AddWaitingItem(GameObject go, int seq)
    {
        _lstIndex.Remove(seq);
        _waitingItems.Add(go);
    }

    public virtual void AddItem(int seq)
    {

    }

    public virtual void UpdateItem(int seq)
    {
        if (_lstIndex.Contains(seq))
            return;

        GameObject go = null;
        if (_waitingItems.Count > 0)
        {
            go = _waitingItems[0];
            _waitingItems.RemoveAt(0);
        }
        else
        {
            go = NGUITools.AddChild(gameObject, itemPrefab);
        }

        if (_scroll.movement == UIScrollView.Movement.Vertical)
        {
            // Cells run downward from the origin: seq 3 with cellHeight 100 lands at (0, -300, 0);
            // horizontal lists place it to the right by cellWidth instead.
            go.transform.localPosition = Vector3.down * seq * _grid.cellHeight;
        }
        else if (_scroll.movement == UIScrollView.Movement.Horizontal)
        {
            go.transform.localPosition = Vector3.right * seq * _grid.cellWidth;
        }
        LPScrollListItem item = go.GetComponent<LPScrollListItem>();
        item.on = false;
        item._index = seq;

        if (onUpdateItemContents != null)
            onUpdateItemContents(item, seq);

        go.SetActive(true);
        _lstIndex.Add(seq);

    }

    void Update()
    {
        

        if (!UpdatePosition())
            return;

        // Covers bundle cells before and after the current index: bundle 3 and _pos 10 give seq 7
        // to 12, and the range check drops numbers below zero or at or above total.
        for (int i = -bundle; i < bundle; ++i)
        {
            int seq = i + _pos;
            if (seq >= 0 && seq < total)
                UpdateItem(seq);
        }
    }

    public bool UpdatePosition()
    {
        int np = 0;
        if (_scroll.movement == UIScrollView.Movement.Vertical)
        {
            // Example: local y 250 and a view height of 400 give posY 450, and with cellHeight 100
            // the index is floor(4.5) = 4; Abs folds negative positions into positive indexes.
            posY = scrollTans.localPosition.y + _scroll.panel.GetViewSize().y / 2;
            np = Mathf.Abs(Mathf.FloorToInt(posY / _grid.cellHeight));
        }
        else if (_scroll.movement == UIScrollView.Movement.Horizontal)
        {
            posX = scrollTans.localPosition.x + _scroll.panel.GetViewSize().x / 2;
            np = Mathf.Abs(Mathf.FloorToInt(posX / _grid.cellWidth));
        }

        // Returns true only when the index moves to another cell, so Update does no work while
        // scrolling stays within one cell.
        if (_pos != np)
        {
            _pos = np;
            return true;
        }

        return false;
    }

    public void ResetPanel()
    {
        _pos = -1;
        _waitingItems.Clear();
        _lstIndex.Clear();
    }
}
