/*
 * Wraps one GameObject in a value type that can be compared, destroyed at once, and converted back
 * to the GameObject implicitly. The nested Indexer enum names numbered kinds, and its last members
 * are aliases for earlier values. Fly is a struct, so each copy holds its own field. Destroy
 * therefore nulls only the copy it runs on, while other copies keep a reference to the destroyed
 * object.
 */
using System;
using UnityEngine;

public struct Fly : IEquatable<Fly>
{
	public enum Indexer
	{
		Jewel = 0,
		NormalBangCover = 1,
		BurstNormalS = 2,
		GravityLight = 3,
		Aura = 4,
		TimeBomb = 5,
		Explosion = 6,
		Honey = 7,
		Bujang = 8,
		BurstHyper = 9,
		RainbowTrail = 10,
		SuperRainbowTrail = 11,
		FlowerTrail = 12,
		StarTrail = 13,
		TriangleTrail = 14,
		VrtTrail = 15,
		AscTrail = 16,
		DscTrail = 17,
		ThreeVrtTrail = 18,
		ThreeAscTrail = 19,
		ThreeDscTrail = 20,
		BurstRainbow = 21,
		BurstSuperRainbow = 22,
		HyperXCombination = 23,
		HyperXCombiEff = 24,
		HyperXCombiEff2 = 25,
		HyperXCombiEff3 = 26,
		BreakStoneA = 27,
		BreakStoneB = 28,
		BreakStoneC = 29,
		BreakStoneD = 30,
		BreakStoneE = 31,
		BreakHoney = 32,
		BreakFortune = 33,
		BreakIce = 34,
		BreakPak = 35,
		BreakChain = 36,
		BreakBigChain = 37,
		BreakArmor = 38,
		BurstPartyTimeCover = 39,
		BreakEgg = 40,
		BreakSmoke = 41,
		Escape = 42,
		ChangeChamelColor = 43,
		Hint = 44,
		Hammer = 45,
		HammerBurst = 46,
		MagicWand = 47,
		MagicWandBurst = 48,
		HyperXCombiEff4 = 49,
		AscBoundary = 50,
		DotBoundary = 51,
		DscBoundary = 52,
		VrtBoundary = 53,
		PlusMove = 54,
		FireWork = 55,
		MagicGloveArround = 56,
		MagicGloveSelect = 57,
		SnowFlakeTrail = 58,
		BonusScore = 59,
		EquipHyperEffect = 60,
		BreakShuriken = 61,
		BigHammerEffect = 62,
		Jelly = 63,
		Chain = 64,
		Stone = 65,
		BlockPak = 66,
		HoneyPot = 67,
		CakeArrow = 68,
		CakeArrowDeco = 69,
		EntranceHole = 70,
		ExitHole = 71,
		Generator = 72,
		Egg = 73,
		DamagePoint = 74,
		BigHammer = 75,
		SnowFlake = 76,
		ChainLock = 77,
		BigChain = 78,
		Weather = 79,
		Sun = 80,
		SunTrail = 81,
		SunEffect = 82,
		Wall_EN = 83,
		Wall_ES = 84,
		Wall_N = 85,
		Wall_S = 86,
		Wall_WN = 87,
		Wall_WS = 88,
		Wing = 89,
		ThiefWall = 90,
		ThiefA = 91,
		ThiefB = 92,
		ThiefC = 93,
		breakThiefWallA = 94,
		breakThiefWallB = 95,
		FoundThief = 96,
		MinimonEquip = 97,
		MinimonMovePlus = 98,
		FireflyTrail = 99,
		Conveyor = 100,
		Coin = 101,
		ClickHint = 102,
		PreviewHint = 103,
		BigHammerNew = 104,
		TurnTrail = 105,
		TurnTrailBurst = 106,
		FingerBase = 107,
		/// <summary>
		/// From here on each member reuses an earlier value, so BoomBang and HammerBurst are both
		/// 46, and Boundary and VrtBoundary are both 53.
		/// </summary>
		BoomBang = HammerBurst,
		MagicBoomBang = MagicWandBurst,
		Boundary = VrtBoundary,
		Boundary_v = AscBoundary,
		Boundary_tilt = DscBoundary,
		MagicGlove = MagicGloveSelect,
		MagicGloveArrow = MagicGloveArround,
		MoveTurn = PlusMove
	}

	private GameObject _go;

	public GameObject go
	{
		get
		{
			return _go;
		}
		set
		{
			_go = value;
		}
	}

	/// <summary>
	/// Copies just the object reference, so both wrappers point at the same GameObject.
	/// </summary>
	public Fly(Fly other)
	{
		_go = other._go;
	}

	public Fly(GameObject go)
	{
		_go = go;
	}

	/// <summary>
	/// DestroyImmediate removes the object now rather than at frame end; a second call on the same
	/// copy finds _go null and does nothing.
	/// </summary>
	public void Destroy()
	{
		if (_go != null)
		{
			UnityEngine.Object.DestroyImmediate(_go);
			_go = null;
		}
	}

	/// <summary>
	/// Returns false whenever this wrapper is empty, even if other is empty too. Unity's == also
	/// treats a destroyed object as null here.
	/// </summary>
	public bool Equals(Fly other)
	{
		if (_go == null)
		{
			return false;
		}
		return go.Equals(other.go);
	}

	/// <summary>
	/// The parameter shadows the property, so this.go reaches the wrapped object. The argument must
	/// not be a null reference, because Equals is called on it.
	/// </summary>
	public bool Equals(GameObject go)
	{
		if (_go == null)
		{
			return false;
		}
		return go.Equals(this.go);
	}

	/// <summary>
	/// Lets a Fly be used wherever a GameObject is expected; an empty Fly converts to null.
	/// </summary>
	public static implicit operator GameObject(Fly fly)
	{
		return fly.go;
	}
}
