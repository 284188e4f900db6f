/*
 * Shows one mission goal icon in one of three layouts (a single sprite, a two-part combination of
 * sprites A and B joined by a plus sprite, or a three-part group), plus either a remaining count
 * or a check mark. SetBlockItem stores the mission type and category, picks the single or
 * combination layout through the comb property, and sets sprite frames by animation name and frame
 * index. GetTransform and GetGoalPosition answer only when the requested type and index equal the
 * stored pair, so a container can search many items. Setting comb to a new value calls
 * SetThreeBlock(false), so a later comb change hides a three-part layout again.
 */
using UnityEngine;

public class BlockItem : MonoBehaviour
{
	[SerializeField]
	private PackedSprite _spriteCombA;
	
	[SerializeField]
	private PackedSprite _spriteCombB;

	[SerializeField]
	private PackedSprite _spritePlus;

	public PackedSprite _spriteSingle;

	[SerializeField]
	private PackedSprite _spriteThreeCombA;
	
	[SerializeField]
	private PackedSprite _spriteThreeCombB;

	[SerializeField]
	private PackedSprite _spriteThreeCombC;

	[SerializeField]
	private PackedSprite _spriteCheck;

	[SerializeField]
	private SpriteText _text;

	private string _aniName;

	public MissionType _type;

	public int _category;

	private bool _comb;

	/// <summary>
	/// The setter does nothing when the value is unchanged. On a change it first hides the
	/// three-part sprites through SetThreeBlock(false), then its own SetActive calls decide between
	/// the combination sprites and the single sprite.
	/// </summary>
	public bool comb
	{
		get
		{
			return _comb;
		}
		set
		{
			if (_comb != value)
			{
				_comb = value;
				SetThreeBlock(false);
				_spriteCombA.gameObject.SetActive(_comb);
				_spriteCombB.gameObject.SetActive(_comb);
				_spritePlus.gameObject.SetActive(_comb);
				_spriteSingle.gameObject.SetActive(!_comb);
			}
		}
	}

	/// <summary>
	/// Applies the starting _comb value (false unless set before Awake), so the single sprite shows
	/// and the combination and three-part sprites are hidden before any SetBlockItem call.
	/// </summary>
	private void Awake()
	{
		_spriteCombA.gameObject.SetActive(_comb);
		_spriteCombB.gameObject.SetActive(_comb);
		_spritePlus.gameObject.SetActive(_comb);
		_spriteSingle.gameObject.SetActive(!_comb);
		SetThreeBlock(false);
	}

	private void OnDestroy()
	{
		_spriteCombA = null;
		_spriteCombB = null;
		_spriteThreeCombA = null;
		_spriteThreeCombB = null;
		_spriteThreeCombC = null;
		_spriteSingle = null;
		_spriteCheck = null;
		_spritePlus = null;
		_text = null;
	}

	private void Update()
	{
	}

	/// <summary>
	/// A non-matching item yields Vector3.zero, so a caller cannot tell a miss from a match placed
	/// at the world origin.
	/// </summary>
	public Vector3 GetGoalPosition(MissionType type, int index)
	{
		Transform transform = GetTransform(type, index);
		if (transform != null)
		{
			return transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The index is compared against the stored category. For example,
	/// GetTransform(MissionType.EggClear, 3) returns this transform only after
	/// SetBlockItem(MissionType.EggClear, 3).
	/// </summary>
	public Transform GetTransform(MissionType type, int index)
	{
		if (_type == type && index == _category)
		{
			return base.transform;
		}
		return null;
	}

	/// <summary>
	/// Mission types without a case still store their type and category, but no layout or frame
	/// changes.
	/// </summary>
	public void SetBlockItem(MissionType type, int category)
	{
		_type = type;
		_category = category;
		switch (type)
		{
		case MissionType.BlockClear:
			comb = false;
			_spriteSingle.SetFrame("Normal", category);
			break;
		case MissionType.CakeMove:
			comb = false;
			// The Key frame index is offset by 7, so category 7 selects frame 0 and category 9
			// selects frame 2.
			_spriteSingle.SetFrame("Key", category - 7);
			break;
		case MissionType.EggClear:
			comb = false;
			_spriteSingle.SetFrame("Egg", category);
			break;
		case MissionType.HyperClear:
			switch ((HyperCategory)category)
			{
			case HyperCategory.Four:
				comb = false;
				_spriteSingle.SetFrame("Hyper", 0);
				break;
			case HyperCategory.I:
				comb = false;
				_spriteSingle.SetFrame("Hyper", 2);
				break;
			case HyperCategory.L:
				comb = false;
				_spriteSingle.SetFrame("Hyper", 1);
				break;
			case HyperCategory.T:
				comb = false;
				_spriteSingle.SetFrame("Hyper", 1);
				break;
			case HyperCategory.X:
				comb = false;
				_spriteSingle.SetFrame("Hyper", 1);
				break;
			// Combination cases set a frame on each of the two combination sprites, using the same
			// frame mapping as the single shapes. For example, CombFI uses frame 0 for A and frame
			// 2 for B.
			case HyperCategory.CombFF:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 0);
				_spriteCombB.SetFrame("Hyper", 0);
				break;
			case HyperCategory.CombFI:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 0);
				_spriteCombB.SetFrame("Hyper", 2);
				break;
			case HyperCategory.CombFL:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 0);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombFT:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 0);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombFX:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 0);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombII:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 2);
				_spriteCombB.SetFrame("Hyper", 2);
				break;
			case HyperCategory.CombLI:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 2);
				break;
			case HyperCategory.CombLL:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombLT:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombLX:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombTI:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 2);
				break;
			case HyperCategory.CombTT:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombTX:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			case HyperCategory.CombXI:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 2);
				break;
			case HyperCategory.CombXX:
				comb = true;
				_spriteCombA.SetFrame("Hyper", 1);
				_spriteCombB.SetFrame("Hyper", 1);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Any non-zero value, including a negative one, hides the check and shows the number. Zero
	/// shows the check and clears the text.
	/// </summary>
	public void SetCount(int count)
	{
		if (count != 0)
		{
			_spriteCheck.Hide(true);
			_text.Text = count.ToString();
		}
		else
		{
			_spriteCheck.Hide(false);
			_text.Text = string.Empty;
		}
	}

	/// <summary>
	/// true shows only the three-part sprites. false hides them and the combination and plus
	/// sprites, and always shows the single sprite whatever _comb holds.
	/// </summary>
	public void SetThreeBlock(bool isTrue = true)
	{
		_spriteThreeCombC.gameObject.SetActive(isTrue);
		_spriteThreeCombA.gameObject.SetActive(isTrue);
		_spriteThreeCombB.gameObject.SetActive(isTrue);
		if (isTrue)
		{
			_spriteCombA.gameObject.SetActive(!isTrue);
			_spriteCombB.gameObject.SetActive(!isTrue);
			_spritePlus.gameObject.SetActive(!isTrue);
			_spriteSingle.gameObject.SetActive(!isTrue);
			return;
		}
		_spriteCombA.gameObject.SetActive(isTrue);
		_spriteCombB.gameObject.SetActive(isTrue);
		_spritePlus.gameObject.SetActive(isTrue);
		_spriteSingle.gameObject.SetActive(!isTrue);
	}
}
