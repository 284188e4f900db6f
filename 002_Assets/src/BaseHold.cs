/*
 * Models one cell of the play grid: it holds at most one jewel, a flag-style base state (entrance,
 * exit, passage, fixture and their combinations) and peripheral objects kept in index-keyed object
 * slots. Editor-side members (Read, Write, CheckWhetherEditedOrNot and the state Equip methods)
 * set the cell up, and UpdateBaseHoldInfo then rebuilds its walls, holes, arrows, floor visibility
 * and clipping rectangle from that state. At run time the stage calls updateMove each tick, which
 * uses CanFall, CanSlide, CheckCanSlide and Arrived to move jewels between cells found through
 * GetDirection. Peripherals follow an Equip / Remove / Destroy pattern: Equip usually marks the
 * cell as a Fixture of some category, Remove plays a break effect and lowers durability, and
 * Destroy detaches the object and resets the cell to Normal. Cells share state through the static
 * jellyCount, Jewel.readyCount and counters and lists on the stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calvirix;

/// <summary>
/// Derives from StageObject; the _stage and flyweights fields and the ContainObject / GetObject /
/// RemoveObject slot calls used throughout are not declared here and come through that base.
/// </summary>
public class BaseHold : StageObject
{
	/// <summary>
	/// Grid column of this cell; GetDirection keeps neighbor lookups within columns 0 to 8.
	/// </summary>
	[SerializeField] private int _posX;
	/// <summary>
	/// Grid row of this cell; GetDirection keeps neighbor lookups within rows 0 to 10, and
	/// InitBaseHoldState treats row 10 as the entrance row.
	/// </summary>
	[SerializeField] private int _posY;
	/// <summary>
	/// Set from outside; InitBaseHoldState uses it to decide whether one or two bottom rows are
	/// NotUsed, and EquipShild uses it to pick the shield's z depth.
	/// </summary>
	private bool _isOdd;
	/// <summary>
	/// Floor sprite; UpdateBaseHoldInfo hides it for conveyor, entrance, passage and exit cells and
	/// shows it for normal, fixture and empty cells that have a north neighbor.
	/// </summary>
	public PackedSprite _floor;
	/// <summary>
	/// Parent transform for the jewel and almost every peripheral; the highlighted setter moves its
	/// local z to bring the whole cell forward.
	/// </summary>
	public Transform _platform;
	/// <summary>
	/// Bit set of BaseHoldWall flags, one bit per side; MurgeWalls moves bits between neighbors,
	/// UpdateWall turns each bit into a wall object, and hasWall reads it.
	/// </summary>
	[SerializeField] public BaseHoldWall _wall;
	/// <summary>
	/// The single jewel in this cell, or null when the cell is empty; HasJewel only tests this
	/// reference.
	/// </summary>
	[SerializeField] private Jewel _jewel;
	[SerializeField] private Conveyor _conveyor;
	/// <summary>
	/// Boss and shield are instantiated from prefabs rather than taken from the object slots, so
	/// they are removed with Destroy and DestroyImmediate instead of RemoveObject.
	/// </summary>
	private Boss _boss;
	private Shild _shild;
	/// <summary>
	/// Parent for the cake arrow and its rotating decoration.
	/// </summary>
	[SerializeField] private Transform _topAnchor;
	private PackedSprite _cakeArrow;
	/// <summary>
	/// Sprite animated by _crackMistery and hidden again when the sequence ends.
	/// </summary>
	[SerializeField] private PackedSprite _crack;
	/// <summary>
	/// Wormhole entrance paired with this cell when it is a wormhole exit; UpdateBaseHoldInfo links
	/// it from _exitIndex, and GetNextBottom, CanFall and Arrived jump through it.
	/// </summary>
	[SerializeField] private BaseHold _oppositeEntrance;
	/// <summary>
	/// Wormhole exit paired with this cell when it is a wormhole entrance; only set as the
	/// back-link in UpdateBaseHoldInfo and followed by GetNextTop.
	/// </summary>
	[SerializeField] private BaseHold _oppositeExit;
	
	/// <summary>
	/// Flag-style state of the cell; EntranceFilter and ExitFilter masks select the entrance and
	/// exit halves so one cell can carry both, as the Comb values do.
	/// </summary>
	[SerializeField]
	private BaseHoldState _baseState = BaseHoldState.None;
	
	[SerializeField] private EntranceCategory _entranceCategory = EntranceCategory.None;
	[SerializeField] private ExitCategory _exitCategory = ExitCategory.None;
	[SerializeField] private FixtureCategory _fixtureCategory;
	
	/// <summary>
	/// Wormhole pairing index for entrances; -1 means no wormhole link.
	/// </summary>
	[SerializeField] private int _entranceIndex = -1;
	/// <summary>
	/// Wormhole pairing index for exits; -1 means no link, and UpdateBaseHoldInfo only searches for
	/// an entrance when it is not -1.
	/// </summary>
	[SerializeField] private int _exitIndex = -1;
	
	/// <summary>
	/// Prefabs instantiated by EquipBoss and EquipShild.
	/// </summary>
	[SerializeField] private GameObject _ninjaPrefab;
	[SerializeField] private GameObject _robootPrefab;
	[SerializeField] private GameObject _shildPrefab;

	/// <summary>
	/// Fall speed carried between cells: updateMove stores the jewel's speed here when it passes
	/// on, and a jewel spawned or released from above starts with this value; 0 after a jewel comes
	/// to rest.
	/// </summary>
	private float _beforeSpeed;
	private bool _highlighted;

	/// <summary>
	/// Reset to None in Unload and at the end of Bang.
	/// </summary>
	public Category _savedTrigger = Category.None;

	public int posX { get { return _posX; } }
	public int posY { get { return _posY; } }
	public bool isOdd { get { return _isOdd; } set { _isOdd = value; } }
	public Jewel jewel { get { return _jewel; } set { _jewel = value; } }
	public Conveyor conveyor { get { return _conveyor; } set { _conveyor = value; } }
	public Boss boss { get { return _boss; } set { _boss = value; } }
	public Shild shild { get { return _shild; } set { _shild = value; } }
	public PackedSprite cakeArrow { get { return _cakeArrow; } }
	public BaseHoldState baseState { get { return _baseState; } set { _baseState = value; } }
	public PackedSprite crack { get{ return _crack; } }
	public EntranceCategory entranceCategory { get { return _entranceCategory; }set { _entranceCategory = value; } }
	public ExitCategory exitCategory { get { return _exitCategory; }set { _exitCategory = value; } }
	public int entranceIndex { get { return _entranceIndex; } set { _entranceIndex = value; } }
	public int exitIndex { get { return _exitIndex; } set { _exitIndex = value; } }
	public BaseHold oppositeEntrance { get { return _oppositeEntrance; } set{ _oppositeEntrance = value; } }
	public BaseHold oppositeExit { get { return _oppositeExit; } set{ _oppositeExit = value; } }
	public FixtureCategory fixtureCategory { get { return _fixtureCategory; } }
	public float beforeSpeed { get { return _beforeSpeed; } set { _beforeSpeed = value; } }
	/// <summary>
	/// Setting the same value again returns early, so repeated highlighting does not re-set the
	/// platform depth or re-notify a damage point.
	/// </summary>
	public bool highlighted { 
		get{ return _highlighted; } 
		set{
			if(_highlighted == value)
				return;

			_highlighted = value;

			// A highlighted platform sits at local z -100 instead of the resting -5, moving the
			// whole cell in front of its neighbors.
			if(_highlighted == true)
				LPUtilities.SetLocalZPosition(_platform, -100f);
			else
				LPUtilities.SetLocalZPosition(_platform, -5f);
			
			
			// A damage point on this cell mirrors the highlight so the object it belongs to can
			// react.
			if(ContainObject(Fly.Indexer.DamagePoint))
			{
				DamagePoint dp = GetObject<DamagePoint> (Fly.Indexer.DamagePoint);
				
				if(dp)
					dp.Highlight(_highlighted);
			}
		}
	}
	
	/// <summary>
	/// Hands the platform to the tutorial manager to highlight or release; the cell itself keeps no
	/// record of this.
	/// </summary>
	public void TutorialHighLight(bool high)
	{
		if(high)
			TutorialManager.instance.HighLightBaseHold(_platform.gameObject, this);
		else
			TutorialManager.instance.CancelHighLight(_platform.gameObject);
	}

	#region Predicates

	/// <summary>
	/// Marks the cell as edited; Write returns null for cells where this is false, so unedited
	/// cells are not saved.
	/// </summary>
	[SerializeField] private bool _isFixed;
	public Vector2 _baseHoldSize;
	public Rect3D _baseHoldClippingRect3D;
	public ClippingState _clippingState;
	public GameObject _star;
	/// <summary>
	/// Upper bound on the number of cells on the stage holding a chain lock, checked against
	/// _stage.chainLocks.Count in EquipChainLock.
	/// </summary>
	public static int EquipChainLockMax = 77;
	
	/// <summary>
	/// Setting this to false is destructive: the setter calls Unload, which clears the jewel, every
	/// peripheral and the state.
	/// </summary>
	public bool isFixed {
		get { return _isFixed; }
		set {
			_isFixed = value;

			if (_isFixed == false) {
				Unload ();
			}
		}
	}

	/// <summary>
	/// Shared by every cell: the total jelly durability on the board, raised by EquipJelly and
	/// lowered by RemoveJelly.
	/// </summary>
	static private SecInt _jellyCount;

	static public int jellyCount
	{
		// Reads 0 while no value has been stored yet.
		get{ return _jellyCount != null ? (int)_jellyCount : 0;}
		set{ if (_jellyCount == null) _jellyCount = new SecInt(0); _jellyCount = (SecInt)value; }
	}
	
	public bool momentAgoMakeHoney;
	
	/// <summary>
	/// Decides whether the cell carries any edit: a non-None state or fixture, a conveyor, jelly,
	/// thief wall, or a jewel with a set category or equipment each make it fixed. Only when none
	/// apply does it set isFixed to false, which unloads the cell; for example a cell with only a
	/// plain jewel of Category.None and Equipment.None is cleared.
	/// </summary>
	public void CheckWhetherEditedOrNot()
	{
		if(_baseState != BaseHoldState.None || _fixtureCategory != FixtureCategory.None){
			isFixed = true;
			return;
		}

		if(ContainObject(Fly.Indexer.Conveyor)){
			isFixed = true;
			return;
		}
		
		if(ContainObject(Fly.Indexer.Jelly)){
			isFixed = true;
			return;
		}

		if(ContainObject(Fly.Indexer.ThiefWall)){
			isFixed = true;
			return;
		}

		if (jewel != null) {
			if (jewel.category != Category.None || jewel.equipment != Equipment.None) {
				isFixed = true;
				return;
			}
		}

		isFixed = false;
	}

	/// <summary>
	/// Removes the jewel, conveyor, effects, thieves and all peripherals like Unload does, but
	/// keeps the state, fixture category, walls, links and flags untouched.
	/// </summary>
	public void ClearUnLoad()
	{
		UnloadJewel ();
		DestroyConveyor ();
		DestroyEquipEffect ();
		RemoveAllThief ();

		RemoveAllPeripherals ();
		RemoveAllObject ();
	}
	
	/// <summary>
	/// Full reset of the cell: removes every object, then clears fixture, clipping and flags and
	/// finally rebuilds the default state from the row in InitBaseHoldState.
	/// </summary>
	public void Unload()
	{
		UnloadJewel ();
		DestroyConveyor ();
		DestroyEquipEffect ();
		RemoveAllThief ();
		
		RemoveAllPeripherals ();
		RemoveAllObject ();

		_fixtureCategory = FixtureCategory.None;
		_clippingState = ClippingState.None;
		// Goes through the property so the platform depth returns to -5.
		highlighted = false;
		_burstPartyTime = false;
		// Writes the field, not isFixed, because the property setter would call Unload again.
		_isFixed = false;
		
		_savedTrigger = Category.None;

		// Runs last so the default state, links, indices and walls overwrite whatever the removal
		// calls left behind.
		InitBaseHoldState ();
	}

	/// <summary>
	/// Jewels on pared cells (fixtures that absorb hits, see IsPared) get the hyper combination
	/// effect turned off.
	/// </summary>
	public void SetCombiEffectEnable()
	{
		if(!HasJewel()) return;
		jewel.hyperXCombiEffEnable = !IsPared;
	}

	/// <summary>
	/// Maps the clipping state onto the jewel: Hiding hides it, Clipping clips it to
	/// _baseHoldClippingRect3D only while it moves so a resting jewel is drawn whole, and any other
	/// state shows it unclipped.
	/// </summary>
	public void UpdateClippingInfo()
	{
		if (_jewel != null) {
			switch(_clippingState){
			case ClippingState.Hiding:
				_jewel.Hide(true);
				_jewel.Unclip();
				break;
			case ClippingState.Clipping:
				_jewel.Hide(false);
				if(jewel.isMoving)
					_jewel.Clip(_baseHoldClippingRect3D);
				else
					_jewel.Unclip();
				break;
			case ClippingState.None:
				_jewel.Hide (false);
				_jewel.Unclip ();
				break;
			default:
				_jewel.Hide (false);
				_jewel.Unclip ();
				break;
			}
		}
	}
	#endregion

	public GameObject _crackEffect;

	#region WallCheck

	/// <summary>
	/// Shows the magic glove choice: this cell must be movable (not a fixture and holding a jewel),
	/// then it and each of its six movable, unwalled neighbors are highlighted. Every spawned
	/// effect is added to _stage.magicgloveArround so the stage holds them all.
	/// </summary>
	public void MakeMagicGloveSelect()
	{
		if(!isMovable)
			return;
		
		highlighted = true;
		
		// Center effect at z -145, in front of the arrows placed at z -140.
		GameObject effect = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGlove);
		effect.transform.position = this.transform.position + new Vector3(0f, 0f, -145f);
		effect.transform.localScale = ((Component)_stage).transform.localScale;
		_stage.magicgloveArround.Add(effect);

		// Six neighbors; any of them may be null at the board edge, which the checks below handle.
		BaseHold north 		= this.GetDirection(LPDirection.North);
		BaseHold south 		= this.GetDirection(LPDirection.South);
		BaseHold NE 		= this.GetDirection(LPDirection.NorthEast);
		BaseHold NW 		= this.GetDirection(LPDirection.NorthWest);
		BaseHold SE 		= this.GetDirection(LPDirection.SouthEast);
		BaseHold SW 		= this.GetDirection(LPDirection.SouthWest);

		if(north && north.isMovable && !hasWall(north))
		{
			north.highlighted 		= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			// Arrow rotations step by 60 degrees around the cell: north -60, northeast -120,
			// southeast 180, south 120, southwest 60, northwest 0.
			n.transform.localEulerAngles = new Vector3(0f, 0f, -60f);
			Vector3 pos = north.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);
			
			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
		
		if(south && south.isMovable && !hasWall(south))
		{
			south.highlighted 		= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			n.transform.localEulerAngles = new Vector3(0f, 0f, 120f);
			Vector3 pos = south.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);

			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
		
		if(NE && NE.isMovable && !hasWall(NE))
		{
			NE.highlighted 			= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			n.transform.localEulerAngles = new Vector3(0,0,-120);
			Vector3 pos = NE.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);
			
			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
		
		if(NW && NW.isMovable && !hasWall(NW))
		{
			NW.highlighted 			= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			n.transform.localEulerAngles = new Vector3(0,0,0);
			Vector3 pos = NW.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);
			
			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
		
		if(SE && SE.isMovable && !hasWall(SE))
		{
			SE.highlighted 			= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			n.transform.localEulerAngles = new Vector3(0,0,180);
			Vector3 pos = SE.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);
			
			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
		
		if(SW && SW.isMovable && !hasWall(SW))
		{
			SW.highlighted 			= true;

			var n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.MagicGloveArrow);
			n.transform.localEulerAngles = new Vector3(0,0,60);
			Vector3 pos = SW.transform.position;
			pos.z = -140;
			n.transform.position = pos;
			n.transform.localScale = ((Component)_stage).transform.localScale;
			_stage.magicgloveArround.Add(n);
			
			if(n.GetComponent<Animation>())
				n.GetComponent<Animation>().Play();
		}
	}

	/// <summary>
	/// Outlines a breakable cell: on each side where there is no neighbor or the neighbor is not
	/// breakable, a boundary segment is placed at a fixed offset from the cell center at z -145 and
	/// added to _stage.boundary.
	/// </summary>
	public void MakeBoundary()
	{
		if(!isBreakable)
			return;
		
		BaseHold north 		= this.GetDirection(LPDirection.North);
		BaseHold south 		= this.GetDirection(LPDirection.South);
		BaseHold NE 		= this.GetDirection(LPDirection.NorthEast);
		BaseHold NW 		= this.GetDirection(LPDirection.NorthWest);
		BaseHold SE 		= this.GetDirection(LPDirection.SouthEast);
		BaseHold SW 		= this.GetDirection(LPDirection.SouthWest);
		
		if(!north || (north && !north.isBreakable))
		{
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary);
			n.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			// North segment sits 32 units up; the south one is the same sprite rotated 180 degrees
			// and 32 units down.
			n.transform.position = this.transform.position + new Vector3(0f, 32f, -145f);
			_stage.boundary.Add(n);
		}
		
		if(!NW || (NW && !NW.isBreakable))
		{
			// The side segments use a vertical sprite and a tilted sprite with their own offsets
			// rather than rotating one sprite.
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary_v);
			n.transform.position = this.transform.position + new Vector3(-38f, 32f, -145f);
			_stage.boundary.Add(n);
		}
		
		if(!NE || (NE && !NE.isBreakable))
		{
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary_tilt);
			n.transform.position = this.transform.position + new Vector3(42f, 28f, -145f);
			_stage.boundary.Add(n);
		}
		
		if(!SE || (SE && !SE.isBreakable))
		{
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary_v);
			n.transform.position = this.transform.position + new Vector3(42f, -26f, -145f);
			_stage.boundary.Add(n);
		}
		
		if(!SW || (SW && !SW.isBreakable))
		{
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary_tilt);
			n.transform.position = this.transform.position + new Vector3(-39f, -31f, -145f);
			_stage.boundary.Add(n);
		}
		
		if(!south || (south && !south.isBreakable))
		{
			GameObject n = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Boundary);
			n.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			n.transform.position = this.transform.position + new Vector3(0f, -32f, -145f);
			_stage.boundary.Add(n);
		}
	}
	
	/// <summary>
	/// Moves a shared wall onto this cell: if the neighbor in dir has the wall bit on the side
	/// facing this cell, that bit is cleared there and the matching bit is set here, so each shared
	/// edge is recorded on only one cell. For example with dir North, a north neighbor holding S
	/// loses it and this cell gains N.
	/// </summary>
	public void MurgeWalls(LPDirection dir)
	{
		BaseHold basehold 		= this.GetDirection(dir);
		BaseHoldWall myWall;
		BaseHoldWall yourWall;
		
		switch(dir)
		{
		case LPDirection.North:
			myWall = BaseHoldWall.N;
			yourWall = BaseHoldWall.S;
			break;
		case LPDirection.NorthEast:
			myWall = BaseHoldWall.EN;
			yourWall = BaseHoldWall.WS;
			break;
		case LPDirection.NorthWest:
			myWall = BaseHoldWall.WN;
			yourWall = BaseHoldWall.ES;
			break;
		case LPDirection.South:
			myWall = BaseHoldWall.S;
			yourWall = BaseHoldWall.N;
			break;
		case LPDirection.SouthEast:
			myWall = BaseHoldWall.ES;
			yourWall = BaseHoldWall.WN;
			break;
		case LPDirection.SouthWest:
			myWall = BaseHoldWall.WS;
			yourWall = BaseHoldWall.EN;
			break;
		// Any other value, including None, is treated as the North pair.
		default:
			myWall = BaseHoldWall.N;
			yourWall = BaseHoldWall.S;
			break;
		}
		
		if(basehold != null && (basehold._wall & yourWall) == yourWall)
		{
			// Subtracting the flag clears it because the test just above proved the bit is set.
			basehold._wall -= yourWall;
			_wall |= myWall;
		}
	}
	
	/// <summary>
	/// Syncs wall objects with the _wall bits: for each of the six sides a set bit gets its wall
	/// object parented to the platform at origin with unit scale, and a cleared bit removes it.
	/// </summary>
	public void UpdateWall()
	{
		if((_wall & BaseHoldWall.S) == BaseHoldWall.S)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_S);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_S);
		
		if((_wall & BaseHoldWall.N) == BaseHoldWall.N)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_N);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_N);
		
		if((_wall & BaseHoldWall.ES) == BaseHoldWall.ES)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_ES);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_ES);
		
		if((_wall & BaseHoldWall.EN) == BaseHoldWall.EN)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_EN);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_EN);
		
		if((_wall & BaseHoldWall.WS) == BaseHoldWall.WS)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_WS);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_WS);
		
		if((_wall & BaseHoldWall.WN) == BaseHoldWall.WN)
		{
			GameObject wall = GetObject(Fly.Indexer.Wall_WN);
			wall.transform.parent = this._platform;
			wall.transform.localPosition = Vector3.zero;
			wall.transform.localScale = Vector3.one;
		}
		else
			RemoveObject(Fly.Indexer.Wall_WN);
	}
	#endregion

	/// <summary>
	/// Rebuilds the cell's decoration and clipping from its state. Holes, arrows and generators are
	/// removed first and re-added below, walls are synced, and then the clipping state and floor
	/// visibility are chosen. prevWorld is the matrix the clip rectangle is built from; several
	/// branches shift the transform, capture the matrix and shift back, so the rectangle moves
	/// without the cell moving.
	/// </summary>
	public void UpdateBaseHoldInfo()
	{
		BaseHoldState neighbor;
		Vector2 size = _baseHoldSize;

		Matrix4x4 prevWorld = transform.localToWorldMatrix;
		DestroyEntranceHole();
		DestroyExitHole();
		DestroyCakeArrow();
		DestroyGenerator();

		UpdateWall();

		// Conveyor cells take this branch instead of the state switch, and their floor is always
		// hidden.
		if(ContainObject(Fly.Indexer.Conveyor))
		{
			Conveyor conveyor = GetObject<Conveyor> (Fly.Indexer.Conveyor);
			conveyor.UpdateConveyor ();

			// Ends of a conveyor get the clip rectangle shifted 15 units toward the connected
			// side: an entrance end (no prev) toward next, an exit end (no next) toward prev. For
			// example prev None and next South gives (0, -15, 0).
			Vector3 delta = Vector3.zero;
			if(conveyor.prev == LPDirection.None)
			{
				switch(conveyor.next)
				{
				case LPDirection.North:
					delta = new Vector3(0f,	15f, 0f);
					break;
				case LPDirection.NorthEast:
					delta = new Vector3(15f,15f, 0f);
					break;
				case LPDirection.NorthWest:
					delta = new Vector3(-15f,15f, 0f);
					break;
				case LPDirection.South:
					delta = new Vector3(0f,-15f, 0f);
					break;
				case LPDirection.SouthEast:
					delta = new Vector3(15f,-15f, 0f);
					break;
				case LPDirection.SouthWest:
					delta = new Vector3(-15f,-15f, 0f);
					break;
					
				default:
					break;
				}
			}
			else if(conveyor.next == LPDirection.None)
			{
				switch(conveyor.prev)
				{
				case LPDirection.North:
					delta = new Vector3(0f,	15f, 0f);
					break;
				case LPDirection.NorthEast:
					delta = new Vector3(15f,15f, 0f);
					break;
				case LPDirection.NorthWest:
					delta = new Vector3(-15f,15f, 0f);
					break;
				case LPDirection.South:
					delta = new Vector3(0f,-15f, 0f);
					break;
				case LPDirection.SouthEast:
					delta = new Vector3(15f,-15f, 0f);
					break;
				case LPDirection.SouthWest:
					delta = new Vector3(-15f,-15f, 0f);
					break;
					
				default:
					break;
				}
			}
			
			// A non-zero shift means this is a conveyor end; the transform is moved, sampled and
			// moved back so only the clip rectangle is offset.
			if(delta.magnitude != 0)
			{
				transform.localPosition += delta;
				prevWorld = transform.localToWorldMatrix;
				transform.localPosition -= delta;
				_clippingState = ClippingState.Clipping;
			}
			else //curve일 경우
			{			
				// A cell with both prev and next set is clipped only when the cell above feeds
				// jewels into it (an entrance or passage).
				BaseHold northHold = GetDirection (LPDirection.North);
				neighbor = northHold ? northHold.baseState : BaseHoldState.None;

				if((neighbor & BaseHoldState.EntranceFilter) != 0 || neighbor == BaseHoldState.Passage)
				{
					_clippingState = ClippingState.Clipping;
				}
				else
					_clippingState = ClippingState.None;
			}
			_floor.gameObject.SetActive(false);
		}
		else
		{
			// Without a conveyor the full state value is matched, so combined values are listed in
			// their own cases below.
			switch(_baseState)
			{
			// Entrance cells and unused cells hide their jewel completely and show no floor.
			case BaseHoldState.Entrance:
			case BaseHoldState.BombEntrance:
			case BaseHoldState.WormholeEntrance:
			case BaseHoldState.BaramEntrance:
			case BaseHoldState.MisteryEntrance:
			case BaseHoldState.ChameleonEntrance:
			case BaseHoldState.NotUsed:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive(false);
				break;
			// Ordinary cells clip when the cell above is an entrance or passage, so jewels appear
			// to slide in from it. A cell with no north neighbor leaves clipping state and floor
			// as they were.
			case BaseHoldState.Normal:
			case BaseHoldState.Fixture:
			case BaseHoldState.Empty:
				BaseHold north = GetDirection (LPDirection.North);
				if(north)
				{
					neighbor = north.baseState;
					
					if((neighbor & BaseHoldState.EntranceFilter) != 0 || neighbor == BaseHoldState.Passage)
					{
						_clippingState = ClippingState.Clipping;
					}
					else
						_clippingState = ClippingState.None;
					
					_floor.gameObject.SetActive(true);
				}
				break;
			// A passage below an entrance or passage hides its jewel; otherwise its clip rectangle
			// is raised 85 units so jewels are cut at the top of the cell.
			case BaseHoldState.Passage:
				BaseHold north1 = GetDirection (LPDirection.North);
				if(north1)
				{
					neighbor = north1.baseState;
					
					if((neighbor & BaseHoldState.EntranceFilter) != 0 || neighbor == BaseHoldState.Passage)
					{
						_clippingState = ClippingState.Hiding;
					}
					else
					{
						transform.localPosition	= new Vector3(transform.localPosition.x
						                              ,transform.localPosition.y + 85f
						                              ,transform.localPosition.z);
						prevWorld = transform.localToWorldMatrix;
						transform.localPosition	= new Vector3(transform.localPosition.x
						                              ,transform.localPosition.y - 85f
						                              ,transform.localPosition.z);
						
						_clippingState = ClippingState.Clipping;
					}
       				
					_floor.gameObject.SetActive(false);
				}
				break;
			// Cake exits and entrance/cake-exit combinations clip against a rectangle raised 85
			// units, with no floor.
			case BaseHoldState.CakeExit:
			case BaseHoldState.CombEC:
			case BaseHoldState.CombBC:
			case BaseHoldState.CombWC:
			case BaseHoldState.CombRC:
			case BaseHoldState.CombMC:
			case BaseHoldState.CombCC:
				transform.localPosition	= new Vector3(transform.localPosition.x
				                              ,transform.localPosition.y + 85f
				                              ,transform.localPosition.z);
				prevWorld = transform.localToWorldMatrix;
				transform.localPosition	= new Vector3(transform.localPosition.x
				                              ,transform.localPosition.y - 85f
				                              ,transform.localPosition.z);
				
				_clippingState = ClippingState.Clipping;
				_floor.gameObject.SetActive(false);
				break;
				
			// Wormhole exits do the same and also pair with the entrance of the same index,
			// setting the back-link on that entrance when one is found.
			case BaseHoldState.WormholeExit:
			case BaseHoldState.CombEW:
			case BaseHoldState.CombBW:
			case BaseHoldState.CombWW:
			case BaseHoldState.CombRW:
			case BaseHoldState.CombMW:
			case BaseHoldState.CombCW:
				transform.localPosition	= new Vector3(transform.localPosition.x
				                              ,transform.localPosition.y + 85f
				                              ,transform.localPosition.z);
				prevWorld = transform.localToWorldMatrix;
				transform.localPosition	= new Vector3(transform.localPosition.x
				                              ,transform.localPosition.y - 85f
				                              ,transform.localPosition.z);
				
				_clippingState = ClippingState.Clipping;
				_floor.gameObject.SetActive(false);
				if(_exitIndex != -1)
				{
					oppositeEntrance = _stage.GetWormHoleEntrance(_exitIndex);
					if(oppositeEntrance)
						oppositeEntrance.oppositeExit = this;
				}
				break;
			}
			
			// Second pass on the entrance bits only: generator entrances get a generator and
			// wormhole entrances get an entrance hole; a plain Entrance matches no case and gets
			// neither.
			switch(_baseState & BaseHoldState.EntranceFilter)
			{
			case BaseHoldState.BombEntrance:
				EquipGenerator();
				break;
			case BaseHoldState.BaramEntrance:
				EquipGenerator();
				break;
			case BaseHoldState.MisteryEntrance:
				EquipGenerator();
				break;
			case BaseHoldState.ChameleonEntrance:
				EquipGenerator();
				break;
			case BaseHoldState.WormholeEntrance:
				EquipEntranceHole();
				break;
			}
			// Exit bits get a cake arrow or an exit hole.
			switch(_baseState & BaseHoldState.ExitFilter)
			{
			case BaseHoldState.CakeExit:
				EquipCakeArrow();
				break;
			case BaseHoldState.WormholeExit:
				EquipExitHole();
				break;
			}
		}
		
		// The rectangle is given three corners (top-left, top-right, bottom-left) of a box of
		// _baseHoldSize centered on the origin, then moved by prevWorld. For a size of (80, 70)
		// the corners are (-40, 35), (40, 35) and (-40, -35).
		if(_clippingState == ClippingState.Clipping)
		{
			_baseHoldClippingRect3D.FromPoints (new Vector3 (-size.x * 0.5f, size.y * 0.5f)
			                                  , new Vector3 (size.x * 0.5f, size.y * 0.5f)
			                                  , new Vector3 (-size.x * 0.5f, -size.y * 0.5f));
			_baseHoldClippingRect3D.MultFast (prevWorld);
		}
	
		// Chain fixtures get a bit mask of which neighbors also hold a chain lock or big chain:
		// north 1, south 2, northwest 4, northeast 8, southwest 16, southeast 32. For example
		// chained neighbors to the north and southeast give 33.
		if(_baseState == BaseHoldState.Fixture)
		{
			if(_fixtureCategory == FixtureCategory.ChainLock)
			{
				if(ContainObject(Fly.Indexer.ChainLock))
				{
					int direction = 0x0;
					// Loops over the direction values from 0 up to SouthWest, so it relies on the
					// six directions having those numeric values.
					for(int i = 0; i <= (int)LPDirection.SouthWest; i++)
					{
						LPDirection dir = ( LPDirection)i;
						BaseHold neighborBase = GetDirection(dir);
						
						if(neighborBase == null)
							continue;

						if(neighborBase.ContainObject(Fly.Indexer.ChainLock) || neighborBase.ContainObject(Fly.Indexer.BigChain))
						{
							switch(dir)
							{
							case LPDirection.North:
								direction |= 0x1;
								break;
							case LPDirection.NorthEast:
								direction |= 0x8;
								break;
							case LPDirection.NorthWest:
								direction |= 0x4;
								break;
							case LPDirection.South:
								direction |= 0x2;
								break;
							case LPDirection.SouthEast:
								direction |= 0x20;
								break;
							case LPDirection.SouthWest:
								direction |= 0x10;
								break;
							}
						}
						// The mask is written on every pass with a neighbor, so the last write
						// carries every bit; when all neighbors are null it is never written.
						ChainLock chainLock = GetObject<ChainLock>(Fly.Indexer.ChainLock);
						
						if(chainLock)
							chainLock.direction = direction;
					}
				}
			}
			else if(_fixtureCategory == FixtureCategory.BigChain)
			{
				if(ContainObject(Fly.Indexer.BigChain))
				{
					int direction = 0x0;
					for(int i = 0; i <= (int)LPDirection.SouthWest; i++)
					{
						LPDirection dir = ( LPDirection)i;
						BaseHold neighborBase = GetDirection(dir);
						
						if(neighborBase == null)
							continue;

						if(neighborBase.ContainObject(Fly.Indexer.ChainLock) || neighborBase.ContainObject(Fly.Indexer.BigChain))
						{
							switch(dir)
							{
							case LPDirection.North:
								direction |= 0x1;
								break;
							case LPDirection.NorthEast:
								direction |= 0x8;
								break;
							case LPDirection.NorthWest:
								direction |= 0x4;
								break;
							case LPDirection.South:
								direction |= 0x2;
								break;
							case LPDirection.SouthEast:
								direction |= 0x20;
								break;
							case LPDirection.SouthWest:
								direction |= 0x10;
								break;
							}
						}
						BigChain bigChain = GetObject<BigChain>(Fly.Indexer.BigChain);
						
						if(bigChain)
							bigChain.direction = direction;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Parents the cake arrow to the top anchor and plays its "Arrow" clip.
	/// </summary>
	public void EquipCakeArrow()
	{
		Animation cakeArrow = GetObject<Animation> (Fly.Indexer.CakeArrow);
		if(cakeArrow)
		{
			cakeArrow.transform.parent = this._topAnchor;
			cakeArrow.transform.localPosition = new Vector3(0f, 0f, 0f);
			cakeArrow.transform.localScale = Vector3.one;
			cakeArrow.Play("Arrow");
		}
	}

	public void DestroyCakeArrow()
	{
		RemoveObject (Fly.Indexer.CakeArrow);
	}

	/// <summary>
	/// The decoration is only added while the cake arrow itself is present, and sits one unit along
	/// z from it.
	/// </summary>
	public void EquipCakeArrowDeco()
	{
		if(ContainObject(Fly.Indexer.CakeArrow))
		{
			Animation cakeArrow = GetObject<Animation> (Fly.Indexer.CakeArrowDeco);
			if(cakeArrow)
			{
				cakeArrow.transform.parent = this._topAnchor;
				cakeArrow.transform.localPosition = new Vector3(0f, 0f, 1f);
				cakeArrow.transform.localScale = Vector3.one;
				cakeArrow.Play("ef_rotate_01");
			}
		}
	}

	public void DestroyCakeArrowDeco()
	{
		RemoveObject (Fly.Indexer.CakeArrowDeco);
	}

	/// <summary>
	/// Wormhole entrance hole sits 43 units below the platform origin; the exit hole below sits 39
	/// units above.
	/// </summary>
	public void EquipEntranceHole()
	{
		GameObject entranceHole = GetObject (Fly.Indexer.EntranceHole);
		if(entranceHole)
		{
			entranceHole.transform.parent = this._platform;
			entranceHole.transform.localPosition = new Vector3(0f, -43f, 0f);
			entranceHole.transform.localScale = Vector3.one;
		}
	}

	public void DestroyEntranceHole()
	{
		RemoveObject (Fly.Indexer.EntranceHole);
	}

	public void EquipExitHole()
	{
		GameObject exitHole = GetObject (Fly.Indexer.ExitHole);
		if(exitHole)
		{
			exitHole.transform.parent = this._platform;
			exitHole.transform.localPosition = new Vector3(0f, 39f, 0f);
			exitHole.transform.localScale = Vector3.one;
		}
	}

	public void DestroyExitHole()
	{
		RemoveObject (Fly.Indexer.ExitHole);
	}

	/// <summary>
	/// Generator sits at local z -26 on the platform.
	/// </summary>
	public void EquipGenerator()
	{
		GameObject generator = GetObject (Fly.Indexer.Generator);
		if(generator)
		{
			generator.transform.parent = this._platform;
			generator.transform.localPosition = new Vector3(0f, 0f, -26f);
			generator.transform.localScale = Vector3.one;
		}
	}

	public void DestroyGenerator()
	{
		RemoveObject (Fly.Indexer.Generator);
	}

	#region Search
	/// <summary>
	/// Finds where a jewel falling south from this cell lands: passages are stepped over, and a
	/// wormhole exit with a paired entrance continues from the cell south of that entrance. The
	/// first other cell is returned, or null at the board edge; for example a passage then a linked
	/// wormhole exit leads to the cell under its entrance.
	/// </summary>
	public BaseHold GetNextBottom()
	{
		BaseHold next = GetDirection(LPDirection.South);
		while(next)
		{
			if(next.isWormHoldExit && next.oppositeEntrance)
				next = next.oppositeEntrance.GetDirection(LPDirection.South);
			else if(next.isPassage)
				next = next.GetDirection(LPDirection.South);
			else
				break;
		}
		return next;
	}
	
	/// <summary>
	/// Mirror of GetNextBottom going north: passages are stepped over and a wormhole entrance with
	/// a paired exit continues from the cell north of that exit.
	/// </summary>
	public BaseHold GetNextTop()
	{
		BaseHold next = GetDirection(LPDirection.North);
		while(next)
		{
			if(next.isWormHoleEntrance && next.oppositeExit)
				next = next.oppositeExit.GetDirection(LPDirection.North);
			else if(next.isPassage)
				next = next.GetDirection(LPDirection.North);
			else
				break;
		}
		return next;
	}
	#endregion

	#region Fall or Move

	/// <summary>
	/// Asks whether jewel j may fall into this cell from above. A cupcake exit only takes a cupcake
	/// and only while empty, plane cells never take one, an open cell takes it if no north wall
	/// blocks, and passages and linked wormhole exits defer to the cell where the fall lands.
	/// </summary>
	public bool CanFall(Jewel j)
	{
		bool result = false;
		
		if(isCupCakeExit){
			result = (j.IsCupCake && !HasJewel());
		} 
		else if(isPlane){
			result = false;
		} 
		else if(isEnterable(LPDirection.North)){
			result = true;
		} 
		else if(isPassage)
		{
			BaseHold bottom = GetNextBottom ();
			if(bottom)
			{
				// A cupcake may also land on a cake exit on the far side, tested by the CakeExit
				// bits rather than by isEnterable.
				if(bottom.isEnterable(LPDirection.North) || (j.IsCupCake && (bottom.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit))
				{
					result = true;
				}
			}
		} 
		else if(isWormHoldExit && oppositeEntrance)
		{
			BaseHold bottom = oppositeEntrance.GetNextBottom ();
			if(bottom)
			{
				if(bottom.isEnterable(LPDirection.North) || (j.IsCupCake && (bottom.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit))
				{
					result = true;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Picks a slide direction for the jewel resting here, or None. Entrances, and cells whose
	/// north neighbor is an entrance or empty, use the random two-way check; a missing north
	/// neighbor gives None.
	/// </summary>
	public LPDirection CanSlide()
	{
		LPDirection result = LPDirection.None;
		
		if(isEntrance)
		{
			result = CheckCanSlide();
		}
		else
		{
			BaseHold top = GetDirection(LPDirection.North);
			if(top == null) return LPDirection.None;
			
			if(top.isEntrance || !top.HasJewel())
			{
				result = CheckCanSlide();
			}
			else
			{
				// With a jewel above, a side slide is only allowed when the upper side cell can
				// never refill the target: it is empty and walled on north, northeast and
				// northwest, is closed to the south, or is a wormhole entrance; a cell above
				// closed to the south also allows it. && binds tighter than ||, so the walled test
				// is one group.
				BaseHold topLeft = GetDirection(LPDirection.NorthEast);
				BaseHold topRight = GetDirection(LPDirection.NorthWest);
				if( ( topLeft && ( !topLeft.HasJewel() && topLeft.hasWall(LPDirection.North) && topLeft.hasWall(LPDirection.NorthEast) && topLeft.hasWall(LPDirection.NorthWest) 
				     || ( topLeft.isClosed(LPDirection.South) || topLeft.isWormHoleEntrance) ) ) 
				   || top.isClosed(LPDirection.South) )
				{
					// Southeast is tried first and returns at once; southwest is only reached when
					// it fails.
					if(CheckCanSlide(LPDirection.SouthEast))
					{
						return LPDirection.SouthEast;
					}
				}
			
				if( ( topRight && ( !topRight.HasJewel() && topRight.hasWall(LPDirection.North) && topRight.hasWall(LPDirection.NorthEast) && topRight.hasWall(LPDirection.NorthWest) 
				     || (topRight.isClosed(LPDirection.South) || topRight.isWormHoleEntrance) ) ) 
				   || top.isClosed(LPDirection.South) )
				{
					if(CheckCanSlide(LPDirection.SouthWest))
					{
						result = LPDirection.SouthWest;
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Called when jewel j reaches the center of this cell; returns true if it stays here and false
	/// if it was handed to the cell below. A cupcake at or above a cupcake exit enters it.
	/// </summary>
	public bool Arrived(Jewel j)
	{
		bool result = true;
		BaseHold bottom = GetDirection(LPDirection.South);
		
		if(j.IsCupCake){
			if(((bottom != null && bottom.isCupCakeExit) || isCupCakeExit)){
				j.EnterCupCake(this);
				return true;
			}
		}
		
		// Passage and wormhole exit cells never keep a jewel: it is unloaded here, while a copy
		// has already continued on the far side.
		if(isPassage || isWormHoldExit)
		{
			j.Unload();
			result = true;
		}
		else if(bottom.isEnterable(LPDirection.North))
		{
			bottom.PushJewel(j);
			j.Falling();
			result = false;
		}
		else if(j.IsCupCake && bottom.isCupCakeExit && !bottom.HasJewel() )
		{
			bottom.PushJewel(j);
			j.Falling();
			result = false;
		}
		else if(bottom.isPassage)
		{
			BaseHold last_bottom = bottom.GetNextBottom();
			if(last_bottom)
			{
				if(last_bottom.isEnterable(LPDirection.North) || (j.IsCupCake && (last_bottom.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit))
				{
					bottom.PushJewel(j);
					j.Falling();
					last_bottom.AddRandomJewel();
					
					Jewel newJewel = last_bottom.jewel;
					newJewel.CopyJewelState(j);
					newJewel.Falling();
					
					last_bottom.UpdateClippingInfo();
					result = false;
				}
			}
		}
		else if(bottom.isWormHoldExit)
		{
			BaseHold newEntrance = bottom.oppositeEntrance;
			if(newEntrance)
			{
				BaseHold last_bottom = newEntrance.GetNextBottom();
				if(last_bottom)
				{
					if(last_bottom.isEnterable(LPDirection.North) || (j.IsCupCake && (last_bottom.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit))
					{
						bottom.PushJewel(j);
						j.HoleIn();
						last_bottom.AddJewel(Category.None);
						
						Jewel newJewel = last_bottom.jewel;
						newJewel.CopyJewelState(j);
						newJewel.HoleOut();
						
						last_bottom.UpdateClippingInfo();
						result = false;
					}
				}
			}
		}
		else
		{
			// Nothing can take the jewel, so it is snapped to the cell center.
			j.transform.localPosition = Vector3.zero;
		}
		
		return result;
	}
	
	/// <summary>
	/// Checks whether a jewel may slide into the neighbor in direct. The neighbor must be enterable
	/// from the opposite side, and the column above it is then walked with GetNextTop: a cell
	/// closed to the south or the top edge means nothing can refill it, so the slide is allowed; a
	/// jewel above or reaching a normal entrance means it will be filled, so the slide is refused.
	/// </summary>
	public bool CheckCanSlide(LPDirection direct)
	{
		BaseHold next = GetDirection(direct);
		if(next && next.isEnterable(Jewel.GetOpponent(direct)))
		{
			while(!next.isNormalEntrance)
			{
				if(next.isClosed(LPDirection.South)){
					return true;
				} else if (next.HasJewel()){
					return false;
				} else {
					next = next.GetNextTop ();
					if (!next){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Tries both lower diagonals in a random order so slides do not always favor one side;
	/// Range(0, 2) returns 0 or 1.
	/// </summary>
	public LPDirection CheckCanSlide()
	{
		LPDirection first = LPDirection.None;
		LPDirection second = LPDirection.None;
		
		if( UnityEngine.Random.Range(0, 2) == 0)
		{
			first = LPDirection.SouthEast;
			second = LPDirection.SouthWest;
		}
		else
		{
			second = LPDirection.SouthEast;
			first = LPDirection.SouthWest;
		}
		
		if(CheckCanSlide(first)) return first;
		if(CheckCanSlide(second)) return second;
		
		return LPDirection.None;
	}
	
	/// <summary>
	/// Advances this cell by one tick and returns 1 while anything moved or spawned, 0 once
	/// settled. A normal entrance first spawns a jewel into the first open landing cell below it,
	/// placed visually at the entrance by the offset between the two cells and starting with that
	/// cell's carried speed.
	/// </summary>
	public int updateMove(float tick)
	{
		int result = 0;
		
		if(isNormalEntrance)
		{
			BaseHold lastJewelFacility = GetNextBottom();
			
			if(lastJewelFacility && lastJewelFacility.isEnterable(LPDirection.North))
			{
				lastJewelFacility.AddRandomJewel ();
				lastJewelFacility.jewel.EquipRandom (this);
				lastJewelFacility.jewel.transform.localPosition = this.transform.position - lastJewelFacility.transform.position;
				lastJewelFacility.jewel.Falling();
				lastJewelFacility.jewel.speed = lastJewelFacility.beforeSpeed;
				result = 1;
				lastJewelFacility.UpdateClippingInfo();
			}
		}
		
		if(jewel)
		{
			// A jewel that is already exploding keeps the board busy without moving.
			if(jewel.isAlreadyBang)
				return 1;

			Jewel j = jewel;
			switch(j.movement)
			{
			// A resting jewel first tries to fall into the south cell, then to slide; from an
			// entrance it starts with the south cell's carried speed.
			case Movement.None:
				
				j.Stop();
				BaseHold next = GetDirection(LPDirection.South);
				if(next.CanFall(j))
				{
					if(isEntrance) j.speed = next.beforeSpeed;
					j.Falling();
					result = 1;
				}
				else
				{
					LPDirection nextDir = CanSlide();
					if(nextDir != LPDirection.None)
					{
						if(isEntrance) j.speed = next.beforeSpeed;
						j.Sliding(nextDir);
						result = 1;
					}
				}
				break;
			case Movement.Falling:
			case Movement.HoleIn:
			case Movement.HoleOut:

				// Falling and hole movements advance by speed times tick; GetDelta turns that into
				// the jewel's new local position.
				float newSpeed = j.UpdateSpeed(tick);
				float delta_y = newSpeed * tick;
				Vector3 delta = j.GetDelta(delta_y);
				
				if(j.movement == Movement.HoleIn)
				{
					// Entering a hole shrinks the jewel with its height: y / 79 clamped to 0.5..1,
					// so y = 59.25 gives 0.75 and y = 20 is held at 0.5.
					float ratio = j.transform.localPosition.y / 79f;
					ratio = Mathf.Clamp(ratio, 0.5f, 1f);
					j.transform.localScale = Vector3.one * ratio;
				}
				else if(j.movement == Movement.HoleOut)
				{
					// Leaving a hole grows it back: (79 - y) / 79 clamped the same way, so y =
					// 19.75 gives 0.75.
					float ratio = (79f - j.transform.localPosition.y) / 79f;
					ratio = Mathf.Clamp(ratio, 0.5f, 1f);
					j.transform.localScale = Vector3.one * ratio;
				}
				
				result = 1;
				// Within 0.1 units of the center the jewel counts as arrived, its scale is
				// restored, and Arrived decides where it goes next.
				if(delta.y <= 0.1)
				{
					j.transform.localScale = Vector3.one;
					
					bool arrive = Arrived(j);
					// A jewel with no owning cell after Arrived was consumed by a passage or
					// wormhole exit, so this cell has finished moving.
					if(j.basehold == null)
						return 0;
					
					if(arrive == false)
					{
						// Handed on below: this cell keeps the speed for the next jewel, and the
						// position is recomputed against the new owner.
						beforeSpeed = j.speed;
						
						delta = j.GetDelta (delta_y);
					}
					else
					{
						// Stopped here: it may still slide sideways, except that a cupcake on a
						// cupcake exit stays put.
						LPDirection nextDir = CheckCanSlide();

						//can't slide cupcake to cupcake exit
						if(j.IsCupCake && isCupCakeExit)
							nextDir = LPDirection.None;
						
						if(nextDir != LPDirection.None)
						{
							beforeSpeed = j.speed;
							next = GetDirection(nextDir);
							next.PushJewel(j);
							j.Sliding(nextDir);
							delta = j.GetDelta (delta_y);
						}
						else
						{
							// Nowhere to go: the carried speed drops to 0 and the jewel settles.
							beforeSpeed = 0;
							j.Arrived();
							delta = Vector3.zero;
							result = 0;
						}
					}
				}
				
				j.transform.localPosition = delta;
				
				// Only jewels moving south are clipped, through the cell that now owns them;
				// sideways movement is drawn unclipped.
				if(j.moveDirection == LPDirection.South)
				{
					j.basehold.UpdateClippingInfo();
				}
				else j.Unclip();
				
				break;
			}
		}
		
		return result;
	}	
	#endregion
	
	#region Setter
	
	/// <summary>
	/// Only stores the grid coordinates; neighbor lookups and jewel placement use them afterwards.
	/// </summary>
	public void SetXY(int x, int y)
	{
		_posX = x;
		_posY = y;
	}
	#endregion

	#region Getter
	public bool IsHyper { get{return jewel? jewel.IsHyper : false;} }
	public bool IsNormal { get{return jewel && jewel.equipment == Equipment.None;} }
	public bool IsBaram { get{return jewel && (jewel.equipment == Equipment.Baram || jewel.equipment == Equipment.BaramNew)? true : false;} }
	public Category category { get{return jewel? jewel.category : Category.None;} }
	public HyperCategory hyperCategory { get{return jewel? jewel.hyperCategory : HyperCategory.Normal;} }

	/// <summary>
	/// Cells that count as playfield for line collection: no special state, or a fixture.
	/// </summary>
	public bool isMap { get { return !isConveyorEnd && (_baseState == BaseHoldState.None || _baseState == BaseHoldState.Fixture); } }
	/// <summary>
	/// True only for a snowflake fixture whose flake is present and not yet fully frozen.
	/// </summary>
	public bool isNotFullFrozen{ 
		get
		{
			if(_fixtureCategory != FixtureCategory.SnowFlake || ! ContainObject(Fly.Indexer.SnowFlake))
				return false;

			SnowFlake snowflake = GetObject<SnowFlake>(Fly.Indexer.SnowFlake);
			return (snowflake != null)? !snowflake.isFullFrozen : false;
		}
	}
	/// <summary>
	/// Matching is allowed on plain cells and on fixtures that keep their jewel: chains, normal
	/// paks and partly frozen snowflakes.
	/// </summary>
	public bool isMatchable 
	{ get { return !isConveyorEnd && (_baseState == BaseHoldState.None 
                                  || (_baseState == BaseHoldState.Fixture && (_fixtureCategory == FixtureCategory.Chain || _fixtureCategory == FixtureCategory.NormalPak || isNotFullFrozen))); } }
	/// <summary>
	/// Plane cells refuse falling jewels in CanFall.
	/// </summary>
	public bool isPlane { get { return (_baseState == BaseHoldState.NotUsed) || (_baseState == BaseHoldState.Fixture) || isConveyorEnd; } }
	/// <summary>
	/// A wall exists on a side if either cell records it: this cell's bit for that side, or the
	/// neighbor's bit for the facing side. This complements MurgeWalls storing each shared edge on
	/// one cell only.
	/// </summary>
	public bool hasWall(LPDirection direction)
	{
		bool ret = false;
		BaseHold other = GetDirection(direction);
		switch(direction)
		{
		case LPDirection.North:
			ret = ((_wall & BaseHoldWall.N) == BaseHoldWall.N 
			       || (other && (other._wall & BaseHoldWall.S) == BaseHoldWall.S));
			break;
		case LPDirection.NorthEast:
			ret = ((_wall & BaseHoldWall.EN) == BaseHoldWall.EN 
			       || (other && (other._wall & BaseHoldWall.WS) == BaseHoldWall.WS));
			break;
		case LPDirection.NorthWest:
			ret = ((_wall & BaseHoldWall.WN) == BaseHoldWall.WN
			       || (other && (other._wall & BaseHoldWall.ES) == BaseHoldWall.ES));
			break;
		case LPDirection.South:
			ret = ((_wall & BaseHoldWall.S) == BaseHoldWall.S
			       || (other && (other._wall & BaseHoldWall.N) == BaseHoldWall.N));
			break;
		case LPDirection.SouthEast:
			ret = ((_wall & BaseHoldWall.ES) == BaseHoldWall.ES
			       || (other && (other._wall & BaseHoldWall.WN) == BaseHoldWall.WN));
			break;
		case LPDirection.SouthWest:
			ret = ((_wall & BaseHoldWall.WS) == BaseHoldWall.WS
			       || (other && (other._wall & BaseHoldWall.EN) == BaseHoldWall.EN));
			break;
		}
		return ret;
	}

	/// <summary>
	/// Finds which direction leads to other by checking all six neighbors; a cell that is not a
	/// neighbor gives false.
	/// </summary>
	public bool hasWall(BaseHold other)
	{
		var dir = LPDirection.None;
		for(LPDirection i = LPDirection.North; i <= LPDirection.SouthWest; i++)
		{
			if(GetDirection(i) == other)
				dir = i;
		}
		
		return dir != LPDirection.None ? hasWall(dir) : false;
	}

	/// <summary>
	/// Closed cells block slides and column walks: unused, fixture, exact cake exit or wormhole
	/// exit states, or a wall on that side.
	/// </summary>
	public bool isClosed(LPDirection direction) 
	{ return _baseState == BaseHoldState.NotUsed || _baseState == BaseHoldState.Fixture || _baseState == BaseHoldState.CakeExit || _baseState == BaseHoldState.WormholeExit || isConveyorEnd || hasWall(direction); }

	/// <summary>
	/// Tested with a bit mask, so combined states containing the CakeExit bits also count.
	/// </summary>
	public bool isCupCakeExit { get{ return (_baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit;} }
	
	/// <summary>
	/// A cell accepts an incoming jewel only with no special state, no jewel and no wall on the
	/// side it comes from.
	/// </summary>
	public bool isEnterable(LPDirection direction) { 
		return (_baseState == BaseHoldState.None 
		        && jewel == null 
		        && !isConveyorEnd
		        && !hasWall(direction)
		       ); 
	}
	public bool isSwapable { 
		get { return (_baseState == BaseHoldState.None 
		              && jewel != null 
		              && !isConveyorEnd
		             ); } 
	}
	
	public bool isPassage { get { return _baseState == BaseHoldState.Passage; } }
	
	/// <summary>
	/// Any entrance bit counts, wormhole entrances included; isNormalEntrance below leaves wormhole
	/// entrances out, so they never spawn jewels.
	/// </summary>
	public bool isEntrance { get { return (_baseState & BaseHoldState.EntranceFilter) != BaseHoldState.None; } }
	
	public bool isNormalEntrance { 
		get { return (_baseState & BaseHoldState.Entrance) == BaseHoldState.Entrance 
				|| (_baseState & BaseHoldState.BombEntrance) == BaseHoldState.BombEntrance 
				|| (_baseState & BaseHoldState.BaramEntrance) == BaseHoldState.BaramEntrance 
				|| (_baseState & BaseHoldState.MisteryEntrance) == BaseHoldState.MisteryEntrance
				|| (_baseState & BaseHoldState.ChameleonEntrance) == BaseHoldState.ChameleonEntrance; } 
	}
	
	public bool isWormHoleEntrance {
		get { return (_baseState & BaseHoldState.WormholeEntrance) == BaseHoldState.WormholeEntrance; } 
	}

	public bool isWormHoldExit{
		get { return (_baseState & BaseHoldState.WormholeExit) == BaseHoldState.WormholeExit; } 
	}
	
	/// <summary>
	/// A conveyor segment with both ends connected; isConveyorEntrance and isConveyorExit below
	/// test for a missing prev or next instead.
	/// </summary>
	public bool isConveyor
	{	
		get
		{
			if(!ContainObject(Fly.Indexer.Conveyor))
				return false;
			
			Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
			if(conveyor != null)
			{
				if(conveyor.prev != LPDirection.None && conveyor.next != LPDirection.None)
					return true;
				else
					return false;
			}
			else
				return false;
		}
	}
	
	public bool isConveyorEntrance
	{
		get
		{
			if(!ContainObject(Fly.Indexer.Conveyor))
				return false;
			
			Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
			if(conveyor != null)
			{
				if(conveyor.prev == LPDirection.None)
					return true;
				else
					return false;
			}
			else
				return false;
		}
	}
	
	public bool isConveyorExit
	{
		get
		{
			if(!ContainObject(Fly.Indexer.Conveyor))
				return false;
			
			Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
			if(conveyor != null)
			{
				if(conveyor.next == LPDirection.None)
					return true;
				else
					return false;
			}
			else
				return false;
		}
	}

	public bool isConveyorEnd
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Jewels may be swapped or moved only from non-fixture cells that hold one.
	/// </summary>
	public bool isMovable { get { return _baseState != BaseHoldState.Fixture && !isConveyorEnd && jewel != null; 
		} 
	}
	/// <summary>
	/// Breakable cells are fixtures other than honey pots and chain types, cells with a non-cupcake
	/// jewel, or cells with jelly or a thief wall; MakeBoundary outlines them.
	/// </summary>
	public bool isBreakable 
	{ 
		get { 
			return ((_baseState == BaseHoldState.Fixture && _fixtureCategory != FixtureCategory.HoneyPot && _fixtureCategory != FixtureCategory.ChainLock && _fixtureCategory != FixtureCategory.BigChain) 
			        || (jewel && !jewel.IsCupCake) 
			        || (ContainObject(Fly.Indexer.Jelly))
					|| ContainObject(Fly.Indexer.ThiefWall)); 
		} 
	}
	public bool isChangeable 
	{ 
		get { 
			return isMovable && jewel != null && jewel.isChangeable; 
		} 
	}
	public bool isRainbow { get { return jewel != null && jewel.hyperCategory == HyperCategory.I; } }
	public bool isSnowFlakeTarget {get{ return (baseState == BaseHoldState.None && jewel != null && !jewel.IsCupCake);}}

	#endregion

	#region Add or Remove Peripheral

	/// <summary>
	/// The first call places a stone with durability 1, unloads the jewel and marks the cell as a
	/// stone fixture; each later call adds 1, so three calls give durability 3. contain is read
	/// before GetObject so the two cases can be told apart.
	/// </summary>
	public Stone EquipStone()
	{
		bool contain = ContainObject(Fly.Indexer.Stone);

		Stone stone = GetObject<Stone>(Fly.Indexer.Stone);
		if(stone)
		{
			if(!contain)
			{
				stone.transform.parent = this._platform;
				stone.transform.localPosition = new Vector3(0f, 0f, -25f);
				stone.transform.localScale = Vector3.one;

				stone.durability = 1;

				if(HasJewel())
					UnloadJewel();

				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.Stone;
			}
			else
			{
				stone.durability++;
			}

			return stone;
		}
		return null;
	}
	/// <summary>
	/// Lowers stone durability by one (never below 0) and plays the break animation chosen by what
	/// remains: 0 to 4 select A to E, anything higher keeps A. Each animation removes itself when
	/// done, and the stone is destroyed at 0.
	/// </summary>
	public void RemoveStone()
	{
		if(!ContainObject(Fly.Indexer.Stone))
			return;

		Stone stone = GetObject<Stone>(Fly.Indexer.Stone);
		
		if(stone)
		{
			if(stone.durability > 0)
				stone.durability--;
			
			Fly.Indexer breakStoneIndex = Fly.Indexer.BreakStoneA;

			switch(stone.durability)
			{
			case 0:
				breakStoneIndex = Fly.Indexer.BreakStoneA;
				break;
			case 1:
				breakStoneIndex = Fly.Indexer.BreakStoneB;
				break;
			case 2:
				breakStoneIndex = Fly.Indexer.BreakStoneC;
				break;
			case 3:
				breakStoneIndex = Fly.Indexer.BreakStoneD;
				break;
			case 4:
				breakStoneIndex = Fly.Indexer.BreakStoneE;
				break;
			default:
				break;
			}
			
			PackedSprite breakStone = GetObject<PackedSprite>(breakStoneIndex);
			if(breakStone)
			{
				Vector3 pos = this.transform.position;
				pos.z -= 50f;
				breakStone.transform.position = pos;
				breakStone.transform.localScale = ((Component)_stage).transform.localScale;
				breakStone.PlayAnim(0);
				breakStone.SetAnimCompleteDelegate((SpriteBase anim)=>{
					breakStone.SetAnimCompleteDelegate(null);
					RemoveObject(breakStoneIndex);
					breakStone = null;
				});
			}

			if(stone.durability != 0) return;

			DestroyStone ();
		}
	}
	/// <summary>
	/// Removing the stone puts the cell back to Normal with no fixture.
	/// </summary>
	public void DestroyStone()
	{
		if(!ContainObject(Fly.Indexer.Stone))
			return;

		RemoveObject (Fly.Indexer.Stone);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Any jewel is unloaded first; the egg's category, and with it its appearance, comes from
	/// SetEgg.
	/// </summary>
	public void EquipEgg(Egg.EGG_CATEGORY category)
	{
		if(HasJewel())
			UnloadJewel();

		Egg egg = GetObject<Egg> (Fly.Indexer.Egg);
		if(egg)
		{
			egg.transform.parent = this._platform;
			egg.transform.localPosition = new Vector3(0f, 0f, -25f);
			egg.transform.localScale = Vector3.one;
			egg.SetEgg (category);

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Egg;
		}
	}

	/// <summary>
	/// Lowers egg durability and plays a break sound chosen by what remains; at 0 the break sprite
	/// is turned 180 degrees and turned back when its animation ends. A surviving egg only plays
	/// its break animation; a broken one is captured, with a flight animation unless an escape
	/// object is already present on this cell.
	/// </summary>
	public void RemoveEgg()
	{
		if(!ContainObject(Fly.Indexer.Egg))
			return;
		
		Egg egg = GetObject<Egg> (Fly.Indexer.Egg);
		if(egg.durability > 0)
			egg.durability--;
		
		PackedSprite breakEgg = GetObject<PackedSprite> (Fly.Indexer.BreakEgg);
		if(breakEgg)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 50f;

			breakEgg.transform.position = pos;
			breakEgg.transform.localScale = ((Component)_stage).transform.localScale;


			switch(egg.durability){
			case 0:
				Speaker.instance.Play(SoundTags.IG_FX_EGG_BREAK_C);
				breakEgg.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
				break;
			case 1:
				Speaker.instance.Play(SoundTags.IG_FX_EGG_BREAK_B);
				break;
			case 2:
				Speaker.instance.Play(SoundTags.IG_FX_EGG_BREAK_A);
				break;
			default:
				break;
			}
			
			breakEgg.PlayAnim((int)egg.category);
			breakEgg.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakEgg.transform.localEulerAngles = Vector3.zero;
				breakEgg.SetAnimCompleteDelegate(null);
				breakEgg = null;
				RemoveObject(Fly.Indexer.BreakEgg);
			});
		}
		
		if(egg.durability != 0)
		{
			egg.AnimBreak();
			return;
		}
		
		if(!ContainObject(Fly.Indexer.Escape))
		{
			StartCoroutine(_animEscape(( int)egg.category));
		}
		else
		{
			CaptureEgg(( int)egg.category);
		}

		DestroyEgg ();
	}
	
	/// <summary>
	/// Flies the escaped egg to its goal on the mission panel, holding _stage.capturingAnimCount up
	/// for the whole animation. The flight has time = distance * 0.04 steps, each waiting 0.01 *
	/// time / steps, so a distance of 500 gives 20 steps of 0.01 s. A goal at Vector3.zero means no
	/// target is shown, and the egg is captured immediately.
	/// </summary>
	private IEnumerator _animEscape(int index)
	{
		++_stage.capturingAnimCount;
		Speaker.instance.Play (SoundTags.IG_FX_EGG_RELEASE);
		GameObject escapeEgg = GetObject(Fly.Indexer.Escape);
		Vector3 origin = this.transform.position;
		origin.z -= 45;
		escapeEgg.transform.position = origin;

		var sprite = escapeEgg.GetComponentInChildren<PackedSprite>();
		sprite.SetFrame(index);
		sprite.color.a = 1f;
		
		var ani = escapeEgg.GetComponentInChildren<Animation>();
		if(ani != null)
		{
			ani.Play("EggEscape");
			yield return new WaitForSeconds(ani["EggEscape"].length);
		}

		Vector3 dest = GameUIControl.instance.background.GetGoalPosition(MissionType.EggClear, index);
		
		if(dest != Vector3.zero)
		{
			Vector3 delta = dest - origin;
			// The x offset of 25 and zero z are applied to the flight vector before it is split
			// into steps.
			delta.x -= 25;
			delta.z = 0;
			
			float time = delta.magnitude * 0.04f;
			int nTime = (int)time;
			float deltaTime = 0.01f * time / nTime;
			Logger.Log("delta.sqrMagnitude = " + delta.sqrMagnitude + ", time = " + time);
			
			Vector3 vUnit = delta / nTime;

			for(int i = 0;i < nTime;++i)
			{
				escapeEgg.transform.position += vUnit;
				yield return new WaitForSeconds(deltaTime);
			}

			CaptureEgg (index);

			// The fade takes 40 steps of 0.025 alpha, from 1 down to 0, about 0.4 s in all.
			float cUnit = 0.025f;
			for(int i = 0;i < 40;++i)
			{					
				sprite.color.a -= cUnit;
				yield return new WaitForSeconds(0.01f);
			}
			--_stage.capturingAnimCount;
		}
		else
		{
			CaptureEgg (index);
			--_stage.capturingAnimCount;
		}
		RemoveObject(Fly.Indexer.Escape);
		escapeEgg = null;
		yield return null;
	}
	
	public void DestroyEgg()
	{
		if(!ContainObject(Fly.Indexer.Egg))
			return;
		
		RemoveObject (Fly.Indexer.Egg);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	/// <summary>
	/// Records a caught egg; when the mission is complete, no stage event is pending and no jewels
	/// are in flight (Jewel.readyCount 0), a CheckClear event is queued.
	/// </summary>
	private void CaptureEgg(int category)
	{
		if(Scoreboard.instance && Scoreboard.instance.Achieve((int)category, 0))
		{
			Scoreboard.instance.Capture(this, (int)category, 0);
			if(Scoreboard.instance.IsAchieved () && !_stage.HasEvent () && Jewel.readyCount == 0)
				_stage.AddLast(new Stage.CheckClear());
		}
	}

	/// <summary>
	/// Started and stopped by name, so a new call cancels a wing animation still running on this
	/// cell.
	/// </summary>
	public void AnimWing(int count)
	{
		StopCoroutine ("_animWing");
		StartCoroutine ("_animWing", count);
	}

	/// <summary>
	/// Wing sits 150 units in front at 1.5 times stage scale; after its own animation it rises 2
	/// units and loses 0.025 alpha per step for 40 steps, 80 units and fully transparent.
	/// </summary>
	private IEnumerator _animWing(int count)
	{
		Speaker.instance.Play (SoundTags.IG_FX_ITEM_MOVEPLUS);
		Wing wing = GetObject<Wing> (Fly.Indexer.Wing);
		if(wing)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 150f;
			wing.transform.position = pos;
			wing.transform.localScale = ((Component)_stage).transform.localScale * 1.5f;
			wing.SetCount(count);
			wing.alpha = 1f;

			yield return new WaitForSeconds(wing.AnimWing());
			
			float cUnit = 0.025f;
			Vector3 delta = new Vector3(0f, 2f, 0f);
			for(int i = 0;i < 40;++i){
				wing.transform.position += delta;
				wing.alpha -= cUnit;
				yield return new WaitForSeconds(0.01f);
			}

			RemoveObject(Fly.Indexer.Wing);
			wing = null;
		}
		yield return null;
	}

	public void AnimCoin()
	{
		StopCoroutine ("_animCoin");
		StartCoroutine ("_animCoin");
	}

	/// <summary>
	/// Same rise-and-fade as the wing, offset to the lower right of the cell and at stage scale.
	/// </summary>
	private IEnumerator _animCoin()
	{
		Speaker.instance.Play (SoundTags.IG_FX_ITEM_MOVEPLUS);
		Coin coin = GetObject<Coin> (Fly.Indexer.Coin);
		if(coin)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 150f;
			coin.transform.position = pos + new Vector3(11.2f, -19f, 0);
			coin.transform.localScale = ((Component)_stage).transform.localScale;
			coin.alpha = 1f;
			yield return new WaitForSeconds(coin.AnimCoin());
			
			float cUnit = 0.025f;
			Vector3 delta = new Vector3(0f, 2f, 0f);
			for(int i = 0;i < 40;++i){
				coin.transform.position += delta;
				coin.alpha -= cUnit;
				yield return new WaitForSeconds(0.01f);
			}
			
			RemoveObject(Fly.Indexer.Coin);
			coin = null;
		}
		yield return null;
	}

	public bool IsContainBlockPak()
	{
		return ContainObject (Fly.Indexer.BlockPak);
	}

	/// <summary>
	/// Only one pak per cell; a second call returns without changes.
	/// </summary>
	public void EquipPak()
	{
		if(ContainObject(Fly.Indexer.BlockPak))
			return;
		GameObject pak = GetObject (Fly.Indexer.BlockPak);
		if(pak)
		{
			pak.transform.parent = this._platform;
			pak.transform.localPosition = new Vector3(0f, 0f, -25f);
			pak.transform.localScale = Vector3.one;

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.NormalPak;
		}
	}

	/// <summary>
	/// Guarded by the cell's state rather than the slot, so it returns quietly unless this is a
	/// normal pak fixture.
	/// </summary>
	public void RemovePak()
	{
		if(baseState != BaseHoldState.Fixture || fixtureCategory != FixtureCategory.NormalPak)
			return;

		PackedSprite breakPak = GetObject<PackedSprite> (Fly.Indexer.BreakPak);
		if(breakPak)
		{
			Speaker.instance.Play(SoundTags.IG_FX_PAK_BREAK);
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			breakPak.transform.position = pos;
			breakPak.transform.localScale = ((Component)_stage).transform.localScale;
			breakPak.PlayAnim(0);
			breakPak.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakPak.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.BreakPak);
				breakPak = null;
			});
		}

		DestroyPak ();
	}

	public void DestroyPak()
	{
		if(!ContainObject(Fly.Indexer.BlockPak))
			return;
		
		RemoveObject (Fly.Indexer.BlockPak);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Plays the fortune break animation on the frame for category c, parented to the cell; it does
	/// not change the cell's state.
	/// </summary>
	public void BreakMistery(Category c)
	{
		PackedSprite breakMistery = GetObject<PackedSprite> (Fly.Indexer.BreakFortune);
		if(breakMistery)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			breakMistery.transform.position = pos;
			breakMistery.transform.parent = this.transform;
			breakMistery.transform.localScale = ((Component)_stage).transform.localScale;
			breakMistery.PlayAnim((int)c);
			breakMistery.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakMistery.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.BreakFortune);
				breakMistery = null;
			});
		}
	}

	/// <summary>
	/// Marks the cell as Empty and drops its jewel without destroying any peripheral objects.
	/// </summary>
	public void EquipEmpty()
	{
		baseState = BaseHoldState.Empty;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.None;

		UnloadJewel ();
	}

	public void EquipChain()
	{
		if(ContainObject(Fly.Indexer.Chain))
			return;
		
		PackedSprite chain = GetObject<PackedSprite> (Fly.Indexer.Chain);
		if(chain)
		{
			chain.transform.parent = this._platform;
			chain.transform.localPosition = new Vector3(0f, 0f, -25f);
			chain.transform.localScale = Vector3.one;
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Chain;
		}
	}
	
	public void RemoveChain()
	{
		if(!ContainObject(Fly.Indexer.Chain))
			return;

		PackedSprite breakChain = GetObject<PackedSprite> (Fly.Indexer.BreakChain);
		if(breakChain)
		{			
			Speaker.instance.Play(SoundTags.IG_FX_CHAIN_BREAK);
			
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			breakChain.transform.position = pos;
			breakChain.transform.localScale = ((Component)_stage).transform.localScale;
			breakChain.PlayAnim(0);
			breakChain.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakChain.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.BreakChain);
				breakChain = null;
			});	
		}

		DestroyChain ();
	}

	public void DestroyChain()
	{
		if(!ContainObject(Fly.Indexer.Chain))
			return;

		RemoveObject (Fly.Indexer.Chain);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Clears jelly and thief wall before placing the pot, then plays a stir about 5 s later
	/// through Invoke; PlayHoneyPot checks that the pot is still there.
	/// </summary>
	public void EquipHoneyPot()
	{		
		DestroyJelly ();
		DestroyThiefWall ();
		GameObject pot = GetObject (Fly.Indexer.HoneyPot);
		if(pot)
		{
			pot.transform.parent = this._platform;
			pot.transform.localPosition = new Vector3(0f, 0f, -25f);
			pot.transform.localScale = Vector3.one;
			Speaker.instance.Play (SoundTags.IG_FX_HONEYPOT);
			Invoke ("PlayHoneyPot", 5f);
			
			if(HasJewel())
				UnloadJewel();
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.HoneyPot;
		}
	}

	public void PlayHoneyPot()
	{
		if(!ContainObject(Fly.Indexer.HoneyPot)) 
			return;

		var pot = GetObject<Animation> (Fly.Indexer.HoneyPot);
		if(pot)
		{
			Speaker.instance.Play (SoundTags.IG_FX_HONEYPOT);
			pot.Play("stir");
		}
	}
	
	public void DestroyHoneyPot()
	{
		if(!ContainObject(Fly.Indexer.HoneyPot))
			return;
		
		RemoveObject (Fly.Indexer.HoneyPot);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void EquipHoney()
	{		
		GameObject honey = GetObject (Fly.Indexer.Honey);
		if(honey)
		{
			honey.transform.parent = this._platform;
			honey.transform.localPosition = new Vector3(0f, 0f, -25f);
			honey.transform.localScale = Vector3.one;
			
			if(HasJewel())
				UnloadJewel();
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Honey;
		}
	}

	/// <summary>
	/// Spreads honey onto a cell that has a jewel and no honey yet. The state becomes a honey
	/// fixture at once, while the jewel shrinks to half size over 0.3 s and is unloaded when that
	/// ends. next is invoked exactly once on every path: after the animation, or at once when no
	/// honey object is obtained or the cell does not qualify.
	/// </summary>
	public void IncreaseHoney(Action next)
	{
		if(!ContainObject (Fly.Indexer.Honey) && HasJewel())
		{
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Honey;
			
			Speaker.instance.Play (SoundTags.IG_FX_HONEY_INCREASE);
			
			PackedSprite honey = GetObject<PackedSprite>(Fly.Indexer.Honey);
			if(honey)
			{
				honey.transform.parent = this._platform;
				honey.transform.localPosition = new Vector3(0f, 0f, 0f);
				honey.transform.localScale = Vector3.one;
				honey.SetCurFrame(0);
				
				Vector3 scale = 0.5f * Vector3.one;
				AnimateScale.Do(_jewel.gameObject, EZAnimation.ANIM_MODE.To, scale, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Default), 0.3f, 0f, null, (EZAnimation anim)=>{
					if(next != null)
						next();
					UnloadJewel();
					if(honey != null)
						honey.SetCurFrame(1);
					honey.transform.localPosition = new Vector3(0f, 0f, -25f);
				});
				
			}
			else
			{
				if(next != null)
					next();
			}	
		}
		else
		{
			if(next != null)
				next();
		}
	}
	
	/// <summary>
	/// Also clears _stage.makeHoneyTurn after breaking the honey.
	/// </summary>
	public void RemoveHoney()
	{
		if(baseState != BaseHoldState.Fixture || _fixtureCategory != FixtureCategory.Honey)
			return;
		
		PackedSprite breakHoney = GetObject<PackedSprite> (Fly.Indexer.BreakHoney);
		if(breakHoney)
		{
			Speaker.instance.Play(SoundTags.IG_FX_HONEY_BREAK);
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			breakHoney.transform.position = pos;
			breakHoney.transform.localScale = ((Component)_stage).transform.localScale;
			breakHoney.PlayAnim(0);
			breakHoney.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakHoney.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.BreakHoney);
				breakHoney = null;
			});
		}
		
		DestroyHoney ();
		_stage.makeHoneyTurn = false;
	}
	
	public void DestroyHoney()
	{
		if(!ContainObject(Fly.Indexer.Honey))
			return;
		
		RemoveObject (Fly.Indexer.Honey);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	/// <summary>
	/// Clears a honey pot, or failing that a thief wall, and refuses cells with a conveyor. The
	/// first call places jelly with durability 1, a second raises it to 2, further calls do
	/// nothing; jellyCount rises by the same amount, so three calls add 2.
	/// </summary>
	public void EquipJelly()
	{
		if(ContainObject (Fly.Indexer.HoneyPot))
		{
			DestroyHoneyPot ();
		}
		else if(ContainObject(Fly.Indexer.ThiefWall))
		{
			DestroyThiefWall ();
		}

		if(ContainObject(Fly.Indexer.Conveyor))
			return;

		bool contain = ContainObject (Fly.Indexer.Jelly);
		
		Jelly jelly = GetObject<Jelly> (Fly.Indexer.Jelly);
		if(jelly)
		{
			if(!contain)
			{
				jelly.transform.parent = this._platform;
				jelly.transform.localPosition = new Vector3(0f, 0f, -5f);
				jelly.transform.localScale = Vector3.one;
				jelly.durability = 1;
				jellyCount++;
			}
			else if(jelly.durability < 2)
			{
				jelly.durability++;
				jellyCount++;
			}
		}
	}

	/// <summary>
	/// Sets jelly to an exact durability clamped to 1..2 and moves jellyCount by the difference;
	/// changing an existing jelly from 2 to 1 lowers the count by 1. This overload does not check
	/// for a conveyor.
	/// </summary>
	public void EquipJelly(int durability)
	{
		if(ContainObject (Fly.Indexer.HoneyPot))
		{
			DestroyHoneyPot ();
		}
		else if(ContainObject(Fly.Indexer.ThiefWall))
		{
			DestroyThiefWall ();
		}
		
		bool contain = ContainObject (Fly.Indexer.Jelly);
		
		Jelly jelly = GetObject<Jelly> (Fly.Indexer.Jelly);
		if(jelly)
		{
			//1 or 2 durability
			durability = Mathf.Clamp(durability, 1, 2);
			if(!contain)
			{
				jelly.transform.parent = this._platform;
				jelly.transform.localPosition = new Vector3(0f, 0f, -5f);
				jelly.transform.localScale = Vector3.one;
				jelly.durability = durability;
				jellyCount += durability;
			}
			else
			{
				int countToBeAdded = durability - jelly.durability;
				jellyCount += countToBeAdded;
				jelly.durability = durability;
			}
		}
	}
	
	/// <summary>
	/// One hit lowers jelly durability by one and jellyCount by one, destroys the jelly below 1
	/// and, on jelly-clear missions, records a capture.
	/// </summary>
	public void RemoveJelly()
	{
		if(!ContainObject(Fly.Indexer.Jelly))
			return;
		
		Jelly jelly = GetObject<Jelly> (Fly.Indexer.Jelly);
		if(jelly)
		{
			PackedSprite breakIce = GetObject<PackedSprite> (Fly.Indexer.BreakIce);
			if(breakIce)
			{
				Speaker.instance.Play(SoundTags.IG_FX_JELLY_BREAK);
				Vector3 pos = this.transform.position;
				pos.z -= 50f;
				breakIce.transform.position = pos;
				breakIce.transform.localScale = ((Component)_stage).transform.localScale;
				breakIce.PlayAnim(0);
				breakIce.SetAnimCompleteDelegate((SpriteBase anim)=>{
					breakIce.SetAnimCompleteDelegate(null);
					RemoveObject(Fly.Indexer.BreakIce);
					breakIce = null;
				});
			}
			int newDurability;
			jelly.durability = newDurability = jelly.durability - 1;
			if(newDurability < 1)
				DestroyJelly();
			
			--jellyCount;
			if(Scoreboard.instance.missionType == MissionType.JellyClear && Scoreboard.instance.Achieve(( int)0, 0))
			{
				Scoreboard.instance.Capture(this, (int)0, 0);
			}
		}
	}
	
	/// <summary>
	/// Only removes the object and logs it in the stage history; jellyCount and the cell state are
	/// left alone.
	/// </summary>
	public void DestroyJelly()
	{
		if(!ContainObject(Fly.Indexer.Jelly))
			return;
		
		RemoveObject (Fly.Indexer.Jelly);
		
		_stage._history.AddJellyCount();
	}
	#endregion

	#region Add or Remove Conveyor
	
	/// <summary>
	/// Clears jelly or else a thief wall, then attaches a conveyor with the given ends and
	/// registers its MoveJewel with the stage; DestroyConveyor must unregister that same method.
	/// </summary>
	public Conveyor EquipConveyor(LPDirection prev = LPDirection.None, LPDirection next = LPDirection.None)
	{
		if(ContainObject(Fly.Indexer.Jelly))
		{
			DestroyJelly();
		}
		else if(ContainObject(Fly.Indexer.ThiefWall))
		{
			DestroyThiefWall();
		}

		Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
		if(conveyor != null)
		{
			conveyor.transform.parent = this._platform;
			conveyor.transform.localPosition = new Vector3(0,0,-5);
			conveyor.transform.localScale = Vector3.one;

			conveyor.Init(this);

			conveyor.prev = prev;
			conveyor.next = next;

			_stage.AddConveyorAction(conveyor.MoveJewel);
			
			return conveyor;
		}
		return null;
	}
	
	public Conveyor GetOppositeCoveyor()
	{
		if(!ContainObject(Fly.Indexer.Conveyor))
			return null;
		
		return _stage.GetOppositeCoveyor(GetObject<Conveyor>(Fly.Indexer.Conveyor));
	}
	
	/// <summary>
	/// The conveyor drops its jewel and leaves the stage's action list before its object is
	/// removed.
	/// </summary>
	public void DestroyConveyor()
	{
		if(ContainObject(Fly.Indexer.Conveyor))
		{
			Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
			conveyor.RemoveJewel();
			_stage.RemoveConveyorAction(conveyor.MoveJewel);
			RemoveObject (Fly.Indexer.Conveyor);
		}
	}
	#endregion

	#region Add or Remove MultiBaseObject
	/// <summary>
	/// Turns the cell into a damage point of a multi-cell object: single and multi damage and
	/// highlighting are forwarded to target's methods.
	/// </summary>
	public void EquipDamagePoint(MultiBaseObject target)
	{
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripheralsExceptJelly();
		
		DamagePoint point = GetObject<DamagePoint>(Fly.Indexer.DamagePoint);
		if(point)
		{
			point.transform.parent = this._platform;
			point.transform.localPosition = new Vector3(0, 0, 0);
			point.transform.localEulerAngles = new Vector3(0, 0, 0);
			point.transform.localScale = Vector3.one;
			point.SetDamage(1, target.TakeSingleDamage, target.TakeMultiDamage);
			point.SetHighlight(target.Highlight);
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.DamagePoint;
		}
	}
	
	public void DestroyDamagePoint()
	{
		if(!ContainObject(Fly.Indexer.DamagePoint))
			return;
		
		RemoveObject (Fly.Indexer.DamagePoint);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Clears every damage point belonging to the big object on this cell. The cell list comes from
	/// a BigHammerNew if present, otherwise from a boss, otherwise from a BigHammer; only cells
	/// whose fixture is DamagePoint are reset.
	/// </summary>
	public void DestroyAllDamagePoints()
	{
		List<BaseHold> bases = null;
		if(ContainObject(Fly.Indexer.BigHammer))
		{
			BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);
			if(bigHammer)
			{
				bases = bigHammer.GetAllBases();
			}
		}

		if(ContainObject(Fly.Indexer.BigHammerNew))
		{
			BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
			if(bigHammer)
			{
				bases = bigHammer.GetAllBases();
			}
		}
		else if(_boss != null)
		{
			bases = _boss.GetAllBases();
		}
		
		if(bases == null) return;
		
		for(int i = 0; i < bases.Count; ++i)
		{
			BaseHold bh = bases[i];
			if(bh != null)
			{
				FixtureCategory category = bh.fixtureCategory;
				if(category == FixtureCategory.DamagePoint)
				{
					bh.DestroyDamagePoint ();
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the cell contents (except jelly) with a big hammer that is initialized for the
	/// stage and registered as a multi-cell object.
	/// </summary>
	public void EquipBigHammer(bool isBisym = false)
	{
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripheralsExceptJelly();
		
		BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);
		if(bigHammer)
		{
			bigHammer.transform.parent = this._platform;
			bigHammer.transform.localPosition = new Vector3(0f, 0f, -25f);
			bigHammer.transform.localScale = Vector3.one;
			bigHammer.Init(_stage, this, isBisym);
			_stage.AddMultiBaseObject(bigHammer);
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.BigHammer;
		}
	}

	public void EquipBigHammerNew(bool isBisym = false)
	{
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripheralsExceptJelly();
		
		BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
		if(bigHammer)
		{
			bigHammer.transform.parent = this._platform;
			bigHammer.transform.localPosition = new Vector3(0f, 0f, -25f);
			bigHammer.transform.localScale = Vector3.one;
			bigHammer.Init(_stage, this, isBisym);
			_stage.AddMultiBaseObject(bigHammer);
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.BigHammerNew;
		}
	}

	/// <summary>
	/// Damage points are cleared first because DestroyAllDamagePoints reads the hammer from this
	/// cell's slot, which is empty after DestroyBigHammer.
	/// </summary>
	public void RemoveBigHammer()
	{
		if(!ContainObject(Fly.Indexer.BigHammer))
			return;
		
		DestroyAllDamagePoints();

		DestroyBigHammer ();
	}

	/// <summary>
	/// Resets a BigHammerNew in place without removing it.
	/// </summary>
	public void resetBigHammerNew()
	{
		if(!ContainObject(Fly.Indexer.BigHammerNew))
			return;
		
		BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
		
		if(bigHammer)
		{
			bigHammer.reset();
		}
	}
	
	public void RemoveBigHammerNew()
	{
		if(!ContainObject(Fly.Indexer.BigHammerNew))
			return;
		
		DestroyAllDamagePoints();
		
		DestroyBigHammerNew ();
	}

	/// <summary>
	/// The stage registration is undone before the object is removed.
	/// </summary>
	public void DestroyBigHammer()
	{
		if(!ContainObject(Fly.Indexer.BigHammer))
			return;
		
		BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);

		if(bigHammer)
		{
			_stage.RemoveMultiBaseObject(bigHammer);
			bigHammer = null;
		}

		RemoveObject (Fly.Indexer.BigHammer);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void DestroyBigHammerNew()
	{
		if(!ContainObject(Fly.Indexer.BigHammerNew))
			return;
		
		BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
		
		if(bigHammer)
		{
			_stage.RemoveMultiBaseObject(bigHammer);
			bigHammer = null;
		}
		
		RemoveObject (Fly.Indexer.BigHammerNew);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// A cell already holding a boss ignores the call. Otherwise the cell is cleared, any other
	/// boss on the stage is removed, and the prefab for mbc is instantiated and set as the stage's
	/// boss. A category without a prefab returns after the cell has already been cleared.
	/// </summary>
	public void EquipBoss(BossCategory mbc)
	{
		if(_boss)
			return;
		
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripherals();
		_stage.RemoveBoss();

		GameObject go = null;
		string bossName = string.Empty;

		switch(mbc)
		{
		case BossCategory.Roboot:
			go = Instantiate (_robootPrefab) as GameObject;
			bossName = _robootPrefab.name;
			break;
		case BossCategory.Ninja:
			go = Instantiate (_ninjaPrefab) as GameObject;
			bossName = _ninjaPrefab.name;
			break;
		}

		if(go == null)
			return;
		
		_boss = go.GetComponent<Boss>();
		if(_boss)
		{
			_boss.name = bossName;
			_boss.transform.parent = this._platform;
			_boss.transform.localPosition = new Vector3(0f, 0f, -30f);
			_boss.transform.localScale = Vector3.one;
			_boss.category = mbc;
			_boss.Init(_stage, this);
			_stage.boss = _boss;

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Boss;
		}
	}
	
	/// <summary>
	/// The damage points are cleared while _boss is still set, before DestroyBoss drops it.
	/// </summary>
	public void RemoveBoss()
	{
		if(_boss)
		{
			DestroyAllDamagePoints();
			DestroyBoss ();
		}
	}
	
	/// <summary>
	/// Resets the cell to Normal even when no boss was present.
	/// </summary>
	public void DestroyBoss()
	{
		if(_boss)
		{
			_stage.boss = null;
			Destroy(_boss.gameObject);
			_boss = null;
		}
		
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	/// <summary>
	/// Plays the shuriken break clip 100 units in front and removes it when the clip length has
	/// passed.
	/// </summary>
	private IEnumerator _animShurikenEffect()
	{
		Animation breakShuriken = GetObject<Animation> (Fly.Indexer.BreakShuriken);
		if(breakShuriken)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 100f;
			breakShuriken.transform.position = pos;
			breakShuriken.Play("breakShuriken");
			yield return new WaitForSeconds(breakShuriken["breakShuriken"].length);
			RemoveObject(Fly.Indexer.BreakShuriken);
			breakShuriken = null;
		}
	}
	
	public void AnimSmokeEffect()
	{
		StopCoroutine ("_animSmokeEffect");
		StartCoroutine ("_animSmokeEffect");
	}
	
	private IEnumerator _animSmokeEffect()
	{
		Animation breakSmoke = GetObject<Animation> (Fly.Indexer.BreakSmoke);
		if(breakSmoke)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 100f;
			breakSmoke.transform.position = pos;
			breakSmoke.Play("breakSmoke");
			yield return new WaitForSeconds(breakSmoke["breakSmoke"].length);
			RemoveObject(Fly.Indexer.BreakSmoke);
			breakSmoke = null;
		}
	}
	
	/// <summary>
	/// The first call clears the cell and instantiates a shield at z -35 on odd-flagged cells and
	/// -36 otherwise; later calls add 1 durability.
	/// </summary>
	public void EquipShild(bool isBisymmetry = false)
	{
		if(!_shild)
		{
			if(HasJewel())
				UnloadJewel();
			
			RemoveAllPeripherals();
			
			GameObject go = Instantiate ( this._shildPrefab) as GameObject;
			_shild = go.GetComponent<Shild> ();
			if(_shild)
			{
				_shild.name = _shildPrefab.name;
				_shild.transform.parent = this._platform;
				if(isOdd)
					_shild.transform.localPosition = new Vector3(0f, 0f, -35f);
				else
					_shild.transform.localPosition = new Vector3(0f, 0f, -36f);
				_shild.transform.localScale = Vector3.one;
				_shild.Init(_stage, this, isBisymmetry);
				
				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.Shild;
			}
		}
		else
		{
			_shild.durability++;
		}
	}
	
	/// <summary>
	/// One hit on a shield fixture lowers durability. At 0 the shield is destroyed and, once the
	/// stage reports no shield left, the boss weak point is shown; otherwise only the crack
	/// animation plays.
	/// </summary>
	public void RemoveShild()
	{
		if(baseState != BaseHoldState.Fixture || _fixtureCategory != FixtureCategory.Shild)
			return;
		
		_shild.durability--;
		
		if(_shild.durability == 0)
		{
			StartCoroutine(_animShurikenEffect());
			DestroyShild ();
			
			if(!_stage.hasShild)
			{
				_stage.ShowBossWeakPoint();
			}
		}
		else 
		{
			_shild.ShowBreakShild();
		}
	}

	/// <summary>
	/// DestroyImmediate removes the shield at once rather than at the end of the frame.
	/// </summary>
	public void DestroyShild()
	{
		if(_shild)
		{
			DestroyImmediate(_shild.gameObject);
			_shild = null;
		}
		
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	/// <summary>
	/// The stage-wide cap is checked before the contain test, so at the cap even adding durability
	/// to an existing lock is refused. A new lock gets category Random and durability 1 and its
	/// cell is added to _stage.chainLocks; a repeat adds 1 durability.
	/// </summary>
	public ChainLock EquipChainLock()
	{
		Logger.Log ("EquipChainLock Start");

		if(_stage.chainLocks.Count >= EquipChainLockMax)
		{
			if(MapInfoTool.instance)
			{
				string msg = string.Format("Can place it only {0} times", EquipChainLockMax);
				MapInfoTool.instance.SetSystemLabel(msg);
			}
			return null;
		}
			
			
		bool contain = ContainObject (Fly.Indexer.ChainLock);
		
		if(!contain)
		{
			if(HasJewel())
				UnloadJewel();
			
			RemoveAllPeripheralsExceptJelly();
		}
		
		ChainLock chainLock = GetObject<ChainLock>(Fly.Indexer.ChainLock);
		
		if(chainLock)
		{
			if(!contain)
			{	
				chainLock.transform.parent = this._platform;
				chainLock.transform.localPosition = new Vector3(0, 0, -35);
				chainLock.transform.localScale = Vector3.one;
				chainLock.category = Category.Random;
				chainLock.durability = 1;

				_stage.chainLocks.Add(this);
				
				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.ChainLock;
			}
			else
			{
				chainLock.durability++;
			}

			return chainLock;
		}
		
		return null;
	}
	
	/// <summary>
	/// Breaks a chain lock, then after 0.2 s breaks any neighboring big chains, each of which
	/// spreads further the same way. _stage.chainCount stays raised while such a delayed step is
	/// pending.
	/// </summary>
	public void RemoveChainLock()
	{
		if(!ContainObject(Fly.Indexer.ChainLock))
			return;

		PackedSprite bombExplosion = GetObject<PackedSprite> (Fly.Indexer.Explosion);
		if(bombExplosion)
		{
			Speaker.instance.Play (SoundTags.IG_FX_CHAINLOCK_BREAK);
			bombExplosion.transform.parent = this.transform;
			bombExplosion.transform.localPosition = new Vector3(0f, 0f, -75f);
			bombExplosion.transform.localScale = Vector3.one;
			bombExplosion.PlayAnim(0);
			bombExplosion.SetAnimCompleteDelegate((SpriteBase anim)=>{
				bombExplosion.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.Explosion);
				bombExplosion = null;
			});
			
		}
		
		DestroyChainLock ();
		
		_stage.chainCount++;
		
		StartCoroutine(_stage._delay(0.2f, (Action)(()=>
		                                          {
			BaseHold[] neighbors = CollectNeighbors();
			
			for(int i = 0; i <= (int)LPDirection.SouthWest; ++i)
			{
				if(neighbors[i] != null && neighbors[i].ContainObject(Fly.Indexer.BigChain))
				{
					neighbors[i].RemoveBigChain();
				}
			}
			_stage.chainCount--;
		}
		                                          )));
	} 
	
	public void DestroyChainLock()
	{
		if(!ContainObject(Fly.Indexer.ChainLock))
			return;

		_stage.chainLocks.Remove(this);
		RemoveObject (Fly.Indexer.ChainLock);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Big chains replace the cell contents (except jelly) and store no durability.
	/// </summary>
	public void EquipBigChain()
	{
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripheralsExceptJelly();
		
		BigChain bigChain = GetObject<BigChain>(Fly.Indexer.BigChain);
		if(bigChain)
		{
			bigChain.transform.parent = this._platform;
			bigChain.transform.localPosition = new Vector3(0f, 0f, -35f);
			bigChain.transform.localScale = Vector3.one;
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.BigChain;
		}
	}
	
	/// <summary>
	/// The chain's connection mask is copied to the break animation before DestroyBigChain removes
	/// the chain, so the animation matches the links that were drawn.
	/// </summary>
	public void RemoveBigChain()
	{
		if(!ContainObject(Fly.Indexer.BigChain))
			return;

		BreakBigChain bigChain = GetObject<BreakBigChain>(Fly.Indexer.BreakBigChain);
		if(bigChain)
		{
			Speaker.instance.Play(SoundTags.IG_FX_BIGCHAIN_BREAK);
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			bigChain.transform.position = pos;
			bigChain.transform.localScale = ((Component)_stage).transform.localScale;
			BigChain chain = GetObject<BigChain>(Fly.Indexer.BigChain);
			if(chain)
				bigChain.direction = chain.direction;
			StartCoroutine(_stage._delay(bigChain.Play(), ()=>{
				RemoveObject(Fly.Indexer.BreakBigChain);
				bigChain = null;
			}));

		}
		
		DestroyBigChain ();
	
		_stage.chainCount++;
		
		StartCoroutine(_stage._delay(0.2f, (Action)(()=>
		                                          {
			BaseHold[] neighbors = CollectNeighbors();
			
			for(int i = 0; i <= (int)LPDirection.SouthWest; ++i)
			{
				if(neighbors[i] != null && neighbors[i].ContainObject(Fly.Indexer.BigChain))
				{
					neighbors[i].RemoveBigChain();
				}
			}
			_stage.chainCount--;
		}
		                                          )));
	} 
	
	public void DestroyBigChain()
	{
		if(!ContainObject(Fly.Indexer.BigChain))
			return;
		
		RemoveObject (Fly.Indexer.BigChain);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// The jewel is dropped only when the flake starts at a frozen value of 3 or more; the stage
	/// calls FreezeSnowFlake on it from then on.
	/// </summary>
	public void EquipSnowFlake(int frozen)
	{
		if(HasJewel() && frozen >= 3)
			UnloadJewel();
		
		RemoveAllPeripheralsExceptJelly();
		
		SnowFlake snowflake = GetObject<SnowFlake>(Fly.Indexer.SnowFlake);
		if(snowflake)
		{
			snowflake.transform.parent = this._platform;
			snowflake.transform.localPosition = new Vector3(0, 0, -25);
			snowflake.transform.localScale = Vector3.one;
			snowflake.isDamaged = false;
			snowflake.frozen = frozen;
			_stage.AddFreezeSnowFlake(FreezeSnowFlake);
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.SnowFlake;
		}
	}

	public void AnimBreakSnowFlake()
	{
		PackedSprite breakSnowFlake = GetObject<PackedSprite> (Fly.Indexer.BreakIce);

		if(breakSnowFlake)
		{
			Vector3 pos = this.transform.position;
			pos.z -= 50f;
			breakSnowFlake.transform.position = pos;
			breakSnowFlake.transform.localScale = ((Component)_stage).transform.localScale;
			breakSnowFlake.PlayAnim(0);
			breakSnowFlake.SetAnimCompleteDelegate((SpriteBase anim)=>{
				breakSnowFlake.SetAnimCompleteDelegate(null);
				RemoveObject(Fly.Indexer.BreakIce);
				breakSnowFlake = null;
			});
		}
	}

	/// <summary>
	/// Each call from the stage raises the frozen level while the flake is not fully frozen and
	/// drops the jewel once it becomes full; a fully frozen flake unregisters itself.
	/// </summary>
	public void FreezeSnowFlake()
	{
		Logger.Log ("FreezeSnowFlake");

		if(!ContainObject(Fly.Indexer.SnowFlake))
			return;
		
		SnowFlake snowflake = GetObject<SnowFlake>(Fly.Indexer.SnowFlake);
		if(snowflake)
		{
			if(snowflake.isFullFrozen == false)
			{
				Speaker.instance.Play (SoundTags.IG_FX_ICEFLAKE_BREAK_C);
				AnimBreakSnowFlake();
				snowflake.frozen++;
				
				if(snowflake.isFullFrozen && HasJewel())
					UnloadJewel();
			}
			else
			{
				_stage.RemoveFreezeSnowFlake(FreezeSnowFlake);
			}
		}
	}
	
	/// <summary>
	/// Spreads this snowflake to up to three plain cells holding a jewel and no conveyor, picked by
	/// priority: hyper jewels, then plain, jamsin or coin jewels, then chameleons, then bombs and
	/// mysteries. Other equipment is never picked. For example one hyper and five plain jewels give
	/// the hyper plus two random plain ones; with no candidates the flake simply breaks.
	/// </summary>
	public void MultiplySnowFlake()
	{
		if(!ContainObject(Fly.Indexer.SnowFlake))
			return;
		
		List<BaseHold> bases = new List<BaseHold>();
		List<BaseHold> hyper = new List<BaseHold>();
		List<BaseHold> common = new List<BaseHold>();
		List<BaseHold> chameleonContainBases = new List<BaseHold>();
		List<BaseHold> secondTierBy3rd = new List<BaseHold>();
		
		for(int i = 0; i < _stage.baseholds.Length; ++i)
		{
			for(int j = 0; j < _stage.baseholds[i].Length; ++j)
			{
				if(_stage.baseholds[i][j].baseState == BaseHoldState.None)
				{
					BaseHold basehold = _stage.baseholds[i][j];
					if(basehold.HasJewel() && !basehold.ContainObject(Fly.Indexer.Conveyor))
					{
						if( basehold.IsHyper )
						{
							hyper.Add(_stage.baseholds[i][j]);
						}
						else if(basehold.jewel.equipment == Equipment.Chameleon)
						{
							chameleonContainBases.Add(_stage.baseholds[i][j]);
						}
						else if(basehold.jewel.equipment == Equipment.Bomb
							|| basehold.jewel.equipment == Equipment.Mistery)
						{
							secondTierBy3rd.Add(_stage.baseholds[i][j]);
						}
						else if(basehold.jewel.equipment == Equipment.None
						        || basehold.jewel.equipment == Equipment.Jamsin
						        || basehold.jewel.equipment == Equipment.Coin)
						{
							common.Add(_stage.baseholds[i][j]);
						}
					}
				}
			}
		}
		
		while(bases.Count < 3)
		{
			int randomIndex = 0;
			
			if(hyper.Count > 0)
			{
				randomIndex = UnityEngine.Random.Range(0, hyper.Count);
				bases.Add(hyper[randomIndex]);
				hyper.RemoveAt(randomIndex);
			}
			else if(common.Count > 0)
			{
				randomIndex = UnityEngine.Random.Range(0, common.Count);
				bases.Add(common[randomIndex]);
				common.RemoveAt(randomIndex);
			}
			else if(chameleonContainBases.Count > 0)
			{
				randomIndex = UnityEngine.Random.Range(0, chameleonContainBases.Count);
				bases.Add(chameleonContainBases[randomIndex]);
				chameleonContainBases.RemoveAt(randomIndex);
			}
			else if(secondTierBy3rd.Count > 0)
			{
				randomIndex = UnityEngine.Random.Range(0, secondTierBy3rd.Count);
				bases.Add(secondTierBy3rd[randomIndex]);
				secondTierBy3rd.RemoveAt(randomIndex);
			}
			else break;
		}
		
		hyper.Clear();
		common.Clear();
		chameleonContainBases.Clear();
		secondTierBy3rd.Clear();
		
		if(bases.Count == 0)
		{
			bases.Clear();
			AnimBreakSnowFlake();
			DestroySnowFlake();
			return;
		}
		
		Speaker.instance.Play (SoundTags.IG_FX_ICEFLAKE_BREAK_B);
		// Trails leave in random order, and this flake is destroyed after all have been sent.
		while(bases.Count > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, bases.Count);
			SnowFlakeTrail(bases[randomIndex], 0.3f);
			bases.RemoveAt(randomIndex);
		}
		bases.Clear();
		
		AnimBreakSnowFlake();
		DestroySnowFlake();
	}
	
	/// <summary>
	/// Flies a trail from this cell to dest, holding Jewel.readyCount up until it lands, where dest
	/// gets a new snowflake at frozen level 0. dest becomes a fixture at once, while the trail is
	/// still in flight.
	/// </summary>
	private void SnowFlakeTrail(BaseHold dest, float dur)
	{
		++Jewel.readyCount;
		Vector3 origin = this.transform.position;
		origin.z -= 200;
		
		Vector3 destPos = dest.transform.position;
		destPos.z -= 200;
		
		SnowFlakeTrail trail = dest.GetObject<SnowFlakeTrail>(Fly.Indexer.SnowFlakeTrail);
		if(trail)
		{
			trail.transform.parent = null;
			trail.transform.position = origin;
			trail.transform.localScale = ((Component)_stage).transform.localScale;
			Vector3 result = destPos - origin;
			float angle = 0;
			
			// The trail angle comes from atan(y / x) in degrees, with 180 added for negative x to
			// cover the left half; (-10, 10) gives -45 + 180 = 135.
			if(result.x >= 0)
			{
				angle = Mathf.Atan(result.y/result.x) * Mathf.Rad2Deg;
			}
			else
			{
				angle = Mathf.Atan(result.y/result.x) * Mathf.Rad2Deg + 180;
			}
			
			trail.angle = angle;
			
			dest.baseState = BaseHoldState.Fixture;
			AnimateScale.Do(trail.gameObject, EZAnimation.ANIM_MODE.FromTo,  Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoEaseIn), 0.2f, 0f, null, null);
			AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, destPos, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoEaseIn), dur, 0f, null, (EZAnimation anim)=>{
				--Jewel.readyCount;
				dest.AnimBreakSnowFlake();
				dest.EquipSnowFlake(0);
				dest.RemoveObject(Fly.Indexer.SnowFlakeTrail);
				trail = null;
			});
		}
		else
		{
			--Jewel.readyCount;
		}
	}
	
	/// <summary>
	/// A flake below frozen level 3 breaks outright. A higher one survives its first hit, which
	/// marks it damaged and switches it from freezing to multiplying; later hits do nothing.
	/// </summary>
	public void RemoveSnowFlake()
	{
		if(!ContainObject(Fly.Indexer.SnowFlake))
			return;

		SnowFlake snowflake = GetObject<SnowFlake>(Fly.Indexer.SnowFlake);
		if(snowflake)
		{
			if(snowflake.frozen < 3)
			{
				Speaker.instance.Play (SoundTags.IG_FX_ICEFLAKE_BREAK_A);
				AnimBreakSnowFlake();
				DestroySnowFlake ();
			}
			else if(snowflake.isDamaged == false)
			{
				Speaker.instance.Play (SoundTags.IG_FX_ICEFLAKE_BREAK_A);
				AnimBreakSnowFlake();
				snowflake.isDamaged = true;
				_stage.RemoveFreezeSnowFlake(FreezeSnowFlake);
				_stage.AddMultiplySnowFlake(MultiplySnowFlake);
			}
		}
	}
	
	/// <summary>
	/// Both stage registrations are removed before the object, so the stage stops calling into this
	/// cell.
	/// </summary>
	public void DestroySnowFlake()
	{
		if(!ContainObject(Fly.Indexer.SnowFlake))
			return;
		
		_stage.RemoveFreezeSnowFlake(FreezeSnowFlake);
		_stage.RemoveMultiplySnowFlake(MultiplySnowFlake);
		RemoveObject (Fly.Indexer.SnowFlake);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// A weather object registers its size update with the sine generator; note the cell's fixture
	/// category is Firefly.
	/// </summary>
	public void EquipWeather()
	{
		if(ContainObject(Fly.Indexer.Weather))
			return;
		
		if(HasJewel())
			UnloadJewel();
		
		RemoveAllPeripherals();
		
		Weather weather = GetObject<Weather>(Fly.Indexer.Weather);
		if(weather)
		{
			weather.transform.parent = this._platform;
			weather.transform.localPosition = new Vector3(0, 0, -25);
			weather.transform.localScale = Vector3.one;
			weather.Init();
			SineGenerator.instance.AddSlow(weather.UpdateSize);
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Firefly;
		}
	}
	
	/// <summary>
	/// Each hit charges the weather. When fully charged, it waits until no jewels are in flight,
	/// then, unless the stage is finished, registers EquipSunRandomly and queues a Fall event if
	/// none is pending.
	/// </summary>
	public void RemoveWeather()
	{
		if(!ContainObject(Fly.Indexer.Weather))
			return;

		Weather weather = GetObject<Weather>(Fly.Indexer.Weather);
		if(weather)
		{
			weather.charge++;
			
			if(weather.isFullCharged)
			{
				StartCoroutine(_delay(()=>{
					if(!_stage.isFinished)
					{
						_stage.AddEquipFireflyLight(EquipSunRandomly);
						
						if(!_stage.HasEvent(typeof(Stage.Fall)))
							_stage.AddLast (new Stage.Fall(_stage));
					}
				}));
			}
		}
	}

	/// <summary>
	/// Polls once per frame until Jewel.readyCount reaches 0, then runs next.
	/// </summary>
	public IEnumerator _delay(Action next)
	{
		while(Jewel.readyCount > 0)
			yield return null;

		if(next != null)
			next();
	}
	
	public void DestroyWeather()
	{
		if(!ContainObject(Fly.Indexer.Weather))
			return;
		
		_stage.RemoveEquipFireflyLight(EquipSunRandomly);
		
		Weather weather = GetObject<Weather>(Fly.Indexer.Weather);
		if(weather)
		{
			SineGenerator.instance.RemoveSlow(weather.UpdateSize);
		}
		
		RemoveObject (Fly.Indexer.Weather);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	/// <summary>
	/// Clears the charge so the weather can fill again; called at the end of EquipSunRandomly.
	/// </summary>
	public void RestoreWeather()
	{
		Weather weather = GetObject<Weather>(Fly.Indexer.Weather);
		if(weather)
		{
			weather.charge = 0;
		}
	}
	
	/// <summary>
	/// Gives the cell a jewel of Random category if it has none, then turns it into a sun jewel.
	/// </summary>
	public void EquipSun()
	{
		if(!HasJewel())
		{
			AddJewel(Category.Random);
		}
		
		jewel.EquipFireFlyLight();
	}
	
	public void BreakSunEffect()
	{
		StartCoroutine("_breakSunEffect");
	}
	
	private IEnumerator _breakSunEffect()
	{
		Animation breakSun = GetObject<Animation> (Fly.Indexer.SunEffect);
		if(breakSun == null)
			yield break;
		
		Vector3 pos = this.transform.position;
		pos.z -= 100f;
		breakSun.transform.position = pos;
		breakSun.Play("sunEffect");
		yield return new WaitForSeconds(breakSun["sunEffect"].length);
		RemoveObject(Fly.Indexer.SunEffect);
		breakSun = null;
	}
	
	/// <summary>
	/// Plays the sun effect at the goal position, then lowers _stage.capturingAnimCount and records
	/// the capture.
	/// </summary>
	private IEnumerator _archiveSunEffect(Vector3 pos)
	{
		Animation archiveFireflyLight = GetObject<Animation> (Fly.Indexer.SunEffect);
		
		if(archiveFireflyLight == null)
			yield break;
		
		Vector3 destPos = pos;
		archiveFireflyLight.transform.position = destPos;
		archiveFireflyLight.transform.localScale = ((Component)_stage).transform.localScale;
		archiveFireflyLight.Play("sunEffect");
		yield return new WaitForSeconds(archiveFireflyLight["sunEffect"].length);
		RemoveObject(Fly.Indexer.SunEffect);
		archiveFireflyLight = null;
		--_stage.capturingAnimCount;
		CaptureSun();
	}

	/// <summary>
	/// Sends the sun toward its goal, or records the capture at once when no trail object is
	/// obtained.
	/// </summary>
	public void RemoveSun()
	{
		if(!ShowSunTrail(0.25f, null))
		{
			CaptureSun();
		}
	}
	
	public void DestroySun()
	{
		if(!ContainObject(Fly.Indexer.Sun))
			return;
		
		RemoveObject (Fly.Indexer.Sun);
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// Boss-clear missions count suns in goal slot 6 and may queue CheckClear under the same
	/// conditions as eggs; collect missions count them in slot 0.
	/// </summary>
	private void CaptureSun()
	{
		if(Scoreboard.instance.missionType == MissionType.BossClear)
		{
			if(Scoreboard.instance.Achieve(6, 0))
			{
				Scoreboard.instance.Capture(this, 6);
				if(Scoreboard.instance.IsAchieved () && !_stage.HasEvent () && Jewel.readyCount == 0)
					_stage.AddLast(new Stage.CheckClear());
			}
		}
		else if(Scoreboard.instance.missionType == MissionType.Collect)
		{
			if(Scoreboard.instance.Achieve(0, 0))
			{
				Scoreboard.instance.Capture(this, 0);
			}
		}
	}
	
	/// <summary>
	/// Picks up to three plain, changeable, non-conveyor cells whose jewel is not already a sun,
	/// non-hyper ones first and hyper ones only after those run out, and sends a sun trail to each.
	/// Jewel.readyCount is held up over the loop, and the weather charge is reset afterwards.
	/// </summary>
	public void EquipSunRandomly()
	{
		if(!ContainObject(Fly.Indexer.Weather))
			return;
		
		List<BaseHold> bases = new List<BaseHold>();
		List<BaseHold> hyper = new List<BaseHold>();
		
		for(int i = 0; i < _stage.baseholds.Length; ++i)
		{
			for(int j = 0; j < _stage.baseholds[i].Length; ++j)
			{
				if(_stage.baseholds[i][j].baseState == BaseHoldState.None)
				{
					BaseHold basehold = _stage.baseholds[i][j];
					if(basehold.HasJewel() 
					   && basehold.jewel.isChangeable 
					   && !basehold.ContainObject(Fly.Indexer.Conveyor) 
					   && basehold.jewel.equipment != Equipment.FireFlyLight)
					{
						if(basehold.jewel.equipment == Equipment.Hyper)
						{
							hyper.Add(_stage.baseholds[i][j]);
						}
						else
						{
							bases.Add(_stage.baseholds[i][j]);
						}
					}
				}
			}
		}
		
		int randomIndex = 0;
		
		if(bases.Count > 0 || hyper.Count > 0)
		{
			Speaker.instance.Play(SoundTags.IG_FX_SUN_A);
			++Jewel.readyCount;
			for(;randomIndex < 3;++randomIndex)
			{
				int selection = 0;
				if(bases.Count > 0)
				{
					selection = UnityEngine.Random.Range(0, bases.Count);
					ShowSunTrail(bases[selection], 0.7f);
					bases.RemoveAt(selection);
				}
				else if(hyper.Count > 0)
				{
					selection = UnityEngine.Random.Range(0, hyper.Count);
					ShowSunTrail(hyper[selection], 0.7f);
					hyper.RemoveAt(selection);
				}
				else break;
			}
			--Jewel.readyCount;
		}
		
		bases.Clear();
		hyper.Clear();
		
		RestoreWeather();
		
		Logger.Log ("EquipSunRandomly End");
	}
	
	/// <summary>
	/// dest is set back to Normal before the flight; on landing it plays the sun effect and gains a
	/// sun jewel.
	/// </summary>
	private void ShowSunTrail(BaseHold dest, float dur)
	{
		GameObject target = dest.GetObject(Fly.Indexer.SunTrail);
		
		if(target)
		{
			++Jewel.readyCount;
			Vector3 origin = this.transform.position;
			origin.z -= 200;
			
			Vector3 destPos = dest.transform.position;
			destPos.z -= 200;
			
			target.transform.parent = null;
			target.transform.position = origin;
			target.transform.localScale = ((Component)_stage).transform.localScale;
			dest.baseState = BaseHoldState.Normal;
			
			AnimateScale.Do(target.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoEaseIn), 0.2f, 0f, null, null);
			AnimatePosition.Do(target.gameObject, EZAnimation.ANIM_MODE.To, destPos, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoEaseIn), dur, 0f, null, 
			                   (EZAnimation anim)=>{
				--Jewel.readyCount;
				dest.BreakSunEffect();
				dest.RemoveObject(Fly.Indexer.SunTrail);
				dest.EquipSun();
			});
		}
	}
	
	/// <summary>
	/// Flies this cell's sun to the collect pack in everyday mode or else to boss-clear goal slot
	/// 6, starting after the SunTrailScale clip's length. _stage.capturingAnimCount is raised first
	/// and lowered in _archiveSunEffect; returns false when no trail object is obtained.
	/// </summary>
	private bool ShowSunTrail(float dur, Action next)
	{
		++_stage.capturingAnimCount;
		
		Animation trail = GetObject<Animation> (Fly.Indexer.SunTrail);
		
		if(trail)
		{
			Speaker.instance.Play(SoundTags.IG_FX_SUN_B);
			Vector3 origin = this.transform.position;
			origin.z -= 200;
			
			Vector3 destPos = Vector3.zero;
			
			if(LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay) {
				//every day sun collectpack
				destPos = GameUIControl.instance.background.GetCollectPack().GetGlobalPosition();
				GameUIControl.instance.background.GetCollectPack().PlayCollectAnim();
			} else {
				destPos = GameUIControl.instance.background.GetGoalPosition(MissionType.BossClear, 6);
			}
			destPos.z -= 200;
			
			trail.transform.parent = null;
			trail.transform.position = origin;
			trail.transform.localScale = ((Component)_stage).transform.localScale;
			trail.Play ("SunTrailScale");
			
			AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, destPos, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoEaseIn), dur, trail["SunTrailScale"].length, 
			                   null, 
			                   (EZAnimation anim)=>{
				
				if(LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay) {
					GameUIControl.instance.background.GetCollectPack().PlayBaodianEffect();
				}
				
				RemoveObject(Fly.Indexer.SunTrail);
				trail = null;
				StartCoroutine(_archiveSunEffect(destPos));
				
				if(next != null)
					next();
			});
			return true;
		}
		return false;
	}
	#endregion

	#region Add or Remove Bujang
	/// <summary>
	/// Attaches a bujang and gives it this cell and a turn count.
	/// </summary>
	public void EquipBujang(int turn)
	{
		Bujang bujangTarget = GetObject<Bujang>(Fly.Indexer.Bujang);

		if(bujangTarget != null)
		{
			bujangTarget.transform.parent = this._platform;
			bujangTarget.transform.localPosition = new Vector3(0f, 0f, -35f);
			bujangTarget.transform.localScale = Vector3.one;
			
			bujangTarget.SetInfo(this, turn);
		}
	}
	
	/// <summary>
	/// Only a bujang with no turns left devours its neighbors.
	/// </summary>
	public void DevourNeighbor()
	{
		if(ContainObject(Fly.Indexer.Bujang))
		{
			Bujang bujang = GetObject<Bujang>(Fly.Indexer.Bujang);
			if(bujang != null && bujang.leftTurn <= 0)
			{
				bujang.DevourNeighbor();
			}
		}
	}
	
	
	/// <summary>
	/// Returns true when a bujang consumed one turn, false when there was none or it had no turns
	/// left.
	/// </summary>
	public bool RemoveTurn()
	{
		if(ContainObject(Fly.Indexer.Bujang))
		{
			Bujang bujang = GetObject<Bujang>(Fly.Indexer.Bujang);
			if(bujang != null && bujang.leftTurn > 0)
			{
				bujang.RemoveTurn();
				return true;
			}
			return false;
		}
		return false;
	}
	
	public void RemoveBujang()
	{
		if(!ContainObject(Fly.Indexer.Bujang))
			return;
		
		RemoveObject (Fly.Indexer.Bujang);
	}
	
	public void BujangTarget(Action next)
	{
		if(ContainObject(Fly.Indexer.Bujang))
		{
			Bujang bujang = GetObject<Bujang>(Fly.Indexer.Bujang);
			if(bujang != null)
			{
				bujang.BujangTarget(next);
			}
		}
	}
	#endregion

	#region Add or Remove Thief
	/// <summary>
	/// Each thief sits just in front of the platform and calls PlayFoundThief when it reports being
	/// found; type C is drawn at 0.98 scale.
	/// </summary>
	public void EquipThiefA()
	{
		Thief th = GetObject<Thief>(Fly.Indexer.ThiefA);
		if (th)
		{
			th.transform.parent = this._platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one;
			th.transform.localPosition = new Vector3(0f, 0f, -1f);
			th.SetThief ( this, ThiefCategory.ThiefA, 0
				, ()=>{
				PlayFoundThief (th);
			});
		}
	}
	
	public void EquipThiefB(int index)
	{
		Thief th = GetObject<Thief>(Fly.Indexer.ThiefB);
		if (th)
		{
			th.transform.parent = this._platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one;
			th.transform.localPosition = new Vector3(0f, 0f, -1f);
			th.SetThief ( this, ThiefCategory.ThiefB, index
				, ()=>{
				PlayFoundThief (th);
			});
		}
	}
	
	
	public void EquipThiefC(int index)
	{
		Thief th = GetObject<Thief>(Fly.Indexer.ThiefC);
		if (th)
		{
			th.transform.parent = this._platform;
			th.transform.localEulerAngles = Vector3.zero;
			
			th.transform.localScale = Vector3.one * 0.98f;
			
			th.transform.localPosition = new Vector3(0f, 0f, -1f);
			th.SetThief ( this, ThiefCategory.ThiefC, index
			             , ()=>{
				PlayFoundThief (th);
			});
		}
	}
	
	
	/// <summary>
	/// Removes only the first thief type found, checked in A, B, C order; A and B are told to
	/// remove their parts first.
	/// </summary>
	public void RemoveAllThief()
	{
		if(ContainObject (Fly.Indexer.ThiefA))
		{
			Thief t = GetObject<Thief>( Fly.Indexer.ThiefA );
			if(t)
				t.RemoveAll();
			RemoveObject( Fly.Indexer.ThiefA );
		}
		else if(ContainObject (Fly.Indexer.ThiefB))
		{
			Thief t = GetObject<Thief>( Fly.Indexer.ThiefB );
			if(t)
				t.RemoveAll();
			RemoveObject( Fly.Indexer.ThiefB );
		}
		else if(ContainObject (Fly.Indexer.ThiefC))
		{
			RemoveObject( Fly.Indexer.ThiefC );
		}
	}
	
	/// <summary>
	/// Records the found thief in scoreboard group 1 if the goal accepts it, then plays the found
	/// effect 200 units in front and removes the thieves and the effect when it ends.
	/// </summary>
	private void PlayFoundThief(Thief thief)
	{
		if(Scoreboard.instance.Achieve( (int)thief._category, 1))
		{
			Scoreboard.instance.Capture(this, (int)thief._category, 1);
		}

		FoundThief ft = GetObject<FoundThief>( Fly.Indexer.FoundThief );
		ft.transform.parent = this._platform;
		ft.transform.localScale = Vector3.one;
		
		Vector3 pos = Vector3.zero;
		pos.z -= 200f;
		
		ft.transform.localPosition = pos;
		
		ft.Play( thief, ()=>{
			RemoveAllThief();
			RemoveObject( Fly.Indexer.FoundThief );
		});
	}
	
	
	/// <summary>
	/// Only types A and B are handled; any other category is ignored.
	/// </summary>
	public void RemoveThief( ThiefCategory tc )
	{
		switch( tc )
		{
		case ThiefCategory.ThiefA:
			if(ContainObject (Fly.Indexer.ThiefA))
			{
				RemoveObject( Fly.Indexer.ThiefA );
			}
			break;
		case ThiefCategory.ThiefB:
			if(ContainObject (Fly.Indexer.ThiefB))
			{
				RemoveObject( Fly.Indexer.ThiefB );
			}
			break;
		}
	}
	
	/// <summary>
	/// Clears a honey pot, or else jelly; the conveyor refusal is part of the same else-if chain,
	/// so it only applies when neither was present. The first call places a wall with durability 1,
	/// a second raises it to 2.
	/// </summary>
	public void EquipThiefWall()
	{		
		if(ContainObject (Fly.Indexer.HoneyPot))
		{
			DestroyHoneyPot ();
		}
		else if((ContainObject(Fly.Indexer.Jelly)))
		{
			DestroyJelly ();
		}
		else if(ContainObject(Fly.Indexer.Conveyor))
			return;
		
		bool contain = ContainObject (Fly.Indexer.ThiefWall);

		ThiefWall wall = GetObject<ThiefWall>(Fly.Indexer.ThiefWall);
		if(wall)
		{
			if(!contain)
			{
				wall.transform.parent = this._platform;
				wall.transform.localPosition = new Vector3(0f, 0f, -5f);
				wall.transform.localScale = Vector3.one;
				wall.durability = 1;
			}
			else if(wall.durability < 2)
			{
				wall.durability++;
			}
		}
	}
	
	/// <summary>
	/// Sets an exact wall durability clamped to 1..2 and has no conveyor check.
	/// </summary>
	public void EquipThiefWall(int durability)
	{
		if(ContainObject (Fly.Indexer.HoneyPot))
		{
			DestroyHoneyPot ();
		}
		else if((ContainObject(Fly.Indexer.Jelly)))
		{
			DestroyJelly ();
		}
		
		bool contain = ContainObject (Fly.Indexer.ThiefWall);
		
		ThiefWall wall = GetObject<ThiefWall>(Fly.Indexer.ThiefWall);
		if(wall)
		{
			//1 or 2 durability
			durability = Mathf.Clamp(durability, 1, 2);
			if(!contain)
			{
				wall.transform.parent = this._platform;
				wall.transform.localPosition = new Vector3(0f, 0f, -5f);
				wall.transform.localScale = Vector3.one;
				wall.durability = durability;
			}
			else
			{
				wall.durability = durability;
			}
		}
	}
	
	/// <summary>
	/// Plays break animation B for a wall at durability 2 and A otherwise, lowers durability, and
	/// at 0 completes the first thief found under it before removing the wall.
	/// </summary>
	public void RemoveThiefWall()
	{
		if(!ContainObject(Fly.Indexer.ThiefWall))
			return;
		
		ThiefWall thiefWall = GetObject<ThiefWall>(Fly.Indexer.ThiefWall);
		if(thiefWall)
		{
			Fly.Indexer indexer;
			if(thiefWall.durability == 2)
				indexer = Fly.Indexer.breakThiefWallB;
			else
				indexer = Fly.Indexer.breakThiefWallA;
			
			PackedSprite breakIce = GetObject<PackedSprite> (indexer);
			if(breakIce)
			{
				Speaker.instance.Play(SoundTags.IG_FX_JELLY_BREAK);
				Vector3 pos = this.transform.position;
				pos.z -= 50f;
				breakIce.transform.position = pos;
				breakIce.transform.localScale = ((Component)_stage).transform.localScale;
				breakIce.PlayAnim(0);
				breakIce.SetAnimCompleteDelegate((SpriteBase anim)=>{
					breakIce.SetAnimCompleteDelegate(null);
					RemoveObject(indexer);
					breakIce = null;
				});
			}
			int newDurability;
			thiefWall.durability = newDurability = thiefWall.durability - 1;
			
			if(newDurability < 1)
			{
				if(ContainObject (Fly.Indexer.ThiefA))
				{
					Thief a = GetObject<Thief>(Fly.Indexer.ThiefA);
					if(a)
						a.Complete();
				}
				else if(ContainObject (Fly.Indexer.ThiefB))
				{
					Thief a = GetObject<Thief>(Fly.Indexer.ThiefB);
					if(a)
						a.Complete();
				}
				else if(ContainObject (Fly.Indexer.ThiefC))
				{
					Thief a = GetObject<Thief>(Fly.Indexer.ThiefC);
					if(a)
						a.Complete();
				}
				
				DestroyThiefWall();
			}
		}
	}
	
	public void DestroyThiefWall()
	{
		if(!ContainObject(Fly.Indexer.ThiefWall))
			return;
		
		RemoveObject(Fly.Indexer.ThiefWall);
	}
	#endregion

	#region Load or Unload Jewel
	/// <summary>
	/// Takes a jewel from the flyweight pool only when the cell is empty, but sets the category in
	/// every case, so an existing jewel is recolored.
	/// </summary>
	public void AddJewel(Category category)
	{
		if(HasJewel() == false)
		{
			GameObject newJewel = ( GameObject)flyweights.Acquire((int)Fly.Indexer.Jewel);
			LPUtilities.ChangeLayer (newJewel, (int)Fly.Indexer.Jewel);
			Jewel jewel = newJewel.GetComponent<Jewel>() as Jewel;
			if(jewel)
			{
				jewel.gameObject.SetActive(true);
				jewel.transform.parent = _platform;
				jewel.transform.localScale = Vector3.one;
				jewel.transform.localPosition = Vector3.zero;
				jewel.transform.localEulerAngles = Vector3.zero;
				
				jewel.Load(_posX, _posY);
				jewel.equipment = Equipment.None;

				_jewel = jewel;
			}
		}
		_jewel.category = category;
	}
	
	/// <summary>
	/// Does nothing if the cell already has a jewel of a fixed category; a jewel of Category.Random
	/// is re-rolled. The category is drawn from 0 up to but not including maxCategory, so 5 gives
	/// 0..4. Turn and coin extras are skipped at game start and during party time.
	/// </summary>
	public void AddRandomJewel(bool isJustStarted = false)
	{
		if(HasJewel() && _jewel.category != Category.Random)
			return;

		Category category = (Category)UnityEngine.Random.Range(0, (int)_stage.controls.maxCategory);
		AddJewel(category);
		if(!isJustStarted && _stage.isPartyTime == false)
		{
			if(HasJewel())
			{
				if(jewel.EquipTurnRandomly() == false)
					jewel.EquipCoinRandomly();
				jewel.AddRandomCount();
			}
		}
	}

	public void AddRandomJewelToConveyor()
	{
		if(!ContainObject(Fly.Indexer.Conveyor))
			return;

		Conveyor cv = GetObject<Conveyor>(Fly.Indexer.Conveyor);
		cv.EquipRandomJewel();
	}
	
	/// <summary>
	/// The hyper equip effect removes itself after its FreeHyper clip; DestroyEquipEffect stops the
	/// coroutine by name if called earlier.
	/// </summary>
	public void ShowHyperEquipEffect()
	{
		StartCoroutine ("_showHyperEquipEffect");
	}
	
	private IEnumerator _showHyperEquipEffect()
	{
		Animation freeHyper = GetObject<Animation> (Fly.Indexer.EquipHyperEffect);
		if(freeHyper)
		{
			freeHyper.transform.parent = this._platform;
			freeHyper.transform.localPosition = new Vector3(0f, 0f, -6f);
			freeHyper.transform.localScale = Vector3.one;
			freeHyper.Play("FreeHyper");
			yield return new WaitForSeconds(freeHyper["FreeHyper"].length);
			DestroyEquipEffect();
		}
		else
		{
			yield return null;
		}
	}
	
	public void DestroyEquipEffect()
	{
		if(ContainObject (Fly.Indexer.EquipHyperEffect))
		{
			StopCoroutine ("_showHyperEquipEffect");
			RemoveObject(Fly.Indexer.EquipHyperEffect);
		}
	}

	/// <summary>
	/// Unloads the jewel object and drops the reference; ClearJewel below only drops the reference
	/// while the jewel moves to another cell.
	/// </summary>
	public void UnloadJewel()
	{
		if(_jewel)
		{
			_jewel.Unload();
			_jewel = null;
		}
	}

	public void ClearJewel()
	{
		_jewel = null;
	}
	
	/// <summary>
	/// Moves jewel j here: its old cell forgets it first, then it is loaded at this cell's
	/// coordinates.
	/// </summary>
	public void PushJewel(Jewel j)
	{
		j.basehold.ClearJewel();
		j.Load(_posX, _posY);
	}
	
	/// <summary>
	/// A null jewel clears this cell's reference instead of conveying anything.
	/// </summary>
	public void ConveyJewel(Jewel j)
	{
		if(j != null)
		{
			j.Convey(_posX, _posY);
		}
		else
		{
			_jewel = null;
		}
	}

	public bool HasJewel()
	{
		if(_jewel == null)
			return false;

		return true;
	}
	#endregion

	#region Add or Remove BaseHoldState 
	/// <summary>
	/// A passage clears every other state, both wormhole indices and the jewel.
	/// </summary>
	public void EquipPassage()
	{
		baseState = BaseHoldState.Passage;
		_fixtureCategory = FixtureCategory.None;
		
		_entranceIndex = -1;
		_exitIndex = -1;

		UnloadJewel ();
	}
	
	/// <summary>
	/// Keeps the exit bits and replaces the entrance bits, so an entrance and an exit can share a
	/// cell; Read builds the Comb states this way.
	/// </summary>
	public void EquipEntrance()
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.Entrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = -1;

		UnloadJewel ();
	}
	
	public void EquipBombEntrance()
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.BombEntrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = -1;

		UnloadJewel ();
	}
	
	public void EquipWormholeEntrance(int index)
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.WormholeEntrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = index;

		UnloadJewel ();
	}
	
	public void EquipBaramEntrance()
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.BaramEntrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = -1;

		UnloadJewel ();
	}
	
	public void EquipMisteryEntrance()
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.MisteryEntrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = -1;

		UnloadJewel ();
	}
	
	public void EquipChameleonEntrance()
	{
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.ChameleonEntrance;
		_fixtureCategory = FixtureCategory.None;

		_entranceIndex = -1;

		UnloadJewel ();
	}
	
	/// <summary>
	/// Keeps the entrance bits and replaces the exit bits, the mirror of the entrance methods.
	/// </summary>
	public void EquipCupCakeExit()
	{
		baseState = baseState & BaseHoldState.EntranceFilter;
		baseState |= BaseHoldState.CakeExit;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.CupCake;

		_exitIndex = -1;

		UnloadJewel ();
	}
	
	public void EquipWormHoleExit(int index)
	{
		baseState = baseState & BaseHoldState.EntranceFilter;
		baseState |= BaseHoldState.WormholeExit;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.WormHole;

		_exitIndex = index;

		UnloadJewel ();
	}
	
	/// <summary>
	/// Unused cells clear every state, index and jewel.
	/// </summary>
	public void EquipNotUsed()
	{
		baseState = BaseHoldState.NotUsed;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.None;

		_entranceIndex = -1;
		_exitIndex = -1;

		UnloadJewel ();
	}
	#endregion

	#region Extra Scene
	
	/// <summary>
	/// Plays a hint sprite in front of the cell that removes itself when its animation ends;
	/// returns this cell so calls can be chained.
	/// </summary>
	public BaseHold ShowHintEffect()
	{
		Speaker.instance.Play(SoundTags.IG_FX_HINT);
		PackedSprite hint = GetObject<PackedSprite> (Fly.Indexer.Hint);
		if(hint)
		{
			hint.transform.parent = this.transform;
			hint.transform.localPosition = new Vector3(0f, 0f, -27f);
			hint.transform.localScale = Vector3.one;
			hint.PlayAnim(0);
			hint.SetAnimCompleteDelegate((SpriteBase anim)=>{
				hint.SetAnimCompleteDelegate(null);
				RemoveHintEffect ();
			});
		}
		return this;
	}
	
	/// <summary>
	/// The finger effect sits at (40, -40) by default and at (-30, -40) for northwest and
	/// southeast, and removes itself when its animation ends.
	/// </summary>
	public void ShowFingerBaseEffect(LPDirection dir)
	{
		FingerBase fingerBase = GetObject<FingerBase> (Fly.Indexer.FingerBase);
		if(fingerBase)
		{
			fingerBase.transform.parent = this.transform;
			fingerBase.transform.localPosition = new Vector3(40f, -40f, -30f);
			fingerBase.transform.localScale = Vector3.one;
			if(dir == LPDirection.NorthWest)
			{
				fingerBase.transform.localPosition = new Vector3(-30f, -40f, -30f);
			}
			else if(dir == LPDirection.SouthEast)
			{
				fingerBase.transform.localPosition = new Vector3(-30f, -40f, -30f);
			}

			fingerBase.PlayFingerAnimation(dir, ()=>{
				RemoveFingerBaseEffect();
			});
		}
	}

	public void RemoveFingerBaseEffect()
	{
		if(ContainObject(Fly.Indexer.FingerBase))
		{	
			RemoveObject(Fly.Indexer.FingerBase);
		}
	}
	
	public void RemoveHintEffect()
	{
		if(ContainObject(Fly.Indexer.Hint))
		{	
			RemoveObject(Fly.Indexer.Hint);
		}
	}
	
	/// <summary>
	/// Unlike the other hints, the click hint stays until RemoveClickHintEffect is called.
	/// </summary>
	public BaseHold ShowClickHintEffect()
	{
		PackedSprite hint = GetObject<PackedSprite> (Fly.Indexer.ClickHint);
		if(hint)
		{
			hint.transform.parent = this.transform;
			hint.transform.localPosition = new Vector3(0f, 0f, -27f);
			hint.transform.localScale = Vector3.one;
			hint.PlayAnim(0);
		}
		return this;
	}

	public void RemoveClickHintEffect()
	{
		if(ContainObject(Fly.Indexer.ClickHint))
		{	
			RemoveObject(Fly.Indexer.ClickHint);
		}
	}
	
	public BaseHold ShowPreviewHintEffect()
	{
		PackedSprite hint = GetObject<PackedSprite> (Fly.Indexer.PreviewHint);
		if(hint)
		{
			hint.transform.parent = this.transform;
			hint.transform.localPosition = new Vector3(0f, 0f, -27f);
			hint.transform.localScale = Vector3.one;
			hint.PlayAnim(0);
			hint.SetAnimCompleteDelegate((SpriteBase anim)=>{
				hint.SetAnimCompleteDelegate(null);
				RemovePreviewHintEffect ();
			});
		}
		return this;
	}
	
	public void RemovePreviewHintEffect()
	{
		if(ContainObject(Fly.Indexer.PreviewHint))
		{	
			RemoveObject(Fly.Indexer.PreviewHint);
		}
	}
	#endregion

	/// <summary>
	/// Asks Stage.Coordinate to step the coordinates one cell in dir and returns that cell, or null
	/// outside a fixed 9 by 11 grid.
	/// </summary>
	public BaseHold GetDirection(LPDirection dir)
	{
		int _x = _posX;
		int _y = _posY;
		
		Stage.Coordinate(dir, ref _x, ref _y);
		if(_x >= 0 && _x < 9 && _y >= 0 && _y < 11)
			return _stage.baseholds[_x][_y];
		return null;
	}

	/// <summary>
	/// Checks the coordinates against the stage's actual array sizes rather than the fixed bounds
	/// used by GetDirection.
	/// </summary>
	public bool isValid
	{ get { return (_posX >= 0 && _posX < _stage.baseholds.Length 
	                && _posY >= 0 && _posY < _stage.baseholds[_posX].Length); } }

	/// <summary>
	/// Walks from this cell in dir until it leaves the board, collecting map cells; non-map cells
	/// are skipped without stopping the walk.
	/// </summary>
	public List<BaseHold> Collect(LPDirection dir)
	{
		List<BaseHold> result = new List<BaseHold>();

		for(BaseHold basehold = this; basehold && basehold.isValid; basehold = basehold.GetDirection (dir))
		{
			if(basehold.isMap) result.Add(basehold);
		}
		return result;
	}

	/// <summary>
	/// Like Collect, but stops after including a cell whose jewel has Equipment.Baram; BaramNew
	/// does not stop it.
	/// </summary>
	public List<BaseHold> CollectExceptBaram(LPDirection dir)
	{
		List<BaseHold> result = new List<BaseHold> ();
		
		for(BaseHold basehold = this; basehold && basehold.isValid; basehold = basehold.GetDirection (dir))
		{
			if(basehold.isMap) result.Add(basehold);
			if(basehold.jewel && basehold.jewel.equipment == Equipment.Baram)
				break;
		}
		return result;
	}

	public List<BaseHold> CollectLine(LPDirection dir1, LPDirection dir2)
	{
		List<BaseHold> result = new List<BaseHold>();
		result.AddRange(Collect(dir1));
		result.Add (this);
		result.AddRange(Collect(dir2));
		return result;
	}

	/// <summary>
	/// Collects both ways along the line through this cell, using the opposite of dir for the
	/// second half.
	/// </summary>
	public List<BaseHold> CollectLine(LPDirection dir)
	{
		LPDirection dir2 = Jewel.GetOpponent(dir);
		return CollectLine(dir, dir2);
	}

	/// <summary>
	/// Returns six entries indexed by direction value, with null where a neighbor is off the board.
	/// </summary>
	public BaseHold[] CollectNeighbors()
	{
		BaseHold[] result = new BaseHold[(int)LPDirection.SouthWest + 1];

		for (int i = 0; i < result.Length; i++) {
			result[i] = GetDirection((LPDirection)i);
		}
		return result;
	}
	
	/// <summary>
	/// Gathers every cell within two steps; the HashSet drops cells reached along more than one
	/// path.
	/// </summary>
	public HashSet<BaseHold> CollectNeighborsForThief()
	{
		HashSet<BaseHold> result = new HashSet<BaseHold>();
		
		for (int i = 0; i <= (int)LPDirection.SouthWest; i++)
		{
			LPDirection dir = (LPDirection)i;
			BaseHold hold = GetDirection(dir);
			if(hold != null)
			{
				result.Add(hold);
				BaseHold[] neighbors = hold.CollectNeighbors();
				if(neighbors != null)
				{
					for (int j = 0; j < neighbors.Length; j++)
					{
						if(neighbors[j] != null)
						{
							result.Add(neighbors[j]);
						}
					}
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Adds cells hit by this cell's explosion to _stage.impacted. Fixtures other than honey add
	/// nothing; a hyper blast adds only honey neighbors, a normal one every neighbor; this cell
	/// itself is added last.
	/// </summary>
	public void CollectImpacted(bool hyper)
	{
		if(_baseState == BaseHoldState.Fixture && _fixtureCategory != FixtureCategory.Honey)
			return;
		
		BaseHold[] neighbors = CollectNeighbors ();
		foreach(BaseHold hold in neighbors){
			if(hold)
			{
				if(hyper)
				{
					if(hold.fixtureCategory == FixtureCategory.Honey)
						_stage.impacted.Add(hold);
				}
				else
					_stage.impacted.Add(hold);
			}
		}
		_stage.impacted.Add(this);
	}

	/// <summary>
	/// Default state from position: row 0 is unused on cells not flagged odd, rows 0 and 1 on
	/// odd-flagged cells, row 10 is an entrance, everything else is Normal. For example an
	/// odd-flagged cell in row 1 becomes NotUsed, an unflagged one Normal.
	/// </summary>
	public void InitBaseHoldState()
	{
		if(!isOdd && _posY == 0) {
			baseState = BaseHoldState.NotUsed;
		} else if(isOdd && _posY <= 1) {
			baseState = BaseHoldState.NotUsed;
		} else if(_posY == 10) {
			baseState = BaseHoldState.Entrance;
		} else {
			baseState = BaseHoldState.Normal;
		}
		
		oppositeEntrance = null;
		oppositeExit = null;
		
		_entranceIndex = -1;
		_exitIndex = -1;

		_wall = BaseHoldWall.None;
	}

	#region Read & Write & Load
	/// <summary>
	/// Saves edited cells as a key-value map: coordinates, state name, wormhole indices, fixture
	/// name with its durability or variant, conveyor ends and index, jelly and thief wall
	/// durability, wall bits and the jewel's own data. Cells that are not fixed return null.
	/// </summary>
	public object Write()
	{
		if(isFixed == false)
			return null;

		Dictionary<string, object> result = new Dictionary<string, object>();
		
		result["x"] = _posX;
		result["y"] = _posY;
		
		// A state of None is left out; Read treats a missing state key as an unedited cell.
		if(_baseState != BaseHoldState.None)
			result["state"] = Enum.GetName(typeof(BaseHoldState), _baseState);
		
		if((_baseState & BaseHoldState.WormholeEntrance) == BaseHoldState.WormholeEntrance)
			result["eIndex"] = _entranceIndex;
		
		if((_baseState & BaseHoldState.WormholeExit) == BaseHoldState.WormholeExit)
			result["xIndex"] = _exitIndex;
		
		if((_baseState & BaseHoldState.Fixture) == BaseHoldState.Fixture)
		{
			
			result["fixture"] = Enum.GetName(typeof(FixtureCategory), _fixtureCategory);
			
			switch(fixtureCategory)
			{
			case FixtureCategory.ChainLock:
				if(ContainObject(Fly.Indexer.ChainLock))
				{
					ChainLock chainLock = GetObject<ChainLock>(Fly.Indexer.ChainLock);
					result["category"] = (int)chainLock.category;
					result["lock"] = chainLock.durability;
				}
				break;
			case FixtureCategory.Stone:
				if(ContainObject(Fly.Indexer.Stone))
				{
					Stone stone = GetObject<Stone>(Fly.Indexer.Stone);
					result["stone"] = stone.durability;
				}
				break;
			case FixtureCategory.SnowFlake:
				if(ContainObject(Fly.Indexer.SnowFlake))
				{
					SnowFlake snowFlake = GetObject<SnowFlake>(Fly.Indexer.SnowFlake);
					result["frozen"] = snowFlake.frozen;
				}
				break;
			case FixtureCategory.Egg:
				if(ContainObject(Fly.Indexer.Egg))
				{
					Egg egg = GetObject<Egg>(Fly.Indexer.Egg);
					result["egg"] = Enum.GetName(typeof(Egg.EGG_CATEGORY), egg.category);
				}
				break;
			case FixtureCategory.Boss:
				if(_boss)
				{
					result["boss"] = _boss.durability;
					result["category"] = Enum.GetName(typeof(BossCategory), _boss.category);
				}
				break;
			case FixtureCategory.Shild:
				if(_shild)
				{
					result["shild"] = _shild.durability;
					result["bisym"] = _shild.isBisymmetry;
				}
				break;
			case FixtureCategory.BigHammer:
				if(ContainObject(Fly.Indexer.BigHammer))
				{
					BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);
					result["bisym"] = bigHammer.isBisymmetry;
				}
				break;

			case FixtureCategory.BigHammerNew:
				if(ContainObject(Fly.Indexer.BigHammerNew))
				{
					BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
					result["bisym"] = bigHammer.isBisymmetry;
				}
				break;
			default:
				break;
			}
		}
		
		if(ContainObject (Fly.Indexer.Conveyor))
		{
			Conveyor conveyor = GetObject<Conveyor>(Fly.Indexer.Conveyor);
			if(conveyor != null)
			{
				result["prev"] = Enum.GetName(typeof(LPDirection), conveyor.prev);
				result["next"] = Enum.GetName(typeof(LPDirection), conveyor.next);
				result["index"] = conveyor.index;
			}
		}

		if(ContainObject (Fly.Indexer.Jelly))
			result["jelly"] = GetObject<Jelly>(Fly.Indexer.Jelly).durability;

		if(ContainObject (Fly.Indexer.ThiefWall))
			result["thiefwall"] = GetObject<ThiefWall>(Fly.Indexer.ThiefWall).durability;
		
		result["wall"] = ((int)_wall);
		
		if(jewel != null)
		{
			Dictionary<string, object> jewelResult = jewel.Write();
			if(jewelResult != null)
				result["jewel"] = jewelResult;
		}

		return result;
	}
	
	/// <summary>
	/// Restores a cell from a map made by Write. Setting isFixed runs Unload when false, so it must
	/// come before the state is assigned. The stored numbers are read as long and narrowed to int,
	/// and the state switch rebuilds objects through the same Equip methods the editor uses.
	/// </summary>
	public void Read(Dictionary<string, object> dict)
	{
		object val;
		if(dict.TryGetValue("state", out val))
		{
			isFixed = true;
			_baseState = (BaseHoldState)EnumHelper.Parse(typeof(BaseHoldState), (string)val);
		}
		else
		{
			// Unload has already set a row default, so the state is forced back to None
			// afterwards.
			isFixed = false;
			_baseState = BaseHoldState.None;
		}
		
		switch(_baseState)
		{
		// Entrance entries may carry a "worm" index: a non-negative value makes a wormhole
		// entrance, a negative one a plain entrance.
		case BaseHoldState.Entrance:
			if(dict.TryGetValue("worm", out val))
			{
				int index 	= (int)(long)val;
				
				if(index >= 0)
					EquipWormholeEntrance (index);
				else
					EquipEntrance();	
			}
			break;
		case BaseHoldState.BombEntrance:
			EquipBombEntrance();
			break;
		case BaseHoldState.BaramEntrance:
			EquipBaramEntrance();
			break;
		case BaseHoldState.MisteryEntrance:
			EquipMisteryEntrance();
			break;
		case BaseHoldState.ChameleonEntrance:
			EquipChameleonEntrance();
			break;
		case BaseHoldState.WormholeEntrance:
			if(dict.TryGetValue("eIndex", out val))
			{
				int eIndex 	= (int)(long)val;
				
				if(eIndex >= 0)
					EquipWormholeEntrance(eIndex);
			}
			break;
		case BaseHoldState.NotUsed:
			EquipNotUsed();
			break;
		case BaseHoldState.Passage:
			EquipPassage();
			break;
		// Exit entries carry an "exit" key naming cupcake or wormhole; a missing or unknown value
		// is logged as an error.
		case BaseHoldState.Exit:
			if(dict.TryGetValue("exit", out val))
			{
				_exitCategory = (ExitCategory)EnumHelper.Parse(typeof(ExitCategory), (string)val);
				
				switch(_exitCategory)
				{
				case ExitCategory.CupCake:
					EquipCupCakeExit();
					break;
				case ExitCategory.WormHole:
					if(dict.TryGetValue("worm", out val))
					{
						EquipWormHoleExit((int)(long)val);
					}
					else
						Logger.LogError("Worm Index is wrong. : " + this.gameObject.name);
					break;
				default:
					Logger.LogError("ExitCategory is wrong. : " + this.gameObject.name);
					break;
				}
			}
			else
			{
				_exitCategory = ExitCategory.None;
				Logger.LogError("ExitCategory is wrong. : " + this.gameObject.name);
			}
			break;
		case BaseHoldState.CakeExit:
			EquipCupCakeExit();
			break;
		case BaseHoldState.WormholeExit:
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.Fixture:
			if(dict.TryGetValue("fixture", out val))
			{
				_fixtureCategory = (FixtureCategory)EnumHelper.Parse(typeof(FixtureCategory), (string)val);
				
				switch(_fixtureCategory)
				{
				case FixtureCategory.ChainLock:
					if(dict.TryGetValue("category", out val))
					{
						// The chain lock is only rebuilt when a category is stored; the saved lock
						// count then replaces the default durability of 1 when it is positive.
						ChainLock chainLock = EquipChainLock();
						
						if(chainLock)
						{
							chainLock.category = (Category)(int)(long)val;
							
							if(dict.TryGetValue("lock", out val))
							{
								int durability = (int)(long)val;
								if(durability > 0)
								{
									chainLock.durability = durability;
								}
							}
						}
					}
					break;
				case FixtureCategory.BigChain:
					EquipBigChain ();
					break;
				case FixtureCategory.Stone:
					if(dict.TryGetValue("stone", out val))
					{
						// The stone is placed with durability 1, then set to the saved value when
						// that is positive.
						Stone stone = EquipStone();
						
						if(stone)
						{
							int durability = (int)(long)val;
							if(durability > 0)
							{
								stone.durability = durability;
							}
						}
					}
					break;
				case FixtureCategory.SnowFlake:
					if(dict.TryGetValue("frozen", out val))
					{
						EquipSnowFlake((int)(long)val);
					}
					break;
				case FixtureCategory.Boss:
					if(dict.TryGetValue("boss", out val))
					{
						// Boss durability is read before the boss is created and applied
						// afterwards when positive.
						int durability = (int)(long)val;
						if(dict.TryGetValue("category", out val))
						{
							EquipBoss((BossCategory)EnumHelper.Parse(typeof(BossCategory), (string)val));
						}
						
						if(durability > 0)
						{
							_boss.durability = durability;
						}
					}
					break;
				case FixtureCategory.BigHammer:
					bool ret = false;
					if(dict.TryGetValue("bisym", out val))
					{
						ret = (bool)val;
					}
					else
					{
						ret = false;
					}
					EquipBigHammer(ret);
					break;
				case FixtureCategory.BigHammerNew:
					bool ret1 = false;
					if(dict.TryGetValue("bisym", out val))
					{
						ret1 = (bool)val;
					}
					else
					{
						ret1 = false;
					}
					EquipBigHammerNew(ret1);
					break;
				case FixtureCategory.Shild:
					if(dict.TryGetValue("shild", out val))
					{
						int durability = (int)(long)val;
						bool ret2 = false;
						if(dict.TryGetValue("bisym", out val))
						{
							ret2 = (bool)val;
						}
						else
						{
							ret2 = false;
						}
						EquipShild(ret2);
						if(durability > 0)
						{
							_shild.durability = durability;
						}
					}
					break;
				case FixtureCategory.Egg:
					if(dict.TryGetValue("egg", out val))
					{
						EquipEgg((Egg.EGG_CATEGORY)EnumHelper.Parse(typeof(Egg.EGG_CATEGORY), (string)val));
					}
					break;
				case FixtureCategory.Chain:
					EquipChain ();
					break;
				case FixtureCategory.Honey:
					EquipHoney ();
					break;
				case FixtureCategory.HoneyBee:
				case FixtureCategory.HoneyPot:
					EquipHoneyPot ();
					break;
				case FixtureCategory.NormalPak:
					EquipPak ();
					break;
				case FixtureCategory.Firefly:
					EquipWeather();
					break;
				case FixtureCategory.FireflyLight:
					EquipSun();
					break;
				case FixtureCategory.DamagePoint:
					// Damage points are not rebuilt here; only the floor is hidden.
					_floor.gameObject.SetActive(false);
					break;
				default:
					break;
				}
			}
			else
			{
				_fixtureCategory = FixtureCategory.None;
				Logger.LogError("FixtureCategory is wrong. : " + this.gameObject.name);
			}
			break;
		// Combined states are rebuilt by equipping the entrance part and then the exit part, each
		// keeping the other's bits.
		case BaseHoldState.CombBC:
			EquipBombEntrance();
			EquipCupCakeExit();
			break;
		case BaseHoldState.CombBW:
			EquipBombEntrance();
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.CombEC:
			EquipEntrance();
			EquipCupCakeExit();
			break;
		case BaseHoldState.CombEW:
			EquipEntrance();
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.CombWC:
			EquipCupCakeExit();
			if(dict.TryGetValue("eIndex", out val))
			{
				int index 	= (int)(long)val;
				
				if(index >= 0)
					EquipWormholeEntrance (index);
			}
			break;
		case BaseHoldState.CombWW:
			if(dict.TryGetValue("eIndex", out val))
			{
				int index 	= (int)(long)val;
				
				if(index >= 0)
					EquipWormholeEntrance (index);
			}
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.CombRC:
			EquipBaramEntrance();
			EquipCupCakeExit();
			break;
		case BaseHoldState.CombRW:
			EquipBaramEntrance();
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.CombMC:
			EquipMisteryEntrance();
			EquipCupCakeExit();
			break;
		case BaseHoldState.CombMW:
			EquipMisteryEntrance();
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		case BaseHoldState.CombCC:
			EquipChameleonEntrance();
			EquipCupCakeExit();
			break;
		case BaseHoldState.CombCW:
			EquipChameleonEntrance();
			if(dict.TryGetValue("xIndex", out val))
			{
				int xIndex 	= (int)(long)val;
				
				if(xIndex >= 0)
					EquipWormHoleExit((int)(long)val);
			}
			break;
		default:
			break;
		}
		
		// A conveyor is rebuilt whenever a "prev" key is present, with "next" defaulting to None.
		if(dict.TryGetValue("prev", out val))
		{
			LPDirection prev = LPDirection.None;
			LPDirection next = LPDirection.None;
			
			prev = (LPDirection)EnumHelper.Parse(typeof(LPDirection), (string)val);
			
			if(dict.TryGetValue("next", out val))
				next = (LPDirection)EnumHelper.Parse(typeof(LPDirection), (string)val);
			
			Conveyor conveyor = EquipConveyor(prev, next);
			if(conveyor != null)
			{
				if(dict.TryGetValue("index", out val))
					conveyor.index = (int)(long)val;
			}
		}

		// Jelly and thief walls mark the cell as fixed even when it had no stored state.
		if(dict.TryGetValue("jelly", out val))
		{
			int durability 	= (int)(long)val;
			EquipJelly(durability);
			isFixed = true;
		}

		if( dict.TryGetValue( "thiefwall", out val ) )
		{
			int durability	= (int)(long)val;
			EquipThiefWall( durability );
			isFixed = true;
		}

		// Missing wall data clears all walls.
		if(dict.TryGetValue("wall", out val))
		{
			_wall = (BaseHoldWall)((int)(long)val);
		}
		else
		{
			_wall = BaseHoldWall.None;
		}

		// The jewel is created as Random and its stored data is then applied.
		if(dict.TryGetValue("jewel", out val))
		{
			AddJewel(Category.Random);
			jewel.Read((Dictionary<string, object>)val);
		}
	}

	#endregion

	
	#region MonoBehaviour
	private void Start()
	{
		
	}
	
	/// <summary>
	/// Drops references to scene objects and prefabs after the base class's own cleanup.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();

		_floor = null;
		_platform = null;

		_jewel = null;
		_boss = null;
		_shild = null;
		_topAnchor = null;
		_cakeArrow = null;
		_crack = null;
		_oppositeEntrance = null;
		_oppositeExit = null;


		_ninjaPrefab = null;
		_robootPrefab = null;
		_shildPrefab = null;
	}
	
	#endregion

	#region Combination

	/// <summary>
	/// Cleared by Unload and ParePeripheral; set from outside this class.
	/// </summary>
	private bool _burstPartyTime;
	
	public bool burstPartyTime {
		get{ return _burstPartyTime; }
		set{ _burstPartyTime = value; }
	}

	#region HyperX Combi Effect

	/// <summary>
	/// Restarting by name cancels a particle effect still running on this cell; the particles are
	/// unloaded after 2 s.
	/// </summary>
	public void ShowHyperCombiParticle() {
		StopCoroutine("_ShowHyperCombiParticle");
		StartCoroutine("_ShowHyperCombiParticle");
	}

	private IEnumerator _ShowHyperCombiParticle() {
		HyperXCombiEff hyperXCombiEff = GetObject<HyperXCombiEff>(Fly.Indexer.HyperXCombiEff);
		if(hyperXCombiEff != null) {
			//jewel docks on upper layer, so we need to set hyper combi effect under the jewel
			Vector3 pos = this.transform.position;
			pos.z -= 100f;
			hyperXCombiEff.transform.position = pos;
			
			hyperXCombiEff.LoadParticle();
			yield return new WaitForSeconds(2f);
			if(hyperXCombiEff)
			{
				hyperXCombiEff.UnLoadParticle();
			}
			RemoveObject(Fly.Indexer.HyperXCombiEff);
			hyperXCombiEff = null;
		}
		yield return null;
	}
	public void ShowHyperCombiParticle4() {
		StopCoroutine("_ShowHyperCombiParticle4");
		StartCoroutine("_ShowHyperCombiParticle4");
	}
	
	/// <summary>
	/// The four-way effect plays its sprite and is removed after 0.35 s.
	/// </summary>
	private IEnumerator _ShowHyperCombiParticle4() {
		PackedSprite hyperXCombiEff4 = GetObject<PackedSprite>(Fly.Indexer.HyperXCombiEff4);
		if(hyperXCombiEff4 != null) {
			//jewel docks on upper layer, so we need to set hyper combi effect under the jewel
			Vector3 pos = this.transform.position;
			pos.z -= 100f;
			hyperXCombiEff4.transform.position = pos;
			
			const float DELAY = 0.35f;

			hyperXCombiEff4.PlayAnim(0);
			yield return new WaitForSeconds(DELAY);
			RemoveObject(Fly.Indexer.HyperXCombiEff4);
			hyperXCombiEff4 = null;
		}
		yield return null;
	}

	public void ShowHyperTrailEffect( Fly.Indexer type, float delay)
	{
		StopCoroutine("_ShowHyperTrailEffect");
		StartCoroutine(_ShowHyperTrailEffect(this.transform.position, type, delay));
	}

	/// <summary>
	/// Waits one frame before using the trail. While it plays, _stage.hyperBangCount and
	/// Jewel.readyCount stay raised, so the stage waits for it; it is removed after its length plus
	/// delay.
	/// </summary>
	private IEnumerator _ShowHyperTrailEffect(Vector3 dest, Fly.Indexer type, float delay)
	{
		TrailAnimation trail = GetObject<TrailAnimation>(type);
		yield return 0;
		if(trail)
		{
			++_stage.hyperBangCount;
			Jewel.readyCount++;
			dest.z -= 200;
			trail.transform.position = dest;
			trail.Clear();
			trail.Play();
			yield return new WaitForSeconds(trail.length + delay);
			trail.Clear();
			trail.ResetPosition();
			RemoveObject(type);
			Jewel.readyCount--;
			--_stage.hyperBangCount;
		}
		yield return null;
	}
	#endregion

	public void PreviewHyperTrailEffect( Fly.Indexer type, float delay)
	{
		StopCoroutine("_PreviewHyperTrailEffect");
		StartCoroutine(_PreviewHyperTrailEffect(this.transform.position, type, delay));
	}

	/// <summary>
	/// Same as the hyper trail but without raising any counters, so the stage does not wait for a
	/// preview.
	/// </summary>
	private IEnumerator _PreviewHyperTrailEffect(Vector3 dest, Fly.Indexer type, float delay)
	{
		TrailAnimation trail = GetObject<TrailAnimation>(type);
		if(trail)
		{
			dest.z -= 200;
			trail.transform.position = dest;
			trail.Clear();
			trail.Play();
			yield return new WaitForSeconds(trail.length + delay);
			trail.Clear();
			trail.ResetPosition();
			RemoveObject(type);
		}
		yield return null;
	}

	/// <summary>
	/// Pared cells (see IsPared) are queued in _stage.pared for their fixture to take the hit.
	/// Otherwise the jewel breaks normally and the cell joins _stage.breakBaseHolds, except that a
	/// cupcake returns at once without adding the cell or collecting impacted neighbors.
	/// </summary>
	public void NormalBang(bool hyper = false, bool scored = false)
	{
		highlighted = true;

		if(IsPared)
			_stage.pared.Add (this);
		else
		{
			if(HasJewel())
			{
				if(jewel.IsCupCake) return;
				jewel.isHyperFragment = scored;
				jewel.NormalBang();
			}
			_stage.breakBaseHolds.Add (this);
		}

		CollectImpacted(hyper);
	}
	
	/// <summary>
	/// Same path as NormalBang but breaks the jewel with trigger, skips jewels already broken by a
	/// rainbow hyper, and clears _savedTrigger.
	/// </summary>
	public void Bang(Category trigger, bool hyper = false, bool scored = false)
	{
		if(jewel && jewel.breakIHyper)
		{
			Logger.Log ("Jewel is already bang.");
			return;
		}
		highlighted = true;
		
		if(IsPared)
			_stage.pared.Add (this);
		else
		{
			if(HasJewel())
			{	
				if(jewel.IsCupCake) return;
				jewel.isHyperFragment = scored;
				jewel.Bang(trigger);
			}
			
			_stage.breakBaseHolds.Add(this);
		}
		
		CollectImpacted(hyper);
		
		_savedTrigger = Category.None;
	}

	/// <summary>
	/// True for fixture categories that take a hit in place of a jewel; chain locks, big chains,
	/// honey pots and BigHammerNew are not among them.
	/// </summary>
	public bool IsPared
	{ 
		get { 
			bool result = false;
			if(_baseState == BaseHoldState.Fixture)
			{
				switch(_fixtureCategory)
				{
				case FixtureCategory.NormalPak:
				case FixtureCategory.Chain:
				case FixtureCategory.Stone:
				case FixtureCategory.Honey:
				case FixtureCategory.Egg:
				case FixtureCategory.Boss:
				case FixtureCategory.Shild:
				case FixtureCategory.DamagePoint:
				case FixtureCategory.SnowFlake:
				case FixtureCategory.Firefly:
				case FixtureCategory.FireflyLight:
				case FixtureCategory.BigHammer:
					result = true;
					break;
				default:
					break;
				}
			}
			return result;
		} 
	}
	
	/// <summary>
	/// Applies one hit to this cell's fixture and returns true when a fixture took it. Stones and
	/// honey add 20 to the score, a boss takes 2 multi damage, hammers take 1, and damage points
	/// pass the hit on to their owner. A non-fixture cell with a mystery jewel breaks that jewel
	/// instead and returns false.
	/// </summary>
	public bool ParePeripheral()
	{
		bool result = false;
		
		burstPartyTime = false;
		
		if(HasJewel()) {
			// Assigns the category to itself, which runs the setter again with the same value.
			jewel.category = jewel.category;
			jewel.animScale = null;
		}
		
		if(_baseState == BaseHoldState.Fixture)
		{
			switch(_fixtureCategory)
			{
			case FixtureCategory.ChainLock:
				if(ContainObject(Fly.Indexer.ChainLock))
				{
					RemoveChainLock();
					result = true;
				}
				break;
			case FixtureCategory.Stone:
				if(ContainObject(Fly.Indexer.Stone))
				{
					RemoveStone();
					Scoreboard.instance.Record(20);
					result = true;
				}
				break;
			case FixtureCategory.Egg:
				if(ContainObject(Fly.Indexer.Egg))
				{
					RemoveEgg();
					result = true;
				}
				break;
			case FixtureCategory.Chain:
				if(ContainObject(Fly.Indexer.Chain))
				{
					RemoveChain();
					result = true;
				}
				break;
			case FixtureCategory.NormalPak:
				if(ContainObject(Fly.Indexer.BlockPak))
				{
					RemovePak();
					result = true;
				}
				break;
			case FixtureCategory.SnowFlake:
				if(ContainObject(Fly.Indexer.SnowFlake))
				{
					RemoveSnowFlake();
					result = true;
				}
				break;
			case FixtureCategory.Honey:
				if(ContainObject(Fly.Indexer.Honey))
				{
					RemoveHoney();
					Scoreboard.instance.Record(20);
					result = true;
				}
				break;
			case FixtureCategory.Firefly:
				if(ContainObject(Fly.Indexer.Weather))
				{
					RemoveWeather();
					result = true;
				}
				break;
			case FixtureCategory.FireflyLight:
				if(ContainObject(Fly.Indexer.Sun))
				{
					RemoveSun();
					result = true;
				}
				break;
			case FixtureCategory.Boss:
				if(_boss)
				{
					_boss.TakeMultiDamage(2);
					result = true;
				}
				break;
			case FixtureCategory.BigHammer:
				if(ContainObject(Fly.Indexer.BigHammer))
				{
					BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);
					if(bigHammer)
					{
						bigHammer.TakeMultiDamage(1);
					}
					result = true;
				}
				break;
			case FixtureCategory.BigHammerNew:
				if(ContainObject(Fly.Indexer.BigHammerNew))
				{
					BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
					if(bigHammer)
					{
						bigHammer.TakeMultiDamage(1);
					}
					result = true;
				}
				break;
			case FixtureCategory.Shild:
				if(_shild)
				{
					RemoveShild();
					result = true;
				}
				break;
			case FixtureCategory.DamagePoint:
				if(ContainObject(Fly.Indexer.DamagePoint))
				{
					DamagePoint damagePoint = GetObject<DamagePoint>(Fly.Indexer.DamagePoint);
					if(damagePoint)
					{
						damagePoint.MultiBang();
					}
					result = true;
				}
				break;
			}
		}
		else if(jewel && jewel.equipment == Equipment.Mistery)
		{
			jewel.MisteryBang();
		}

		return result;
	}
	
	#endregion
	
	/// <summary>
	/// Hit from a neighboring explosion: fixtures take single damage, with no score for paks, eggs
	/// or the others except stones and honey, which add 20. Non-fixture cells break only baram and
	/// sun jewels, which join _stage.breakBaseHolds.
	/// </summary>
	public void Impact()
	{
		if(_baseState == BaseHoldState.Fixture)
		{
			switch(_fixtureCategory)
			{
			case FixtureCategory.Stone:
				if(ContainObject(Fly.Indexer.Stone))
				{
					RemoveStone();
					Scoreboard.instance.Record(20);
				}
				break;
			case FixtureCategory.Egg:
				if(ContainObject(Fly.Indexer.Egg))
				{
					RemoveEgg();
				}
				break;
			case FixtureCategory.NormalPak:
				if(ContainObject(Fly.Indexer.BlockPak))
				{
					RemovePak();
				}
				break;
			case FixtureCategory.SnowFlake:
				if(ContainObject(Fly.Indexer.SnowFlake))
				{
					RemoveSnowFlake();
				}
				break;
			case FixtureCategory.Honey:
				if(ContainObject(Fly.Indexer.Honey))
				{
					RemoveHoney();
					Scoreboard.instance.Record(20);
				}
				break;
			case FixtureCategory.Firefly:
				if(ContainObject(Fly.Indexer.Weather))
				{
					RemoveWeather();
				}
				break;
			case FixtureCategory.FireflyLight:
				if(ContainObject(Fly.Indexer.Sun))
				{
					RemoveSun();
				}
				break;
			case FixtureCategory.BigHammer:
				if(ContainObject(Fly.Indexer.BigHammer))
				{
					BigHammer bigHammer = GetObject<BigHammer>(Fly.Indexer.BigHammer);
					if(bigHammer)
					{
						bigHammer.TakeSingleDamage(1);
					}
				}
				break;
			case FixtureCategory.BigHammerNew:
				if(ContainObject(Fly.Indexer.BigHammerNew))
				{
					BigHammerNew bigHammer = GetObject<BigHammerNew>(Fly.Indexer.BigHammerNew);
					if(bigHammer)
					{
						bigHammer.TakeSingleDamage(1);
					}
				}
				break;
			case FixtureCategory.Shild:
				if(_shild)
				{
					RemoveShild();
				}
				break;
			case FixtureCategory.DamagePoint:
				Logger.Log("Impact");
				if(ContainObject(Fly.Indexer.DamagePoint))
				{
					DamagePoint damagePoint = GetObject<DamagePoint>(Fly.Indexer.DamagePoint);
					if(damagePoint)
					{
						damagePoint.SingleBang();
					}
				}
				break;
			}
		}
		else if(IsBaram)
		{
			jewel.isHyperFragment = false;
			jewel.NormalBang();
			_stage.breakBaseHolds.Add (this);
		}
		else if(jewel != null && jewel.equipment == Equipment.FireFlyLight)
		{
			jewel.Bang(Category.None);
			_stage.breakBaseHolds.Add (this);
		}
	}

	/// <summary>
	/// Destroys every kind of peripheral; each Destroy call returns quietly when its object is
	/// absent.
	/// </summary>
	public void RemoveAllPeripherals()
	{
		DestroyStone ();
		DestroyEgg ();
		DestroyChain ();
		DestroyHoney ();
		DestroyJelly ();
		DestroyThiefWall ();
		DestroyHoneyPot ();
		DestroyPak ();
		DestroyBoss ();
		DestroyBigHammer ();
		DestroyBigHammerNew ();
		DestroyShild ();
		DestroyDamagePoint ();
		DestroyChainLock ();
		DestroyBigChain ();
		DestroySnowFlake ();
		DestroyWeather ();
		DestroySun ();

	}

	/// <summary>
	/// Same list without jelly and thief wall, which EquipDamagePoint, EquipBigHammer,
	/// EquipChainLock and similar calls keep.
	/// </summary>
	public void RemoveAllPeripheralsExceptJelly()
	{
		DestroyStone ();
		DestroyEgg ();
		DestroyChain ();
		DestroyHoney ();
		DestroyHoneyPot ();
		DestroyPak ();
		DestroyBoss ();
		DestroyBigHammer ();
		DestroyBigHammerNew ();
		DestroyShild ();
		DestroyDamagePoint ();
		DestroyChainLock ();
		DestroyBigChain ();
		DestroySnowFlake ();
		DestroyWeather ();
		DestroySun ();
	}




	/// <summary>
	/// Each crack stage uses four frames starting at 4 * frame, so frame 2 shows frames 8 to 11.
	/// </summary>
	public void CrackMistery ( int frame )
	{
		StartCoroutine ( _crackMistery( 4 * frame ) );
	}

	/// <summary>
	/// Shows the four frames 0.05 s apart, about 0.2 s in all, then hides the crack sprite again.
	/// </summary>
	private IEnumerator _crackMistery( int frame )
	{
		crack.gameObject.SetActive( true );
		crack.SetFrame( "Crack", frame );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame + 1 );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame + 2 );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame + 3 );
		yield return new WaitForSeconds( 0.05f );
		crack.gameObject.SetActive( false );

	}
}
