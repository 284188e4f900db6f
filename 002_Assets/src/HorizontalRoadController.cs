/*
 * Holds the ordered segments of one path, builds them from saved data or from editing keys, and
 * drives their progress. Segments come from NewLobbyControl's object pool and are returned to it.
 * Segments are only appended, or removed from a given point to the end, so each one's index always
 * equals its place in the list. Setting value spreads overall progress over the segments and moves
 * the ignition marker via GetPosition. A right-button drag moves the controller, and UpdateMove
 * then folds that offset into the children; Start must have run before a drag, since it finds the
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalRoadController : MonoBehaviour
{
    /// <summary>
    /// Lower four bits of a category, as in HorizontalRoad.
    /// </summary>
    private const int LineDirectionMask = 0x0F;

    private Camera _camera = null;

    /// <summary>
    /// Marker shown along the path while progress is strictly between 0 and 1.
    /// </summary>
    [SerializeField]
    private GameObject _ignition = null;
    /// <summary>
    /// Pooled arrow object. At most one exists at a time; AddArrow adds it and RemoveArrow releases
    /// it.
    /// </summary>
    private GameObject _arrow = null;

    private float _value = 0;
    /// <summary>
    /// Segments in path order.
    /// </summary>
    private List<HorizontalRoad> _lstRoad = new List<HorizontalRoad>();

    private string _prefix = string.Empty;

    #region Properties
    public string prefix
    {
        get { return _prefix; }
        set { _prefix = value; }
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see and affect later changes.
    /// </summary>
    public List<HorizontalRoad> GetRoads()
    {
        return _lstRoad;
    }
    #endregion

    public void Start()
    {
        _camera = NGUITools.FindInParents<Camera>(gameObject);
    }

    public void OnDestroy()
    {
        RemoveAll();

        _camera = null;
        _arrow = null;
        _lstRoad.Clear();
    }

    /// <summary>
    /// Overall progress across the path, from 0 to 1. Each segment gets its share in order. With 4
    /// segments and value 0.6, bar is 2.4, and the segments get 1, 1, 0.4 and 0.
    /// </summary>
    public float value
    {
        get { return _value; }
        set
        {
            _value = value;

            float bar = _value * _lstRoad.Count;
            for (int i = 0; i < _lstRoad.Count; i++)
            {
                _lstRoad[i].value = Mathf.Min(1, bar);
                bar = Mathf.Max(bar - 1, 0);
            }

            if (_ignition != null)
            {
                // The marker is hidden at both ends, and shown and positioned in between.
                if (_value > 0 && _value < 1)
                {
                    if (!_ignition.activeSelf)
                    {
                        _ignition.SetActive(true);
                    }
                    _ignition.transform.localPosition = this.GetPosition(_value);
                }
                else
                {
                    if (_ignition.activeSelf)
                    {
                        _ignition.SetActive(false);
                    }
                }
            }
        }
    }
    public void hideIgnition()
	{
        if (_ignition == null)
        {
            return;
        }
        if (_ignition.activeSelf)
        {
            _ignition.SetActive(false);
        }
    } 
	/// <summary>
	/// Shows the marker if it is hidden and sets its local position directly, bypassing value.
	/// </summary>
	public void changeIgnitionPosition(Vector3 vet3)
	{
        if (_ignition == null)
        {
            return;
        }
        if (!_ignition.activeSelf)
        {
            _ignition.SetActive(true);
        }
        _ignition.transform.localPosition = vet3;

    }
    #region Public Interface
    public GameObject GetIgnition()
    {
        return _ignition;
    }

    public int GetRoadCount()
    {
        return _lstRoad.Count;
    }

    public RoadData GetData(int index)
    {
        if (index < 0 || index >= _lstRoad.Count)
        {
            return null;
        }
        return _lstRoad[index].GetData();
    }

    /// <summary>
    /// Removes the segment at index and every later one, working from the end. With 5 segments,
    /// Remove(2) releases 4, 3 and 2 and keeps 0 and 1. Without the lobby instance, the objects
    /// leave the list but are not released to the pool.
    /// </summary>
    public void Remove(int index)
    {
        if (index < 0 || index >= _lstRoad.Count)
        {
            return;
        }

        for (int i = _lstRoad.Count - 1; i >= index; i--)
        {
            if (NewLobbyControl.instance)
                NewLobbyControl.instance.flyweights.Release(_lstRoad[i].gameObject);

            _lstRoad.RemoveAt(i);
        }
    }

    /// <summary>
    /// Releases the arrow and every still-existing segment to the pool, then empties the list.
    /// Unity's null check skips segments that were already destroyed.
    /// </summary>
    public void RemoveAll()
    {
        RemoveArrow();

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            foreach (var road in _lstRoad)
            {
                if (road)
                    NewLobbyControl.instance.flyweights.Release(road.gameObject);
            }
        }

        _lstRoad.Clear();
    }

    public HorizontalRoad GetLast()
    {
        if (_lstRoad.Count == 0)
        {
            return null;
        }
        return _lstRoad[_lstRoad.Count - 1];
    }

    /// <summary>
    /// Takes a pooled segment, initialises it with the current count as its index, then appends it.
    /// This keeps each index equal to its list position.
    /// </summary>
    public void AddRoad(RoadData data)
    {
        GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(8);
        if (obj == null)
        {
            Logger.Log("HorizontalRoad is null.");
            return;
        }

        HorizontalRoad road = obj.GetComponent<HorizontalRoad>();

        
        if (_lstRoad == null)
        {
            Logger.Log("_lstRoad = null;");
        }

        if (data == null)
        {
            Logger.Log("data = null;");
        }

        if (road == null)
        {
            Logger.Log("road = null;");
        }

        road.Init(_lstRoad.Count, data, this);

        
        _lstRoad.Add(road);
    }

    /// <summary>
    /// Acts only when segments exist and no arrow is out. It places the arrow at x = 260, at the
    /// last segment's height, and wires its click to OnArrowClick.
    /// </summary>
    public void AddArrow()
    {
        if (_lstRoad == null || _lstRoad.Count == 0 || _arrow != null)
        {
            return;
        }

        HorizontalRoad road = _lstRoad[_lstRoad.Count - 1];
        if (road == null)
        {
            return;
        }

        GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(11);
        if (obj != null)
        {
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;

            Vector3 pos = road.transform.localPosition;
            pos.x = 260;
            obj.transform.localPosition = pos;

            _arrow = obj;
            UIEventListener.Get(_arrow).onClick = this.OnArrowClick;


            UISprite spr = obj.GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.ParentHasChanged();
            }
        }
    }

    public void RemoveArrow()
    {
        if (_arrow == null)
        {
            return;
        }

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            NewLobbyControl.instance.flyweights.Release(_arrow);

        _arrow = null;
    }

    /// <summary>
    /// Appends a segment leaving the last one in direction. Nothing happens when there are no
    /// segments, or after an end segment (WEST_IN). An end request is also ignored unless the last
    /// segment's lower bits name an east exit, and any other request is ignored when
    /// GetNextCategory refuses the turn. The new segment takes the last one's prefix, and its
    /// centre comes from GetNextPosition.
    /// </summary>
    public void AddRoad(RoadCategory direction)
    {
        HorizontalRoad last = GetLast();
        if (last == null || last.category == RoadCategory.WEST_IN)
        {
            return;
        }

        RoadCategory nextLDirection = RoadCategory.NONE;
        if (direction == RoadCategory.WEST_IN)
        {
            if (((int)last.category & LineDirectionMask) != (int)RoadCategory.EAST_OUT)
            {
                return;
            }
            nextLDirection = direction;
        }
        else
        {
            nextLDirection = last.GetNextCategory(direction);
            if (nextLDirection == RoadCategory.NONE)
            {
                return;
            }
        }

        RoadData data = new RoadData();
        data.prefix = last.prefix;
        data.category = (int)nextLDirection;
        data.pos = last.GetNextPosition(nextLDirection);

        AddRoad(data);
    }

    /// <summary>
    /// Maps overall progress to a point on the path. The integer part of val times the count picks
    /// the segment, and the fraction is passed on to it. With 4 segments, 0.6 gives segment 2 at
    /// 0.4. A value of 1 gives bar 4, which is clamped to segment 3 at fraction 1, its end.
    /// </summary>
    public Vector3 GetPosition(float val)
    {
        if (_lstRoad.Count == 0)
        {
            return Vector3.zero;
        }

        val = Mathf.Clamp01(val);
        float bar = val * _lstRoad.Count;

        int index = (int)bar;
        index = Mathf.Clamp(index, 0, _lstRoad.Count - 1);

        float percentage = bar - index;

        return _lstRoad[index].GetPosition(percentage);
    }
    #endregion

    #region Public Interface ==> OnValueChanged & OnButtonPressed
    /// <summary>
    /// Empty in this class. Among the handlers below, the letter keys add segments in their
    /// directions, C ends the path, and Delete removes segments from index onward.
    /// </summary>
    public virtual void OnButtonUpArrow(int index)
    {
        
    }

    public virtual void OnButtonDownArrow(int index)
    {
        
    }

    public virtual void OnButtonLeftArrow(int index)
    {
        
    }

    public virtual void OnButtonRightArrow(int index)
    {

    }

    public virtual void OnButtonW(int index)
    {
        AddRoad(RoadCategory.NORTH_OUT);
    }

    public virtual void OnButtonS(int index)
    {
        AddRoad(RoadCategory.SOUTH_OUT);
    }

    public virtual void OnButtonA(int index)
    {
        AddRoad(RoadCategory.WEST_OUT);
    }

    public virtual void OnButtonD(int index)
    {
        AddRoad(RoadCategory.EAST_OUT);
    }

    public virtual void OnButtonC(int index)
    {
        AddRoad(RoadCategory.WEST_IN);
    }

    public virtual void OnButtonComma(int index)
    {

    }

    public virtual void OnButtonPerid(int index)
    {

    }

    public virtual void OnButtonBackSpace(int index)
    {

    }

    public void OnButtonDelete(int index)
    {
        Remove(index);
    }
    #endregion

    public void OnMouseMove()
    {
        StartCoroutine(_OnMouseMove());
    }

    /// <summary>
    /// Keeps the grab offset so the path does not jump to the cursor. It follows the mouse each
    /// frame while the right button is held, then bakes the move into the children and saves.
    /// </summary>
    private IEnumerator _OnMouseMove()
    {
        // z coordinates of game object on screen
        Vector3 scrSpace = _camera.WorldToScreenPoint(transform.position );

        // offset between object coordinates and mouse coordinates
        Vector3 offset = transform.position - _camera.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));

        // keep track of the mouse down
        while (Input.GetMouseButton(1))
        {
            // tracking the horizontal movement of the mouse [with fixed z]
            Vector3 curScreenSpace = new Vector3( Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);

            // convert screen position to world position with offset changes
            Vector3 curPosition = _camera.ScreenToWorldPoint( curScreenSpace ) + offset;
            
            // it will update target gameobject's current postion.
            transform.position = curPosition;

            yield return null;
        }

        UpdateMove();

        if (HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.SaveStage();
        }

        yield return null;
    }

    /// <summary>
    /// Moves the controller back to the origin and shifts each segment and each HorizontalButton
    /// child by the same amount, so they keep their places. Each segment then re-stretches its
    /// start or end dot for its new position.
    /// </summary>
    public void UpdateMove()
    {

        if (_lstRoad.Count == 0)
        {
            return;
        }

        Vector3 offset = transform.localPosition;
        transform.localPosition = Vector3.zero;

        foreach (var road in _lstRoad)
        {
            road.transform.localPosition += offset;
            road.AttuneToWindow();
        }

        var buttons = GetComponentsInChildren<HorizontalButton>();
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                button.transform.localPosition += offset;
            }
        }
    }

    /// <summary>
    /// Gives the stage scroll view a small leftward momentum and finishes the drag through the
    /// stage controller.
    /// </summary>
    public void OnArrowClick(GameObject obj)
    {
        HorizontalStageController.instance._scroll.currentMomentum = new Vector3(-0.1f, 0, 0);
        HorizontalStageController.instance.OnDragFinished(false);
    }
}
