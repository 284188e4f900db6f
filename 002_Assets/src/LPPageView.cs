/*
 * Runs a horizontally paging NGUI view that keeps at most three page objects alive and recycles
 * them, so any number of pages costs at most three instantiated templates. Init builds the items,
 * each optionally filled with a grid of sub items, then ShowPage(0) binds data through
 * OnTweenComplete. PrevPage and NextPage tween all three items one page width. Drag input
 * forwarded by LPPageViewItem flows through StartDrag, OnDrag and StopDrag, ending in
 * OnDragTweenComplete. _itemIdxes maps the left, center and right slots to _items, UpdateItemIdxes
 * rotates it and UpdateData rebinds changed items through the index callback.
 */
using UnityEngine;
using System.Collections.Generic;

// 大於屏幕大小的單一物件(ItemSize>=ScreenSize),無子物件
// 小於屏幕大小的物件(ItemSize<ScreenSize),&&ItemSize*ItemCount>=ScreenSize,有子物件
// SubTemplatePrefab作為子模板,其父節點SubItem會作為AddChild的對象
// SubItem裡的UI布局請不要使用Anchors,子物件UI布局可以使用相對位置
// 此兩種情況外的物件,請不要使用此組件(兩個都是極端大或極端小)
// 子物件UIPanel無效,外層PanelView實施Cliping

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class LPPageView : MonoBehaviour
{
	// TemplatePrefab/SubTemplatePrefab作為子模板
	public GameObject TemplatePrefab;
	public GameObject SubTemplatePrefab;

	// 跨Pages子物件的大小
	public Vector2 pageItemSize = Vector2.one;
	// 子物件的大小
	public Vector2 pageSubItemSize = Vector2.one;
	// 子物件數量
	public Vector2 pageSubItemCount = Vector2.zero;
	// 子物件间距
	public Vector2 pageSubItemsSpace = Vector2.zero;
	// 邊緣是否顯示其他page的部分
	public bool loopDisplay = true;

	/// <summary>
	/// Receives the page item (or its owner) together with the page index it now shows.
	/// </summary>
	public delegate void ChangeIndexDelegate(LPPageViewItem item, int index);
	public delegate void CurPageChangedDelegate(int curPage);
	private ChangeIndexDelegate _changeIdxCallback;
	private CurPageChangedDelegate _curPageChangedCallback;

	private UIPanel _panel;
	private int _pagesCount;	// 共有幾個Page
	private int _pageGridsCount; // 每個Page含有Grid的數量
	private int _itemCount;		// 每個Page實際共需存儲幾個Item(用於滑動時暫時存放相鄰的Page)
	private LPPageViewItem[] _items;	// 實際存放Item的緩存(用於save garbage,避免頻繁new和delete)
	/// <summary>
	/// Slot order left, center, right: _itemIdxes[1] is the index into _items of the page item
	/// sitting at x = 0.
	/// </summary>
	private int[] _itemIdxes;			// _items的索引
	
    private int _direct = 0;	// 每次移動的方向(-1為沿X軸負方向排列,1反之,0為PageView初始化時)
    private int _tweenDirect = 0;	// 翻頁Tween進行中的方向(0為無)
    public bool isMoving { get; private set; }
    public int curPage { get; private set; }

    /// <summary>
    /// Working x positions during a drag, indexed like _items rather than by slot.
    /// </summary>
    private Vector3[] _draggingPos;
    /// <summary>
    /// Horizontal drag accumulated since StartDrag, pulled back by one page width each time an item
    /// wraps around.
    /// </summary>
    private float _dragDist = 0;
    
    void Awake()
    {
        _panel = GetComponent<UIPanel>();
        if (_panel != null)
        {
            // AlphaClip makes this panel clip the neighbouring pages that sit outside its area.
            _panel.clipping = UIDrawCall.Clipping.AlphaClip;
        }
        _draggingPos = new Vector3[3];
    }
    
	public void Init(int count, ChangeIndexDelegate changeIdxCallback, CurPageChangedDelegate curPageChangedCallback = null)
	{
		RemoveAll();

		if (count > 0)
		{
			// Grid cells per page. For example, 3x2 sub items give 6 cells, so 14 entries need
			// CeilToInt(14/6) = 3 pages; with a zero count the grid is 0 and count is taken as the
			// page count.
			_pageGridsCount = (int)pageSubItemCount.x * (int)pageSubItemCount.y;
			float itemsWidth = ((int)pageSubItemCount.x * pageSubItemSize.x + ((int)pageSubItemCount.x - 1) * pageSubItemsSpace.x);
			float itemsHeight = ((int)pageSubItemCount.y * pageSubItemSize.y + ((int)pageSubItemCount.y - 1) * pageSubItemsSpace.y);
			if (_pageGridsCount > 1)
			{
				_pagesCount = Mathf.CeilToInt(count / (_pageGridsCount * 1f));
			}
			else
			{
				_pagesCount = count;	// 此時count為pageCount
			}
			// A single page needs one item and never cycles; two or more pages always use three
			// items, so with two pages the left and right slots show the same page.
			_itemCount = _pagesCount == 1 ? 1 : 3;

			this._changeIdxCallback = changeIdxCallback;
			this._curPageChangedCallback = curPageChangedCallback;
			this._items = new LPPageViewItem[_itemCount];
			this._itemIdxes = new int[_itemCount];

			for (int i = 0; i < _itemCount; ++i)
			{
				LPPageViewItem item = NGUITools.AddChild(gameObject, TemplatePrefab).GetComponent<LPPageViewItem>();
				if (_pageGridsCount >= 1)
				{
					// Rows are added from the highest y down, so subItems[0] is the top-left cell
					// and indices run left to right, top to bottom.
					for (int j = (int)pageSubItemCount.y - 1; j >= 0; --j)
					{
						for (int k = 0; k < pageSubItemCount.x; ++k)
						{
							LPPageViewItem subItem = NGUITools.AddChild(item.gameObject, SubTemplatePrefab).GetComponent<LPPageViewItem>();
							// Centers the grid on the item. With size 100, space 10 and 3 columns,
							// itemsWidth is 320 and the offset is 110, giving x = -110, 0, 110.
							float xPos = (pageSubItemSize.x + pageSubItemsSpace.x) * k - (itemsWidth - pageSubItemSize.x) / 2f;
							float yPos = (pageSubItemSize.y + pageSubItemsSpace.y) * j - (itemsHeight - pageSubItemSize.y) / 2f;
							subItem.transform.localPosition = new Vector3(xPos, yPos, 0f);
							item.subItems.Add(subItem);
						}
					}
				}
				// Only multi-page views get pageView set, so items of a single page ignore drag
				// events.
				if (_itemCount > 1)
				{
					item.pageView = this;
				}
				this._items[i] = item;
			}
			// RemoveAll left curPage at -1, so page 0 differs and, with _direct at 0, binds
			// immediately without a tween.
			ShowPage(0);
		}
	}
    
    public void ShowPage(int page)
    {
        if (curPage != page)
        {
            if (page >= 0 && page < _pagesCount)
            {
                curPage = page;
                if (_direct == 0)
                {
                    OnTweenComplete(0);
                }
                else
                {
                    isMoving = true;
                    _tweenDirect = _direct;
                    // Only the first item's tween carries the completion callback, so
                    // OnTweenComplete runs once with _direct. A direction of 1 shifts everything
                    // right to reveal the previous page.
                    iTween.MoveTo(_items[0].gameObject, iTween.Hash("x", _items[0].transform.localPosition.x + pageItemSize.x * _direct,
                        "time", 0.5f, "islocal", true, "oncomplete", "OnTweenComplete", "oncompletetarget", gameObject, "oncompleteparams", _direct));
                    iTween.MoveTo(_items[1].gameObject, iTween.Hash("x", _items[1].transform.localPosition.x + pageItemSize.x * _direct,
                        "time", 0.5f, "islocal", true));
                    iTween.MoveTo(_items[2].gameObject, iTween.Hash("x", _items[2].transform.localPosition.x + pageItemSize.x * _direct,
                        "time", 0.5f, "islocal", true));
                }
                // Cleared so a direct ShowPage call not made through PrevPage or NextPage jumps
                // without animating.
                _direct = 0;
            }
        }
    }

    /// <summary>
    /// A direction of -1 means items moved left and the next page is shown; 1 means the previous
    /// one. Both wrap around the page count.
    /// </summary>
    void UpdateCurPage(int direct)
    {
        if (direct == -1)
        {
            curPage++;
            if (curPage >= _pagesCount)
            {
                curPage = 0;
            }
        }
        else if (direct == 1)
        {
            curPage--;
            if (curPage < 0)
            {
                curPage = _pagesCount - 1;
            }
        }
    }

    /// <summary>
    /// 上一頁按鈕等調用的方法
    /// </summary>
    public void PrevPage()
    {
        if (!isMoving && _pagesCount > 1)
        {
            int nextPage = curPage - 1;
            if (nextPage < 0)
            {
                nextPage = _pagesCount - 1;
            }
            _direct = 1;
            ShowPage(nextPage);
        }
    }

    /// <summary>
    /// 下一頁按鈕等調用的方法
    /// </summary>
    public void NextPage()
    {
        if (!isMoving && _pagesCount > 1)
        {
            int nextPage = curPage + 1;
            if (nextPage >= _pagesCount)
            {
                nextPage = 0;
            }
            _direct = -1;
            ShowPage(nextPage);
        }
    }

    /// <summary>
    /// Finishes a page change. It snaps the three slots to x = -width, 0, width after stopping any
    /// running tween, rotates the slot map by direct and rebinds data.
    /// </summary>
    void OnTweenComplete(int direct)
    {
        _tweenDirect = 0;
        if(_itemCount == 1)
        {
            // Single-page case: sub items get plain indices 0..n-1 and the callbacks fire on every
            // call.
            _items[0].SetIndex(0);
            for (int idx = 0; idx < _items[0].subItems.Count; ++idx)
            {
                _items[0].subItems[idx].SetIndex(idx);
            }
            _changeIdxCallback(_items[0], 0);
            if (_curPageChangedCallback != null)
                _curPageChangedCallback(curPage);
            return;
        }
        UpdateItemIdxes(direct);
        for (int i = 0; i < 3; ++i)
        {
            int idx = _itemIdxes[i];
            LPPageViewItem item = _items[idx];
            iTween.Stop(item.gameObject);
            item.transform.localPosition = new Vector3(-pageItemSize.x + pageItemSize.x * i, 0f, 0f);
        }
        UpdateData();
        isMoving = false;
    }

    // 想象成Items沿X軸的三個"Page",每次移動後更新存放
    // direct is 0:  { 2, 0, 1 }
    // direct is 1:  { i0, i1, i2 } => { i2, i0, i1 }
    // direct is -1: { i0, i1, i2 } => { i1, i2, i0 }
    void UpdateItemIdxes(int direct)
    {
        if (direct == 0)
        {
            // Initial layout: item 2 on the left, item 0 in the center, item 1 on the right.
            _itemIdxes[0] = 2;
            _itemIdxes[1] = 0;
            _itemIdxes[2] = 1;
        }
        else if (direct == 1)
        {
            int temp = _itemIdxes[2];
            _itemIdxes[2] = _itemIdxes[1];
            _itemIdxes[1] = _itemIdxes[0];
            _itemIdxes[0] = temp;
        }
        else if (direct == -1)
        {
            // For example, {2,0,1} becomes {0,1,2}: the item that left on the left side is reused
            // on the right.
            int temp = _itemIdxes[0];
            _itemIdxes[0] = _itemIdxes[1];
            _itemIdxes[1] = _itemIdxes[2];
            _itemIdxes[2] = temp;
        }
    }

    // 移動結束時,更新新增的顯示Item數據
    void UpdateData()
    {
        for (int i = 0; i < 3; ++i)
        {
            // Pages for the left, center and right slots, wrapped. With 5 pages and curPage 0 this
            // gives 4, 0, 1.
            int curIdx = curPage + i - 1;
            if (curIdx < 0)
            {
                curIdx = _pagesCount - 1;
            }
            else if (curIdx >= _pagesCount)
            {
                curIdx = 0;
            }
            int itmIdx = _itemIdxes[i];
            LPPageViewItem item = _items[itmIdx];
            // Only items whose page changed are rebound, which after a one-step move is normally
            // just the recycled item.
            if (item.Index != curIdx)
            {
                item.SetIndex(curIdx);
                if (_pageGridsCount > 0)
                {
                    for (int idx = 0; idx < _pageGridsCount; ++idx)
                    {
                        // Sub item index is page * cells + cell. With 6 cells, page 2 gives
                        // 12..17, which can run past the entry count on a last page that is not
                        // full.
                        item.subItems[idx].SetIndex(curIdx * _pageGridsCount + idx);
                    }
                }
                _changeIdxCallback(item, curIdx);       // 三種實例化數據的情況,需要調用保存的回調函數
            }
        }
        if (_curPageChangedCallback != null)
            _curPageChangedCallback(curPage);
    }

    public void RemoveAll()
    {
        // -1 guarantees the next ShowPage(0) is treated as a change.
        curPage = -1;
        if (_items != null)
        {
            for (int i = 0, num = _items.Length; i < num; ++i)
            {
                // DestroyImmediate is used so that removal also works in edit mode under
                // ExecuteInEditMode.
                DestroyImmediate(_items[i].gameObject, true);
            }
            _items = null;
        }
        _itemIdxes = null;
        _itemCount = 0;
        _direct = 0;
        _pagesCount = 0;
        _pageGridsCount = 0;
    }
    
    public void StartDrag()
    {
        // A button tween still running is completed at once, so the drag starts from settled
        // positions and an updated curPage.
        if (isMoving && _tweenDirect != 0)
        {
            OnTweenComplete(_tweenDirect);
        }
        for (int i = 0; i < 3; ++i)
        {
            _draggingPos[i] = _items[i].transform.localPosition;
            iTween.Stop(_items[i].gameObject);
        }
        _dragDist = 0;
        // Keeps PrevPage and NextPage blocked until the drag has snapped.
        isMoving = true;
    }
    
    /// <summary>
    /// 拖拽開始後,每幀調用
    /// </summary>
    /// <param name="delta"></param>
    public void OnDrag(Vector2 delta)
    {
        float deltaX = delta.x;
        _dragDist += deltaX;
        int direct = 0;
        for (int i = 0; i < 3; ++i)
        {
            _draggingPos[i].x += deltaX;
            // Wrap-around. With width 100, dragging -100, 0, 100 right by 100 puts one item at
            // 200, which jumps to -100; curPage steps back one page and slots and data are
            // refreshed.
            if (_draggingPos[i].x >= pageItemSize.x * 2f && deltaX > 0)
            {
                _draggingPos[i].x -= pageItemSize.x * 3f;
                _dragDist -= pageItemSize.x;
                UpdateCurPage(1);
                direct = 1;
            }
            else if (_draggingPos[i].x <= -pageItemSize.x * 2f && deltaX < 0)
            {
                _draggingPos[i].x += pageItemSize.x * 3f;
                _dragDist += pageItemSize.x;
                UpdateCurPage(-1);
                direct = -1;
            }
            _items[i].transform.localPosition = _draggingPos[i];
        }
        if (direct != 0)
        {
            UpdateItemIdxes(direct);
            UpdateData();
        }
    }

    /// <summary>
    /// 拖拽結束後調用
    /// </summary>
    public void StopDrag()
    {
        for (int i = 0; i < 3; ++i)
        {
            float posX = _draggingPos[i].x;
            float direction = 0f;
            // At most one item lies within half a page of center; it is snapped to 0 and the loop
            // stops.
            if (posX >= -pageItemSize.x / 2f && posX <= pageItemSize.x / 2f)
            {
                if (posX < 0)
                {
                    direction = 1f;
                }
                else if (posX > 0)
                {
                    direction = -1f;
                }
                float dist = Mathf.Abs(posX);
                for (int j = 0; j < 3; ++j)
                {
                    _draggingPos[j].x += dist * direction;
                }
                // Snap time scales with distance: half a page takes 0.25 s, a full page would take
                // 0.5 s.
                float time = dist / pageItemSize.x * 0.5f;
                // Only a remaining drag of at least half a page counts as a page change on
                // completion; otherwise the snap just clears isMoving.
                int moveDirection = Mathf.Abs(_dragDist) >= pageItemSize.x / 2f ? (int)direction : 0;
                iTween.MoveTo(_items[0].gameObject, iTween.Hash("x", _items[0].transform.localPosition.x + dist * direction,
                    "time", time, "islocal", true, "oncomplete", "OnDragTweenComplete", "oncompletetarget", gameObject,
                    "oncompleteparams", moveDirection));
                iTween.MoveTo(_items[1].gameObject, iTween.Hash("x", _items[1].transform.localPosition.x + dist * direction,
                    "time", time, "islocal", true));
                iTween.MoveTo(_items[2].gameObject, iTween.Hash("x", _items[2].transform.localPosition.x + dist * direction,
                    "time", time, "islocal", true));
                break;
            }
        }
    }

    /// <summary>
    /// Applies the page step decided in StopDrag, then rotates slots and rebinds as a button move
    /// would.
    /// </summary>
    void OnDragTweenComplete(int direct)
    {
        if (direct != 0)
        {
            UpdateCurPage(direct);
            OnTweenComplete(direct);
        }
        isMoving = false;
    }
}

/// <summary>
/// Page or sub item that forwards NGUI press and drag events to its owning view when pageView is
/// set.
/// </summary>
public class LPPageViewItem : LPUIListItem
{
	public LPPageView pageView;
    public List<LPPageViewItem> subItems = new List<LPPageViewItem>();

    void OnPress(bool pressed)
    {
        
        // Releasing the press ends the drag by starting the snap animation.
        if (pageView && !pressed)
        {
            pageView.StopDrag();
        }
    }

    void OnDragStart()
    {
        if (pageView)
        {
            pageView.StartDrag();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (pageView)
        {
            pageView.OnDrag(delta);
        }
    }
}
