/*
 * Holds the stage's queued events, the match-sequence and hold-sequence collections, a
 * pooled-object base class, enum helpers and the thief component. The events implement
 * Stage.IEvent and do their work in Process(Stage); four of the five shown disable input, and each
 * removes itself from the stage before queueing a follow-up with AddFirst, starting a coroutine or
 * asking for the result. Sequence gathers matched jewels, takes the latest-landed one as the
 * joint, and turns that jewel into a hyper jewel according to the shape category. StageObject
 * borrows objects from a flyweight pool that every instance shares through static fields, which
 * NewStage sets. Thief spreads a figure over neighboring holds and records the parts that still
 * remain as bit flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class Stage : MonoBehaviour
{
    #region Event
    /// <summary>
    /// Contract for stage events; each shown implementer calls s.Remove(this) itself, and
    /// ResultNotification waits until its notification has finished before doing so.
    /// </summary>
    public interface IEvent { void Process(Stage s); }
    public interface IInput { void Process(Stage s); }
    public interface IPassive { void Process(Stage s); }

    // 새로고침
    public partial class RefreshBlock : IEvent
    {
        /// <summary>
        /// Plays the refresh sound, shrinks every live jewel in _list, waits, recenters them and
        /// grows them back, then turns input back on and reports success; the whole run takes about
        /// one second.
        /// </summary>
        System.Collections.IEnumerator _refreshBlock()
        {
            Speaker.instance.Play(SoundTags.IG_FX_REFRESH);

			for (int i = 0; i < this._list.Count; i++)
			{
				BaseHold b = this._list[i];
				// Unity's implicit bool conversion skips missing holds and missing jewels, and the
				// isAlreadyBang check leaves jewels that are already exploding alone.
				if (b && b.jewel && !b.jewel.isAlreadyBang)
				{
					// 작아지면서 사라지는 효과.
					GameObject jes = b.jewel.gameObject;
					// Animates scale from (1,1,1) to (0,0,1) over 0.3 seconds with BackIn easing;
					// the completion callback does nothing.
					AnimateScale.Do(  jes
						, EZAnimation.ANIM_MODE.FromTo
						, new Vector3(1,1,1)
						, new Vector3(0,0,1)
						, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackIn)
						, 0.3f
						, 0
						, null 
						, (EZAnimation anim2) => {} );
				}
			}

            // The 0.5 second wait is longer than the 0.3 second shrink, so the jewels are fully
            // hidden before they are moved.
            yield return new WaitForSeconds(0.5f);

			for (int i = 0; i < this._list.Count; i++)
            {
				BaseHold b = this._list[i];
				// The same checks run again because other code can run during the wait, so a
				// hold's jewel may have been replaced or may have started exploding.
				if (b && b.jewel && !b.jewel.isAlreadyBang)
				{
					// The jewel is reset to its hold's origin while it is invisible, which clears
					// any offset it had before it grows back.
					b.jewel.transform.localPosition = Vector3.zero;

                    // 생기면서 사라지는 효과.
                    GameObject jes = b.jewel.gameObject;
                    AnimateScale.Do(jes
                        , EZAnimation.ANIM_MODE.FromTo
                        , new Vector3(0, 0, 1)
                        , new Vector3(1, 1, 1)
                        , EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear)
                        , 0.3f
                        , 0
                        , null
                        , (EZAnimation anim2) => {});			
				}
            }
			
            yield return new WaitForSeconds(0.5f);
			
            // Input is re-enabled only after the grow animation has had time to finish, so the
            // player cannot act on jewels that are still half-scaled.
            _stage.inputEnabled = true;

            if (_succeeded != null) _succeeded();
        }
    }

    // 클리어.
    public class LaunchClear : IEvent
    {
		/// <summary>
		/// The mission-success text and the play info are written as soon as the event is
		/// constructed, not when it is processed; nothing happens if MapInfoTool has no instance.
		/// </summary>
		public LaunchClear()
		{
			if (MapInfoTool.instance)
			{
				MapInfoTool.instance.SetDescLabel("Mission Success", "Remain Turn : " + Scoreboard.instance.clearTurn);
				MapInfoTool.instance.WritePlayInfo();
			}
		}

        /// <summary>
        /// Blocks input, leaves the event list and asks StageControl for a successful result.
        /// </summary>
        public void Process(Stage s)
        {
            s.inputEnabled = false;
            s.Remove(this);

            StageControl.instance.RequestResult(true);
        }
    }
	
	// 리절트 노티피케이션.
    public class ResultNotification : IEvent
    {
        Notification _noti = Notification.MissionFail;
        GameUIControl _gameUI;

        /// <summary>
        /// The notification animation starts in the constructor, so Process only has to wait for it
        /// to end.
        /// </summary>
        public ResultNotification(GameUIControl gameUI, Notification noti)
        {
            this._gameUI = gameUI;
            this._noti = noti;

            // 연출 노티를 실행시켜준다.
            _gameUI.ShowNotification( this._noti );
        }

        /// <summary>
        /// Input is disabled on every call; the event removes itself and branches only after
        /// _gameUI reports that the notification is no longer playing.
        /// </summary>
        public void Process(Stage s)
        {
            s.inputEnabled = false;

			if( false == this._gameUI.isNotifying )
			{
				s.Remove(this);

				switch( this._noti )
				{
				case Notification.MissionClear:
					// A clear with something left (HasRemain) chains a PartyTime notification in
					// front of the other events; only a clear with nothing remaining ends the
					// stage and releases the fireworks.
					if( s.HasRemain() )
					{
						s.AddFirst( new Stage.ResultNotification(this._gameUI, Notification.PartyTime) );
					}
					else
					{
						s.StageEndClear();
						_gameUI.ReleaseFireWork();
					}

					break;

				case Notification.MissionFail:
					// A failure queues GameOver at the front. Any notification value other than
					// these three is removed without queueing anything.
					s.AddFirst( new Stage.GameOver() );
					break;

				case Notification.PartyTime:
					// After party time, CheckClear runs next, and isPartyTime is set so that other
					// stage code can see the bonus phase.
					s.AddFirst( new Stage.CheckClear() );
					s.isPartyTime = true;
					break;
				}
			}			
        }
    }
	
	// 하이퍼 본드.
    public class HyperBonus : IEvent
    {
        Stage _stage;
        bool _remainTurn;
        public HyperBonus(Stage s, bool remainTurn) { _stage = s; _remainTurn = remainTurn; }
        /// <summary>
        /// Starts the remaining-hyper burst coroutine on the stage passed in, with the remainTurn
        /// flag given at construction.
        /// </summary>
        public void Process(Stage s)
        {
            s.inputEnabled = false;
            s.Remove(this);
            s.StartCoroutine( s._bangRemainHyper(_remainTurn) );
        }
    }

    // 턴 본드.
    public class TurnBonus : IEvent
    {
        Stage _stage;
        public TurnBonus(Stage s) { _stage = s; }
        /// <summary>
        /// Same pattern as HyperBonus: block input, leave the queue, then run the remaining-turn
        /// burst as a coroutine.
        /// </summary>
        public void Process(Stage s)
        {
            s.inputEnabled = false;
            s.Remove(this);
            s.StartCoroutine( s._bangRemainTurn() );
        }
    }
    #endregion

    #region Misc
    /// <summary>
    /// NONE is -1, and the real checks count up from 0, so MAX equals 7, the number of check
    /// states, and can be used as a bound or array size.
    /// </summary>
    public enum TurnEndState
    {
        NONE = -1,
        CHECK_BUJANG = 0,
        CHECK_END_ACTION,
        CHECK_CONVEYOR,
        CHECK_FREEZE_SNOWFLAKE,
        CHECK_MULTIPLY_SNOWFLAKE,
        CHECK_FIREFLY,
        CHECK_BOMB_ACTION,

        MAX
    }

    // 인게임 아이템 타입.
    public enum ItemTypeInGame
    {
        /// <summary>
        /// None is -1, so the real items are numbered from 0 (Refresh) to 5 (BombTrigger).
        /// </summary>
        None = -1,

        // 소멸형 아이템.
        Refresh,
        PlusTurn,
        Hammer,
        MagicWand,
        MagicSwap,
        BombTrigger,
    }


    #endregion
}

public static class ExtensionMethods
{
    /// <summary>
    /// Unboxes both values as int and returns true if they share any bit. Example: type 5 (A|C) and
    /// value 3 (A|B) gives 5&amp;3=1, so the result is true. A value whose underlying type is not
    /// int fails the unboxing; the exception is logged and the result is false.
    /// </summary>
    public static bool IsOneOf<T>(this Enum type, T value)
    {
        try
        {
            return ((int)(object)type & (int)(object)value) != 0;
        }
        catch (Exception e)
        {
            Logger.LogWarning(e.StackTrace);
            Logger.LogError(e.Message);
            return false;
        }
    }
    /// <summary>
    /// True only when every bit of value is set in type. For 5 and 3, 5&amp;3=1, which is not 3, so
    /// the result is false. A value of 0 always gives true; failures are handled as in IsOneOf.
    /// </summary>
    public static bool HasFlag<T>(this Enum type, T value)
    {
        try
        {
            return ((int)(object)type & (int)(object)value) == (int)(object)value;
        }
        catch (Exception e)
        {
            Logger.LogWarning(e.StackTrace);
            Logger.LogError(e.Message);
            return false;
        }
    }

}

/// <summary>
/// A linked list of matched jewels that also tracks the joint jewel, whether another sequence has
/// been merged into it, and its hyper shape category.
/// </summary>
public class Sequence : LinkedList<Jewel>
{
	public Sequence(HyperCategory c, Jewel j) { this.category = c; this.joint = j; }
	public Sequence() { }

	Jewel _joint = null;

	/// <summary>
	/// Returns the cached joint if there is one; otherwise it picks the jewel with the largest
	/// landingTime and caches it, with the first one found winning a tie. An empty sequence yields
	/// null.
	/// </summary>
	public Jewel joint
	{
		get
		{
			if (_joint) return _joint;

			Jewel j = null;
			LinkedList<Jewel>.Enumerator it = GetEnumerator();;
			if (it.MoveNext())
			{
				j = it.Current;
				while (it.MoveNext())
				{
					if (j.landingTime < it.Current.landingTime)
						j = it.Current;
				}
			}

			_joint = j;
			return j;
		}
		private set { _joint = value; }
	}

	/// <summary>
	/// Hides LinkedList.Remove with new, so a call made through a LinkedList&lt;Jewel&gt; reference
	/// skips this reset. Removing the joint clears the cached joint, the merged flag and the
	/// category.
	/// </summary>
	public new void Remove(Jewel j)
	{
		if (joint == j) { _joint = null; merged = false; category = HyperCategory.Normal; }
		base.Remove(j);
	}
		
	public void Merge(Jewel j, Sequence sequence)
	{
		joint = j; merged = true;
		bool isTerminal = this.IsTerminal(j);
		bool isOppTerminal = sequence.IsTerminal(j);
		if( this.category != HyperCategory.I )
		{
			if (isTerminal && isOppTerminal) category = HyperCategory.L;
			else if (isTerminal || isOppTerminal) category = HyperCategory.T;
			else category = HyperCategory.X;
		}

		var it = sequence.GetEnumerator();
		while (it.MoveNext())
		{
			if (!Contains(it.Current)) AddLast(it.Current);
		}
		merged = true;
	}

	/// <summary>
	/// Reads First.Value, so it throws on an empty sequence.
	/// </summary>
	bool IsTerminal(Jewel j) { return First.Value == j || Last.Value == j; }

	/// <summary>
	/// Normal sequences return null. If the joint is a plain jewel, the joint is hyperized. If the
	/// joint is already hyper or mistery, the first plain jewel in list order is hyperized instead.
	/// If every jewel is hyper or mistery, findAble stays true and the method logs an error and
	/// returns null.
	/// </summary>
	public Jewel MakeHyper()
	{
		if (category == HyperCategory.Normal) return null;
		var j = joint; bool findAble = true;

		if (j && (j.IsHyper || j.IsMistery)) 
		{
			foreach (var jewel in this)
			{
				j = jewel;
				if (!j.IsHyper && !j.IsMistery) { findAble = false; break; }
			}
		}
		else findAble = false;

		
		if (j && !findAble)
		{
            Logger.Log(category);
			// 하이퍼 본드 생성..
			j.Hyperize(this);
			return j;
		}
		
		Logger.LogError(string.Format("j == null"));
		return null;
	}

	HyperCategory _category;

	/// <summary>
	/// Derived lazily: a Normal sequence of exactly 4 is given a four-category from the joint's
	/// moveDirection. North or South gives FourVrt, NorthEast or SouthWest gives FourAsc, NorthWest
	/// or SouthEast gives FourDsc, and any other direction gives FourVrt. The result is stored, so
	/// it is not recomputed later even if Count changes.
	/// </summary>
	public HyperCategory category
	{
		get
		{
			// four를 계산해야하는 경우..!
			if (_category == HyperCategory.Normal && this.Count == 4)
			{
				switch (this.joint.moveDirection)
				{
				case LPDirection.North:
					_category = HyperCategory.FourVrt;
					break;
					
				case LPDirection.NorthEast:
					_category = HyperCategory.FourAsc;
					break;
					
				case LPDirection.NorthWest:
					_category = HyperCategory.FourDsc;
					break;
					
				case LPDirection.South:
					_category = HyperCategory.FourVrt;
					break;
					
				case LPDirection.SouthEast:
					_category = HyperCategory.FourDsc;
					break;
					
				case LPDirection.SouthWest:
					_category = HyperCategory.FourAsc;
					break;
					
				default:
					_category = HyperCategory.FourVrt;
					break;
				}
			}
			
			return _category;
		}
		set{ _category = value; }
	}

	/// <summary>
	/// Maps each four-category to its two opposite directions. Any other category is logged and
	/// replaced by a random four-category; the recursion then always ends after one step.
	/// </summary>
	public static LPDirection[] GetDirections(HyperCategory c)
	{
		switch (c)
		{
		case HyperCategory.FourAsc:
			return new LPDirection[]{LPDirection.NorthEast, LPDirection.SouthWest};
			
		case HyperCategory.FourDsc:
			return new LPDirection[]{LPDirection.NorthWest, LPDirection.SouthEast};
			
		case HyperCategory.FourVrt:
			return new LPDirection[]{LPDirection.North, LPDirection.South};
			
		default:
			Logger.LogError(string.Format("invalid category : " + c));
			HyperCategory[] categories = new HyperCategory[]
            {
                HyperCategory.FourAsc,
                HyperCategory.FourDsc,
                HyperCategory.FourVrt
            };
			return GetDirections(categories[UnityEngine.Random.Range(0, categories.Length)]);
		}
	}

	bool _merged = false;

	public bool merged
	{
		get { return _merged; }
		private set { _merged = value; }
	}
	
	/// <summary>
	/// Hides LinkedList.Clear, and also resets the joint, merged and category caches. Clearing
	/// through a base-class reference leaves those caches stale.
	/// </summary>
	public void Clear()
    {
		base.Clear();
		_joint = null;
		_merged = false;
		this._category = HyperCategory.Normal;
	}
}

/// <summary>
///     어도벤쳐 모드의 미션블록 타일에 미치는 도둑 카테고리 (+ - 모양 등등등) 체크를 위해.. 
/// </summary>
public class BaseHoldSequence : LinkedList<BaseHold>
{
    public BaseHoldSequence() { }

    /// <summary>
    ///     실제로 category로 생명력을 입혀보는 부분. 더하여 jewel이 있는지도 체크한다.
    /// </summary>
    public bool CheckCategory(Stage s, Category category)
    {
        // Empty sequences return true. Any hold without a jewel returns false at once, before any
        // category is changed.
        bool result = true;

        foreach (BaseHold bh in this)
        {
            if (bh.jewel == null)
            {
                return false;
            }
        }

        List<Category> removedCategory = new List<Category>();

        // Categories are applied one hold at a time, so when hold k is tested, holds 0..k already
        // carry the trial category and the later holds still have their own.
        foreach (BaseHold bh in this)
        {
            // revert to origin..
            removedCategory.Add(bh.jewel.category);

            bh.jewel.category = category;
            if (s.HasMatch(bh.jewel, category)) result = false;
        }
        int count = 0;
        // Restores the saved categories in the same enumeration order they were saved in, so the
        // count index lines up with each hold.
        foreach (BaseHold bh in this)
        {
            bh.jewel.category = removedCategory[count++];
        }
        removedCategory.Clear();
        Logger.Log(string.Format("CheckCategory = " + category + ", " + result));
        return result;
    }
}

namespace Skills
{
	/// <summary>
	/// One-shot hint event: each path ends by removing itself from the stage.
	/// </summary>
	public class Hint : Stage.IEvent
	{
		int _count;
		public Hint(int count) { _count = count; }

		public void Process(Stage s)
		{
			// While an item is being used, any existing hints are cleared and no new hint is
			// searched for.
			if( s.isUsingItem )
			{
				s.RemoveHints();
				s.Remove(this);
				return;
			}

			List<Jewel> list; 
			LPDirection fingerDir = LPDirection.None;
			// FindHint fills list with the jewels to highlight and may set fingerDir. The previous
			// hint effects are replaced only when a hint is found.
			if (s.FindHint(out list, ref fingerDir))
			{
				s.hints.Clear();
				for(int i = 0; i < list.Count; ++i)
				{
					s.hints.Add(list[i].basehold.ShowHintEffect());
					// Only the last jewel gets the finger effect. With three or more jewels it
					// points along fingerDir; with fewer, it points from the last jewel toward the
					// one before it.
					if( s.isShowFingerTip() && i == list.Count-1 )
					{
						if(list.Count>=3)
						{
							list[i].basehold.ShowFingerBaseEffect(fingerDir);
						}
						else
						{
							var dir = list[i].GetNeighborDir(list[i-1]);
							list[i].basehold.ShowFingerBaseEffect(dir);
						}
					}
				}
			}

			s.Remove(this);
		}
	}
}

/// <summary>
/// Base for stage components that borrow pooled objects, keeping one borrowed object per
/// Fly.Indexer in _dictObjects.
/// </summary>
public class StageObject : MonoBehaviour
{
    /// <summary>
    /// Static, so every StageObject shares the stage and the pool; NewStage must run before
    /// GetObject can return anything.
    /// </summary>
    protected static Stage _stage = null;

    private static Flyweights _flyweights;
    public Dictionary<Fly.Indexer, GameObject> _dictObjects = new Dictionary<Fly.Indexer, GameObject>();

    public static Flyweights flyweights { get { return _flyweights; } set { _flyweights = value; } }

    public static void NewStage(Stage s) { _stage = s; _flyweights = s.flyweights; }

    /// <summary>
    /// Returns the cached object for index, or acquires one from the pool by the indexer's int
    /// value. It is cached only when non-null, so a failed acquire is retried on the next call.
    /// </summary>
    public GameObject GetObject(Fly.Indexer index)
    {
        if (flyweights == null || _dictObjects == null) return null;

        GameObject obj = null;

        if (_dictObjects.TryGetValue(index, out obj)) return obj;

        obj = (GameObject)flyweights.Acquire((int)index);
        if (obj) _dictObjects[index] = obj;
        return obj;
    }

    public T GetObject<T>(Fly.Indexer index) where T : Component
    {
        GameObject obj = GetObject(index);
        return obj != null ? obj.GetComponent<T>() : null;
    }

    public void RemoveObject(Fly.Indexer index)
    {
        // Does nothing when the pool reports no busy objects, and in that case the dictionary
        // entry is left in place.
        if (flyweights == null || !flyweights.HasBusy()) return;

        GameObject obj = null;

        if (_dictObjects != null && _dictObjects.TryGetValue(index, out obj))
        {
            if (obj) flyweights.Release(obj);

            _dictObjects.Remove(index);
        }
    }

    public void RemoveAllObject()
    {
        // With no pool or no busy objects, entries are dropped without being released; otherwise
        // every non-null entry is released back to the pool first.
        if (flyweights == null || !flyweights.HasBusy())
        {
            if(_dictObjects != null)
                _dictObjects.Clear();
            return;
        }

        if (_dictObjects != null)
        {
            foreach (Fly.Indexer key in _dictObjects.Keys)
            {
                if (_dictObjects[key] != null)
                    flyweights.Release(_dictObjects[key]);
            }

            _dictObjects.Clear();
        }
    }

    public bool ContainObject(Fly.Indexer index)
    {
        if (flyweights == null || _dictObjects == null) return false;
        return _dictObjects.ContainsKey(index);
    }

    /// <summary>
    /// Setting the static stage and pool to null affects all StageObjects until NewStage runs
    /// again; _dictObjects becomes null, which the other methods check for.
    /// </summary>
    public virtual void OnDestroy()
    {
        RemoveAllObject();
        _stage = null;
        _dictObjects = null;
        _flyweights = null;
    }

    /// <summary>
    /// Triggers the stage clear only when the stage is not finished, has no queued events, is
    /// marked cleared, and has no readying jewels or pending hyper bangs. _stage must be set before
    /// this is called.
    /// </summary>
    public void CheckStageClear()
    {
        if (!_stage.isFinished && !_stage.HasEvent() && _stage.cleared &&
            Jewel.readyCount == 0 && _stage.hyperBangCount == 0)
            _stage.ProcessStageClear();

    }
}

public static class EnumHelper
{
	/// <summary>
	/// Returns the parsed enum value, or a boxed int.MinValue if parsing fails (the error is
	/// logged), so callers have to check the result's type before casting.
	/// </summary>
	public static object Parse(System.Type type, string val)
	{
		object returnVal = int.MinValue;
		try
		{
			returnVal = System.Enum.Parse(type, val);
		}
		catch (Exception e)
		{
			Logger.LogError(e);
		}

		return returnVal;
	}
}

/// <summary>
/// A thief figure anchored on _basehold. Large and middle thieves place part objects on neighboring
/// holds and then wait until every part has reported through Completer.
/// </summary>
public class Thief : MonoBehaviour
{
	public PackedSprite _sprite;
	public BaseHold _basehold;

	public List<BaseHold> _list = new List<BaseHold>();
	public ThiefCategory _category = ThiefCategory.None;
	
	public Action<PartCategory> _complete;
	public Action _completeAll;

	public int _anim = -1;

	public PartCategory _main;
	public PartCategory _part;
	
	[Flags]
	public enum PartCategory
	{
		NONE = 0,
		A = 1 << 0,
		B = 1 << 1,
		C = 1 << 2,
		D = 1 << 3,
		E = 1 << 4,
		F = 1 << 5,
		G = 1 << 6,
		/// <summary>
		/// MIDDLE is bits 0-6, which is 127; LARGE is bits 0-18, which is 524287.
		/// </summary>
		MIDDLE = A | B | C | D | E | F | G,
		H = 1 << 7,
		I = 1 << 8,
		J = 1 << 9,
		K = 1 << 10,
		L = 1 << 11,
		M = 1 << 12,
		N = 1 << 13,
		O = 1 << 14,
		P = 1 << 15,
		Q = 1 << 16,
		R = 1 << 17,
		S = 1 << 18,
		LARGE = A | B | C | D | E | F | G | H | I | J | K | L | M | N | O | P | Q | R | S
	}

    private void OnDestroy()
    {
		if( _list != null )
		{
			_list.Clear();
			_list = null;
		}

		_sprite = null;
		_basehold = null;
		_complete = null;
		_completeAll = null;
    }

    /// <summary>
    /// ThiefA equips the large figure, ThiefB the middle one and ThiefC the small one; any other
    /// category equips nothing.
    /// </summary>
    public void SetThief(BaseHold basehold, ThiefCategory category, int anim, Action completer)
    {
		_basehold = basehold;
		_category = category;

		switch( _category )
        {
		case ThiefCategory.ThiefA:
			EquipLarge(anim);
			break;
            
		case ThiefCategory.ThiefB:
			EquipMiddle(anim);
			break;
            
		case ThiefCategory.ThiefC:
			EquipSmall(anim);
			break;
		}

        // Assigned after equipping because SetInfo sets _completeAll to null.
        _completeAll = completer;
    }
    
	/// <summary>
	/// The center takes part A. Each other hold from CollectNeighborsForThief gets a pooled ThiefA
	/// object, parented to that hold's platform at z -1, whose completer is this thief's Completer.
	/// </summary>
	public void EquipLarge (int anim)
	{
		if (_basehold == null)
		{
			Logger.LogError("BaseHold is null!!!");
			return;
		}

		RemoveAll();

		SetInfo(PartCategory.A, anim, Completer);
		// Set after SetInfo, which resets _main to NONE; all 19 part bits must then be reported
		// before CompleteAll runs.
		_main = PartCategory.LARGE;
        
		var list = _basehold.CollectNeighborsForThief();
        foreach (var bh in list)
        {
            if (bh == null)
				continue;
            if (bh != _basehold)
            {
                var thief = bh.GetObject<Thief>(Fly.Indexer.ThiefA);
                thief._basehold = bh;
				
                thief.transform.parent = bh._platform;
                thief.transform.localEulerAngles = Vector3.zero;
                thief.transform.localScale = Vector3.one;
                thief.transform.localPosition = new Vector3(0, 0, -1);
                
                int dx = bh.posX - _basehold.posX;
                int dy = bh.posY - _basehold.posY;
                // The offset-to-part table differs with the center hold's isOdd flag. For example,
                // (dx 1, dy 0) is C on an odd center but D on an even one.
                if (_basehold.isOdd)
                {
                    if (dx == 0 && dy == 1) thief.SetInfo(PartCategory.B, anim, Completer);
                    else if (dx == 1 && dy == 0) thief.SetInfo(PartCategory.C, anim, Completer);
                    else if (dx == 1 && dy == -1) thief.SetInfo(PartCategory.D, anim, Completer);
                    else if (dx == 0 && dy == -1) thief.SetInfo(PartCategory.E, anim, Completer);
                    else if (dx == -1 && dy == -1) thief.SetInfo(PartCategory.F, anim, Completer);
                    else if (dx == -1 && dy == 0) thief.SetInfo(PartCategory.G, anim,  Completer);
                    else if (dx == 0 && dy == 2) thief.SetInfo(PartCategory.H, anim, Completer);
                    else if (dx == 1 && dy == 1) thief.SetInfo(PartCategory.I, anim, Completer);
                    else if (dx == 2 && dy == 1) thief.SetInfo(PartCategory.J, anim,  Completer);
                    else if (dx == 2 && dy == 0) thief.SetInfo(PartCategory.K, anim, Completer);
                    else if (dx == 2 && dy == -1) thief.SetInfo(PartCategory.L, anim, Completer);
                    else if (dx == 1 && dy == -2) thief.SetInfo(PartCategory.M, anim, Completer);
                    else if (dx == 0 && dy == -2) thief.SetInfo(PartCategory.N, anim, Completer);
                    else if (dx == -1 && dy == -2) thief.SetInfo(PartCategory.O, anim, Completer);
                    else if (dx == -2 && dy == -1) thief.SetInfo(PartCategory.P, anim, Completer);
                    else if (dx == -2 && dy == 0) thief.SetInfo(PartCategory.Q, anim, Completer);
                    else if (dx == -2 && dy == 1) thief.SetInfo(PartCategory.R, anim, Completer);
                    else if (dx == -1 && dy == 1) thief.SetInfo(PartCategory.S, anim, Completer);
                }
                else
                {
                    if (dx == 0 && dy == 0) thief.SetInfo(PartCategory.A, anim, Completer);
                    else if (dx == 0 && dy == 1) thief.SetInfo(PartCategory.B, anim, Completer);
                    else if (dx == 1 && dy == 1) thief.SetInfo(PartCategory.C, anim, Completer);
                    else if (dx == 1 && dy == 0) thief.SetInfo(PartCategory.D, anim, Completer);
                    else if (dx == 0 && dy == -1) thief.SetInfo(PartCategory.E, anim, Completer);
                    else if (dx == -1 && dy == 0) thief.SetInfo(PartCategory.F, anim, Completer);
                    else if (dx == -1 && dy == 1) thief.SetInfo(PartCategory.G, anim, Completer);
                    else if (dx == 0 && dy == 2) thief.SetInfo(PartCategory.H, anim, Completer);
                    else if (dx == 1 && dy == 2) thief.SetInfo(PartCategory.I, anim, Completer);
                    else if (dx == 2 && dy == 1) thief.SetInfo(PartCategory.J, anim, Completer);
                    else if (dx == 2 && dy == 0) thief.SetInfo(PartCategory.K, anim, Completer);
                    else if (dx == 2 && dy == -1) thief.SetInfo(PartCategory.L, anim, Completer);
                    else if (dx == 1 && dy == -1) thief.SetInfo(PartCategory.M, anim, Completer);
                    else if (dx == 0 && dy == -2) thief.SetInfo(PartCategory.N, anim, Completer);
                    else if (dx == -1 && dy == -1) thief.SetInfo(PartCategory.O, anim, Completer);
                    else if (dx == -2 && dy == -1) thief.SetInfo(PartCategory.P, anim, Completer);
                    else if (dx == -2 && dy == 0) thief.SetInfo(PartCategory.Q, anim, Completer);
                    else if (dx == -2 && dy == 1) thief.SetInfo(PartCategory.R, anim, Completer);
                    else if (dx == -1 && dy == 2) thief.SetInfo(PartCategory.S, anim, Completer);
                }
            }
            // Every non-null hold from the collection is recorded here, including the center if it
            // is returned, so RemoveAll can clear them later.
            _list.Add(bh);
        }
	}

	public void EquipMiddle(int anim)
	{
		if (_basehold == null)
		{
			Logger.LogError("BaseHold is null!!!");
			return;
		}

		RemoveAll();
        
		SetInfo(PartCategory.A, anim, Completer);
		_main = PartCategory.MIDDLE;
        
		// Same scheme as EquipLarge, with ThiefB objects on the immediate neighbors and parts B to
		// G; here only the neighbors themselves go into _list.
		var neighbors = _basehold.CollectNeighbors();
        foreach (var neighbor in neighbors)
        {
            if (neighbor == null)
				continue;
            if (neighbor != _basehold)
            {
                var thief = neighbor.GetObject<Thief>(Fly.Indexer.ThiefB);
                thief._basehold = neighbor;

				thief.transform.parent = neighbor._platform;
                thief.transform.localEulerAngles = Vector3.zero;
                thief.transform.localScale = Vector3.one;
                thief.transform.localPosition = new Vector3(0, 0, -1);
                
                int dx = neighbor.posX - _basehold.posX;
                int dy = neighbor.posY - _basehold.posY;
                if (_basehold.isOdd)
                {
                    if (dx == 0 && dy == 1) thief.SetInfo(PartCategory.B, anim, Completer);
                    else if (dx == 1 && dy == 0) thief.SetInfo(PartCategory.C, anim, Completer);
                    else if (dx == 1 && dy == -1) thief.SetInfo(PartCategory.D, anim, Completer);
                    else if (dx == 0 && dy == -1) thief.SetInfo(PartCategory.E, anim, Completer);
                    else if (dx == -1 && dy == -1) thief.SetInfo(PartCategory.F, anim, Completer);
                    else if (dx == -1 && dy == 0) thief.SetInfo(PartCategory.G, anim, Completer);
                }
                else
                {
                    if (dx == 0 && dy == 0) thief.SetInfo(PartCategory.A, anim, Completer);
                    else if (dx == 0 && dy == 1) thief.SetInfo(PartCategory.B, anim, Completer);
                    else if (dx == 1 && dy == 1) thief.SetInfo(PartCategory.C, anim, Completer);
                    else if (dx == 1 && dy == 0) thief.SetInfo(PartCategory.D, anim, Completer);
                    else if (dx == 0 && dy == -1) thief.SetInfo(PartCategory.E, anim, Completer);
                    else if (dx == -1 && dy == 0) thief.SetInfo(PartCategory.F, anim, Completer);
                    else if (dx == -1 && dy == 1) thief.SetInfo(PartCategory.G, anim, Completer);
                }
                _list.Add(neighbor);
            }
        }
	}

	/// <summary>
	/// A single-part figure: _main is just A, so one report completes it.
	/// </summary>
	public void EquipSmall( int anim )
	{
		if (_basehold == null)
		{
			Logger.LogError("BaseHold is null!!!");
			return;
		}
		
		RemoveAll();
		
		SetInfo(PartCategory.A, anim, Completer);
		_main = PartCategory.A;
	}

    /// <summary>
    /// Calls RemoveThief with this thief's category on each recorded hold, then forgets them;
    /// EquipLarge and EquipMiddle call it first so that a re-equip does not stack parts.
    /// </summary>
    public void RemoveAll()
    {
        if (_list != null)
        {
            foreach (var bh in _list)
            {
                if (bh != null)
                {
                    bh.RemoveThief(_category);
                }
            }
            _list.Clear();
        }
    }
	
	/// <summary>
	/// Single-bit parts A to S map to frames 0 to 18; NONE and any combined flags fall back to
	/// frame 0.
	/// </summary>
	int GetFrame(PartCategory part)
	{
		int frame = 0;

		switch( part )
		{
		case PartCategory.A: frame = 0; break;
		case PartCategory.B: frame = 1; break;
		case PartCategory.C: frame = 2; break;
		case PartCategory.D: frame = 3; break;
		case PartCategory.E: frame = 4; break;
		case PartCategory.F: frame = 5; break;
		case PartCategory.G: frame = 6; break;
		case PartCategory.H: frame = 7; break;
		case PartCategory.I: frame = 8; break;
		case PartCategory.J: frame = 9; break;
		case PartCategory.K: frame = 10; break;
		case PartCategory.L: frame = 11; break;
		case PartCategory.M: frame = 12; break;
		case PartCategory.N: frame = 13; break;
		case PartCategory.O: frame = 14; break;
		case PartCategory.P: frame = 15; break;
		case PartCategory.Q: frame = 16; break;
		case PartCategory.R: frame = 17; break;
		case PartCategory.S: frame = 18; break;
		}

		return frame;
	}

	/// <summary>
	/// Resets this thief to show one part. It clears _main and _completeAll, which is why the
	/// callers set _main and _completeAll after calling it.
	/// </summary>
	void SetInfo(PartCategory part, int anim, Action<PartCategory> completer)
	{
		if (_list != null && _list.Count > 0)
			_list.Clear();

		_anim = anim;
		_main = PartCategory.NONE;
		_part = part;
		_sprite.SetFrame(_anim, GetFrame(_part));
		_complete = completer;
		_completeAll = null;
	}

	/// <summary>
	/// A part is counted only while its bit is still set, so duplicate reports are ignored. Because
	/// the bit is known to be set, subtracting it clears exactly that bit. For example, 127 minus B
	/// (2) gives 125.
	/// </summary>
	void Completer(PartCategory part)
	{
		if ((_main & part) == part)
		{
			_main -= part;
			if (_main == PartCategory.NONE)
			{
				CompleteAll();
			}
		}
	}
	
	/// <summary>
	/// Reports this part to its completer at most once and then drops the delegate.
	/// </summary>
	public void Complete()
	{
		if (_complete != null)
		{
			_complete(_part);
			_complete = null;
		}
	}

	/// <summary>
	/// Runs the completion callback at most once; it logs _basehold.name, so _basehold must be set.
	/// </summary>
	void CompleteAll()
	{
		Logger.Log("CompleteAll name = " + _basehold.name);
		if (_completeAll != null)
		{
			_completeAll();
			_completeAll = null;
		}
	}
}
