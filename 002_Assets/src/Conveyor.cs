/*
 * Runs one tile of a conveyor chain on a six-sided board: prev and next hold the sides where
 * jewels enter and leave. AddDirection links a neighbouring tile's conveyor by setting its prev to
 * the side facing back, and SplitLicked and Remove undo those links. UpdateConveyor turns the two
 * sides into a road frame, a rotation and end markers. MoveJewel first checks with canMove that
 * every tile in the chain is valid, following prev, next and a mutually paired _opposite end. It
 * then chooses which jewel enters, which leaves and which waits hidden, and _startMoving animates
 * them. Each move, pause or jam raises the shared Jewel.readyCount and lowers it when it ends.
 */
using static Fly;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;

public class Conveyor:MonoBehaviour
{
    /// <summary>
    /// Tile this conveyor sits on, set by Init. Almost every neighbour lookup goes through it, so
    /// Init has to run before linking or moving.
    /// </summary>
    BaseHold _basehold;
    /// <summary>
    /// Jewel taken from the previous tile, or from the hidden slot at an entrance, and handed to
    /// ConveyJewel on the next move. It is cleared once that move ends.
    /// </summary>
    [SerializeField]
    Jewel _prevJewel;    //밀려난 보석.
    /// <summary>
    /// Jewel left on a dead-end exit (no next and no _opposite). It shrinks away during the move
    /// and is then unloaded.
    /// </summary>
    [SerializeField]
    Jewel _abandonedJewel;
    /// <summary>
    /// On an entrance, the jewel waiting to come on next, kept hidden.
    /// </summary>
    [SerializeField]
    Jewel _hiddenJewel;
    /// <summary>
    /// Paired end of the chain, set only while this tile is an entrance or an exit. A pairing
    /// counts only when both ends point at each other.
    /// </summary>
    [SerializeField]
    Conveyor _opposite;
    /// <summary>
    /// _cover and _arrow are shown on an end tile and _guide on a middle tile; UpdateConveyor
    /// switches them.
    /// </summary>
    [SerializeField]
    GameObject _cover;
    [SerializeField]
    GameObject _guide;
    [SerializeField]
    PackedSprite _road;
    [SerializeField]
    PackedSprite _arrow;
    /// <summary>
    /// Reset to 0 only when this tile becomes a middle tile.
    /// </summary>
    public int index;
    /// <summary>
    /// Road frame chosen in UpdateConveyor and replayed by _startMoving. It is 0 when the two sides
    /// are opposite or both unset, 1 when they are 120 degrees apart, 2 when they are adjacent, and
    /// 3 when exactly one side is set.
    /// </summary>
    public int _anim;
    public bool _canMove;
    /// <summary>
    /// Stays true while a move, pause or jam runs. MoveJewel returns early until it clears.
    /// </summary>
    public bool _isMoving;
    public bool _isClosed;

    // Starting direction.
    [SerializeField]
    LPDirection _prev = LPDirection.None;

    public LPDirection prev
    {
        get
        {
            return _prev;
        }

        set
        {
            if(_prev != value)
            {
                _prev = value;
            }
        }
    }

    // Ending Direction
    [SerializeField]
    LPDirection _next = LPDirection.None;

    public LPDirection next
    {
        get
        {
            return _next;
        }

        set
        {
            if (_next != value)
            {
                _next = value;
            }
        }
    }

    /// <summary>
    /// Drops the serialized references when the object is destroyed. The jewels themselves are not
    /// unloaded here.
    /// </summary>
    private void OnDestroy()
    {
        _basehold = null;
        _prevJewel = null;
        _abandonedJewel = null;
        _hiddenJewel = null;
        _opposite = null;
        _cover = null;
        _guide = null;
        _road = null;
        _arrow = null;
}

    // Release the jewels held by this conveyor and unload them.
    public void RemoveJewel()
    {
        // _prevJewel is only dropped, not unloaded, because it refers to a jewel that came from
        // the previous tile or from the hidden slot.
        _prevJewel = null;
        if (_abandonedJewel)
        {
            _abandonedJewel.Unload();
            _abandonedJewel = null;
        }
        if(_hiddenJewel)
        {
            _hiddenJewel.Unload();
            _hiddenJewel = null;
        }
    }

    // Unlink this conveyor from its previous and next conveyors.
    public void SplitLicked()
    {
        BaseHold bh = null;
        Conveyor conv = null;
        if (_prev != LPDirection.None)
        {
            // The neighbour's matching side is cleared before this tile's own side, so neither
            // tile keeps a one-sided link. A missing tile, or one without a conveyor, is skipped.
            bh = _basehold.GetDirection(_prev);
            if (bh != null && bh.ContainObject(Indexer.Conveyor))
            {
                conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
                if(conv)
                {
                    conv.next = LPDirection.None;
                }
            }
            _prev = LPDirection.None;
        }
        if (_next != LPDirection.None)
        {
            bh = _basehold.GetDirection(_next);
            if (bh != null && bh.ContainObject(Indexer.Conveyor))
            {
                conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
                if (conv)
                {
                    conv.prev = LPDirection.None;
                }
            }
            _next = LPDirection.None;
        }
    }

    // Return euler angle to rotate guide.png based on the directionfacing.
    Vector3 GetEulerAngle(LPDirection dir)
    {
        Vector3 v3 = Vector3.zero;      // Euler angle
        // The six sides sit 60 degrees apart: South 0, SouthEast 60, NorthEast 120, North 180,
        // NorthWest 240, SouthWest 300. None, or any other value, leaves zero.
        switch (dir)
        {
            case LPDirection.North:
                v3 = new Vector3(0, 0, 180);
                break;
            case LPDirection.NorthEast:
                v3 = new Vector3(0, 0, 120);
                break;
            case LPDirection.NorthWest:
                v3 = new Vector3(0, 0, 240);
                break;
            case LPDirection.South:
                v3 = new Vector3(0, 0, 0);
                break;
            case LPDirection.SouthEast:
                v3 = new Vector3(0, 0, 60);
                break;
            case LPDirection.SouthWest:
                v3 = new Vector3(0, 0, 300);
                break;
        }
        return v3;
    }

    // Init this conveyor.
    public void Init(BaseHold basehold)
    {
        _basehold = basehold;
        _prev = LPDirection.None;
        _next = LPDirection.None;
        // Unloads any abandoned or hidden jewel left from earlier use. The links of old neighbours
        // are not touched here.
        RemoveJewel();
    }

    // Update this conveyor(road.png) with _prev & _next.
    public void UpdateConveyor()
    {
        // fZ rotates the road sprite and _anim picks its frame. Each outer case on _prev sets a
        // base rotation that some inner cases override. Example: prev North, next South gives
        // frame 0 at 0 degrees; prev South, next North gives frame 0 at 180; prev NorthEast, next
        // None gives frame 3 at -60.
        float fZ = 0.0f;
        switch (_prev)
        {
            case LPDirection.North:
                fZ = 0.0f;
                switch (_next)
                {
                    case LPDirection.NorthEast:
                        _anim = 2;
                        break;
                    case LPDirection.NorthWest:
                        fZ = 60.0f;
                        _anim = 2;
                        break;
                    case LPDirection.South:
                        _anim = 0;
                        break;
                    case LPDirection.SouthEast:
                        _anim = 1;
                        break;
                    case LPDirection.SouthWest:
                        fZ = 120.0f;
                        _anim = 1;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            case LPDirection.NorthEast:
                fZ = -60.0f;
                switch (_next)
                {
                    case LPDirection.North:
                        fZ = 0.0f;
                        _anim = 2;
                        break;
                    case LPDirection.NorthWest:
                        fZ = 60.0f;
                        _anim = 1;
                        break;
                    case LPDirection.South:
                        _anim = 1;
                        break;
                    case LPDirection.SouthEast:
                        _anim = 2;
                        break;
                    case LPDirection.SouthWest:
                        _anim = 0;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            case LPDirection.NorthWest:
                fZ = 60.0f;
                switch (_next)
                {
                    case LPDirection.North:
                        _anim = 2;
                        break;
                    case LPDirection.NorthEast:
                        _anim = 1;
                        break;
                    case LPDirection.South:
                        fZ = 180.0f;
                        _anim = 1;
                        break;
                    case LPDirection.SouthEast:
                        _anim = 0;
                        break;
                    case LPDirection.SouthWest:
                        fZ = 120.0f;
                        _anim = 2;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            case LPDirection.South:
                fZ = 180.0f;
                switch (_next)
                {
                    case LPDirection.North:
                        _anim = 0;
                        break;
                    case LPDirection.NorthEast:
                        fZ = -60.0f;
                        _anim = 1;
                        break;
                    case LPDirection.NorthWest:
                        _anim = 1;
                        break;
                    case LPDirection.SouthEast:
                        fZ = -120.0f;
                        _anim = 2;
                        break;
                    case LPDirection.SouthWest:
                        _anim = 2;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            case LPDirection.SouthEast:
                fZ = -120.0f;
                switch (_next)
                {
                    case LPDirection.North:
                        fZ = 0.0f;
                        _anim = 1;
                        break;
                    case LPDirection.NorthEast:
                        fZ = -60.0f;
                        _anim = 2;
                        break;
                    case LPDirection.NorthWest:
                        _anim = 0;
                        break;
                    case LPDirection.South:
                        _anim = 2;
                        break;
                    case LPDirection.SouthWest:
                        _anim = 1;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            case LPDirection.SouthWest:
                fZ = 120.0f;
                switch (_next)
                {
                    case LPDirection.North:
                        _anim = 1;
                        break;
                    case LPDirection.NorthEast:
                        _anim = 0;
                        break;
                    case LPDirection.NorthWest:
                        _anim = 2;
                        break;
                    case LPDirection.South:
                        fZ = 180.0f;
                        _anim = 2;
                        break;
                    case LPDirection.SouthEast:
                        fZ = -120.0f;
                        _anim = 1;
                        break;
                    case LPDirection.None:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
            // No matched prev: an entrance with any next gets frame 3 at 0 degrees, and a tile
            // with no next gets frame 0.
            default:
                fZ = 0.0f;
                switch (_next)
                {
                    case LPDirection.North:
                    case LPDirection.NorthWest:
                    case LPDirection.NorthEast:
                    case LPDirection.SouthWest:
                    case LPDirection.SouthEast:
                    case LPDirection.South:
                        _anim = 3;
                        break;
                    default:
                        _anim = 0;
                        break;
                }
                break;
        }
        _road.SetFrame(_anim, 0);
        _road.transform.localEulerAngles = new Vector3(0, 0, fZ);

        // if prev is None and next is not None, show the entrance arrow.
        if (prev == LPDirection.None && next != LPDirection.None)
        {
            _cover.SetActive(true);
            _guide.SetActive(false);
            _arrow.gameObject.SetActive(true);
            _arrow.SetFrame(0, 0);
            _opposite = _basehold.GetOppositeCoveyor();
        }
        // if prev is not None and next is None, show the exit arrow.
        else if (prev != LPDirection.None && next == LPDirection.None)
        {
            _cover.SetActive(true);
            _guide.SetActive(false);
            _arrow.gameObject.SetActive(true);
            _arrow.SetFrame(0, 1);
            _opposite = _basehold.GetOppositeCoveyor();
        }
        // if both prev and next are not None, show the guide toward next.
        else if (prev != LPDirection.None && next != LPDirection.None)
        {
            _cover.SetActive(false);
            _guide.SetActive(true);
            _guide.transform.localEulerAngles = GetEulerAngle(_next);
            _arrow.gameObject.SetActive(false);
            // A middle tile drops its pairing and resets index. If both sides are None, none of
            // the three branches runs and the markers keep their last state.
            _opposite = null;
            index = 0;
        }
    }

    // Remove this conveyor and the ends associated with it if possible
    public void Remove()
    {
        RemoveJewel();
        // Clears each neighbour's side that faces this tile, but leaves this tile's own prev and
        // next unchanged.
        BaseHold bh = _basehold.GetDirection(prev);
        if (bh && bh.ContainObject(Indexer.Conveyor))
        {
            Conveyor conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
            conv.next = LPDirection.None;
        }
        bh = _basehold.GetDirection(next);
        if (bh && bh.ContainObject(Indexer.Conveyor))
        {
            Conveyor conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
            conv.prev = LPDirection.None;
        }
        // Breaks the pairing from the other end too, so that end no longer treats this tile as
        // linked.
        if (_opposite != null)
        {
            _opposite._opposite = null;
        }
    }

    // Add destination direction to the road.
    public void AddDirection(LPDirection dir)
    {
        BaseHold bh = null;
        Conveyor conv = null;
        if(_basehold == null)
        {
            Logger.LogError("Basehold is null.");
            return;
        }
        // When there's no change, return immediately.
        if (dir == _next)
        {
            return;
        }
        // Unlink with previous tile if exists
        if (_next != LPDirection.None)
        {
            // The old next neighbour loses its prev link before the new target is checked. So if
            // the checks below fail, this tile ends up with no next link at all.
            bh = _basehold.GetDirection(_next);
            if (bh != null && bh.ContainObject(Indexer.Conveyor))
            {
                conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
                if (conv)
                {
                    conv.prev = LPDirection.None;
                }
            }
        }
        // Find empty tile to link from
        bh = _basehold.GetDirection(dir);
        // Fail when there's no tile, or the tile is not valid and holds no conveyor.
        if (bh == null || (bh.baseState != BaseState.Valid && !bh.ContainObject(Indexer.Conveyor)))
        {
            Logger.Log("Can't place conveyor there.");
            _next = LPDirection.None;
            return;
        }
        //Link first
        if (!bh.ContainObject(Indexer.Conveyor))
        {
            // An empty valid tile gets a fresh conveyor with no links. An existing conveyor is
            // reused and keeps its own next.
            conv = bh.EquipConveyor(LPDirection.None, LPDirection.None);
        }
        else
        {
            conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
        }
        if(conv == null)
        {
            Logger.Log("Failed placing conveyor.");
            return;
        }
        // Define current direction
        next = dir;

        // Define the linked conveyor's previous direction
        switch(dir)
        {
            case LPDirection.North:
                conv.prev = LPDirection.South;
                break;
            case LPDirection.NorthEast:
                conv.prev = LPDirection.SouthWest;
                break;
            case LPDirection.NorthWest:
                conv.prev = LPDirection.SouthEast;
                break;
            case LPDirection.South:
                conv.prev = LPDirection.North;
                break;
            case LPDirection.SouthEast:
                conv.prev = LPDirection.NorthWest;
                break;
            case LPDirection.SouthWest:
                conv.prev = LPDirection.NorthEast;
                break;
        }
        bh.CheckWhetherEditedOrNot();
    }

    // Return Previous BaseHold is exist
    public BaseHold GetPrevBaseHold()
    {
        BaseHold bh = null;
        // With no prev side, an entrance falls back to its paired end's tile, which lets the chain
        // wrap from entrance to exit, but only if the pairing is mutual. Any tile without a
        // conveyor becomes null, so callers can fetch the conveyor straight from the result.
        if (prev != LPDirection.None)
        {
            bh = _basehold.GetDirection(prev);
        }
        else if(_opposite != null && _opposite._opposite == this)
        { 
            bh = _opposite._basehold;
        }
        if(bh == null || !bh.ContainObject(Indexer.Conveyor))
        {
            return null;
        }
        return bh;
    }

    // Return next BaseHold if exist.
    public BaseHold GetNextBaseHold()
    {
        BaseHold bh = null;
        // Mirror of GetPrevBaseHold: an exit with no next side continues at its mutually paired
        // end.
        if (next != LPDirection.None)
        {
            bh = _basehold.GetDirection(next);
        }
        else if (_opposite != null && _opposite._opposite == this)
        {
            bh = _opposite._basehold;
        }
        if (bh == null || !bh.ContainObject(Indexer.Conveyor))
        {
            return null;
        }
        return bh;
    }

    // Check if it is possible to move the jewel on this conveyor.
    public bool canMove()
    {
        // bhList keeps the chain in order from the far prev end to the far next end, and also
        // works as a visited set. A chain that loops back through _opposite therefore stops at the
        // first repeated tile instead of walking forever.
        List<BaseHold> bhList = new List<BaseHold>();
        bhList.Add(_basehold);
        bool bIsJam = false;
        // Any tile whose baseState isn't Valid, this one included, jams the whole chain.
        if (_basehold.baseState != BaseState.Valid)
        {
            bIsJam = true;
        }
        BaseHold bh = null;
        // Stops sweeping when error is detected.
        if (!bIsJam)
        {
            // Sweep directions in prev.
            bh = GetPrevBaseHold();
            while(bh && !bhList.Contains(bh))
            {
                if (bh.baseState != BaseState.Valid)
                {
                    bIsJam = true;
                    break;
                }
                Conveyor conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
                bhList.Insert(0, bh);
                bh = conv.GetPrevBaseHold();
            }
        }

        // Stops sweep when error is detected.
        if (!bIsJam)
        {
            // Sweep directions in nbext.
            bh = GetNextBaseHold();
            while (bh && !bhList.Contains(bh))
            {
                if (bh.baseState != BaseState.Valid)
                {
                    bIsJam = true;
                    break;
                }
                Conveyor conv = bh.GetObject<Conveyor>(Indexer.Conveyor);
                bhList.Insert(bhList.Count, bh);
                bh = conv.GetNextBaseHold();
            }
        }
        // Can move only when the chain holds at least two tiles and nothing jams it.
        bool bCanMove = (bhList.Count < 2 || bIsJam) ? false : true;
        bhList.Clear();
        return bCanMove;
    }

    // Create a hidden jewel with random category and equipment.
    public Jewel GetRandomJewel()
    {
        // Takes an object from the shared pool at index 0 and puts it on layer 0. If it has a
        // Jewel component, it is placed on this tile's platform with its transform reset;
        // otherwise null is returned.
        GameObject goJewel = (GameObject)StageObject.flyweights.Acquire(0);
        Jewel jewel = goJewel.GetComponent<Jewel>();
        LPUtilities.ChangeLayer(goJewel, 0);
        if(jewel)
        {
            jewel.gameObject.SetActive(true);
            jewel.transform.parent = _basehold._platform;
            jewel.transform.localScale = Vector3.one;
            jewel.transform.localPosition = Vector3.zero;
            jewel.transform.localEulerAngles = Vector3.zero;
            jewel.equipment = Equipment.None;

            // Equip with random category.
            Category category = (Category)Random.Range(0, StageControl.instance.maxCategory);
            jewel.category = category;

            // Equip with random equipment
            int nRand = Random.Range(1, 10000);
            int nBombRatio = StageControl.instance.conveyorBombRatio;
            int nWindmillRatio = StageControl.instance.conveyorBombRatio + StageControl.instance.conveyorWindmillRatio;
            int nChameleonRatio = StageControl.instance.conveyorBombRatio + StageControl.instance.conveyorWindmillRatio + StageControl.instance.conveyorChamleonRatio;
            if (nRand <= nBombRatio)
            {
                jewel.EquipBomb(Random.Range(StageControl.instance.minBombTimer, StageControl.instance.maxBombTimer));
            }
            else if (nRand <= nWindmillRatio)
            {
                jewel.EquipBaram();
            }
            else if (nRand <= nChameleonRatio)
            {
                jewel.EquipChameleon();
            }
            else
            {
                // A coin is tried only when no turn was equipped.
                if(false == jewel.EquipTurnRandomly())
                {
                    jewel.EquipCoinRandomly();
                }
            }

            jewel.AddRandomCount();
            // The jewel starts hidden; _startMoving calls Hide(false) on it once it is conveyed.
            jewel.Hide(true);
        }
        return jewel;
    }

    // Equip a jewel at the beginning of the conveyor.
    public void EquipRandomJewel()
    {
        _hiddenJewel = GetRandomJewel();
    }

    // MoveJewel
    public void MoveJewel()
    {
        // A move, pause or jam animation that is still running blocks a new move.
        if (_isMoving)
            return;

        if(canMove() == false)
        {
            StartJamming();
            return;
        }

        BaseHold bh = GetPrevBaseHold();
        // Entrance: the waiting hidden jewel comes on. The next one to wait is the jewel on the
        // mutually paired tile, so jewels circulate, or a new random jewel if there is no pairing.
        if (prev == LPDirection.None)
        {
            _prevJewel = _hiddenJewel;
            _abandonedJewel = null;
            if (bh != null)
            {
                _hiddenJewel = bh.jewel;
            }
            else
            {
                _hiddenJewel = GetRandomJewel();
            }
        }
        else
        {
            // Middle or exit tile: the incoming jewel comes from the previous tile. A dead-end
            // exit with no pairing also marks its current jewel as abandoned, so it shrinks and is
            // unloaded.
            _prevJewel = bh.jewel;
            _hiddenJewel = null;
            if (next == LPDirection.None && _opposite == null)
            {
                _abandonedJewel = _basehold.jewel;
            }
            else
            {
                _abandonedJewel = null;
            }
        }
        // _startMoving reaches its first yield before calling ConveyJewel. So if several conveyors
        // are moved in one frame, each reads its neighbour's jewel above before any tile's jewel
        // is replaced.
        StartMoving();
    }

    // GetDirection witht bastHold, return null if nothing is fed.
    public BaseHold GetDirection(LPDirection dir)
    {
        if(_basehold != null)
        {
            return _basehold.GetDirection(dir);
        }
        return null;
    }

    // Stop jewel from moving.
    public void StopMoving()
    {
        StartCoroutine("_stopMoving");
    }

    // Coplementory function for stopping the jewel to move..
    IEnumerator _stopMoving()
    {
        // Acts as a pause: for 0.9 s, _isMoving blocks MoveJewel and Jewel.readyCount stays
        // raised; then both are restored.
        _isMoving = true;
        ++Jewel.readyCount;
        yield return new WaitForSeconds(1 * 0.9f);
        _isMoving = false;
        --Jewel.readyCount;
    }

    // Start moving jewel with an animation.
    public void StartMoving()
    {
        StartCoroutine("_startMoving");
    }

    // Coplementory function for moving the jewel with an animation.
    IEnumerator _startMoving()
    {
        _isMoving = true;
        ++Jewel.readyCount;
        yield return null;
        // The 0.8 s period is split into steps of 0.8 × 0.05 = 0.04 s, and time starts one step
        // in. The loop below runs about 19 times, each moving scale or position by 5 percent, and
        // every value is then snapped to its end state.
        float clippingPeriod = 1 * 0.8f;
        float updatePeriod = 0.05f;
        float deltaTime = (clippingPeriod * updatePeriod);
        float time = deltaTime;
        _road.PlayAnim(_anim);
        if (_prevJewel)
        {
            _prevJewel.Hide(false);
        }
        // From here on, _basehold.jewel is treated as the jewel just conveyed in.
        _basehold.ConveyJewel(_prevJewel);
        // Entrance: the jewel now in _hiddenJewel shrinks from full size while the conveyed jewel
        // grows from zero on the platform. Afterwards the hidden one is reset to full size and
        // hidden again.
        if (_basehold.isConveyorEntrance)
        {
            Vector3 deltaScale = updatePeriod * Vector3.one;
            if(_hiddenJewel)
            {
                _hiddenJewel.transform.localScale = Vector3.one;
            }
            if (_basehold.jewel)
            {
                _basehold.jewel.transform.position = _basehold._platform.position;
                _basehold.jewel.transform.localScale = Vector3.zero;
            }
            while (time < clippingPeriod)
            {
                yield return new WaitForSeconds(deltaTime);
                time += deltaTime;
                if (_hiddenJewel)
                {
                    _hiddenJewel.transform.localScale -= deltaScale;
                }
                if (_basehold.jewel)
                {
                    _basehold.jewel.transform.localScale += deltaScale;
                }
            }
            if (_hiddenJewel)
            {
                _hiddenJewel.transform.localScale = Vector3.one;
                _hiddenJewel.Hide(true);
            }
            if (_basehold.jewel)
            {
                _basehold.jewel.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // Other tiles: deltaPos is 5 percent of the starting gap to the platform, fixed once,
            // so the conveyed jewel slides in a straight line while any abandoned jewel shrinks.
            Vector3 deltaPos = _basehold.jewel != null ? updatePeriod * (_basehold._platform.position - _basehold.jewel.transform.position) : Vector3.zero;
            Vector3 deltaScale = updatePeriod * Vector3.one;
            if (_basehold.jewel)
            {
                _basehold.jewel.transform.localScale = Vector3.one;
            }
            if(_abandonedJewel)
            {
                _abandonedJewel.transform.localScale = Vector3.one;
            }

            while (time < clippingPeriod)
            {
                yield return new WaitForSeconds(deltaTime);
                time += deltaTime;
                if(_basehold.jewel)
                {
                    _basehold.jewel.transform.position += deltaPos;
                }
                if(_abandonedJewel)
                {
                    _abandonedJewel.transform.localScale -= deltaScale;
                }
            }
            if (_basehold.jewel)
            {
                _basehold.jewel.transform.position = _basehold._platform.position;
            }
            if (_abandonedJewel)
            {
                _abandonedJewel.transform.localScale = Vector3.one;
            }
        }
        // The abandoned jewel is unloaded only after its shrink, and the counter raised at the
        // start is lowered.
        _prevJewel = null;
        if (_abandonedJewel)
        {
            _abandonedJewel.Unload();
            _abandonedJewel = null;
        }
        _isMoving = false;
        --Jewel.readyCount;

        yield break;
    }

    // Display animation when it's jamming.
    public void StartJamming()
    {
        // Only a tile that holds a jewel shakes. The smoke effect below runs either way when
        // fixtureCategory is non-zero.
        if (_basehold.jewel)
        {
            _isMoving = true;
            ++Jewel.readyCount;
            Vector3 shakeDir = Vector3.zero;
            // A diagonal next side shakes along x; North, South and None shake along y, by 5 units
            // each.
            switch (_next)
            {
                case LPDirection.NorthWest:
                case LPDirection.NorthEast:
                case LPDirection.SouthWest:
                case LPDirection.SouthEast:
                    shakeDir = new Vector3(1, 0, 0);
                    break;
                default:
                    shakeDir = new Vector3(0, 1, 0);
                    break;
            }
            // _isMoving and readyCount are restored in the completion delegate, so they stay set
            // for as long as SmoothCrash runs.
            SmoothCrash.Do(_basehold.jewel.gameObject, shakeDir * 5.0f, shakeDir * 5.0f, 1, 0, null, delegate(EZAnimation anim)
            {
                --Jewel.readyCount;
                _isMoving = false;
            });
        }
        if ((int)_basehold.fixtureCategory != 0)
        {
            _basehold.AnimSmokeEffect();
        }
    }
}
