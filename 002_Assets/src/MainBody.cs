/*
 * Extends DamagePoint with a body tied to a Stage and a BaseHold. Init sets damage to 2, stores
 * both, applies mirroring and registers an alpha callback with SineGenerator, which OnDestroy
 * removes.
 */
using UnityEngine;
using UnityEngine.Internal;

public class MainBody:DamagePoint
{
	[SerializeField]
	protected Transform _anchor;

	private bool _isBisymmetry;

	private int _durability;

	[SerializeField]
	private PackedSprite _image;

	[SerializeField]
	private PackedSprite _exposedEffect;

	[SerializeField]
	protected BaseHold _basehold;

	[SerializeField]
	private Stage _stage;

	public virtual bool isBisymmetry
	{
		get
		{
			return _isBisymmetry;
		}
		set
		{
			_isBisymmetry = value;
			if ((bool)_anchor)
			{
				if (_isBisymmetry)
				{
					// Mirroring turns the anchor 180 degrees about y.
					_anchor.localEulerAngles = new Vector3(0f, 180f, 0f);
				}
				else
				{
					_anchor.localEulerAngles = new Vector3(0f, 0f, 0f);
				}
			}
		}
	}

	public virtual int durability
	{
		get
		{
			return _durability;
		}
		set
		{
			_durability = Mathf.Max(0, value);
		}
	}

	public PackedSprite image => _image;

	public BaseHold basehold
	{
		get
		{
			return _basehold;
		}
		set
		{
			_basehold = value;
		}
	}

	public Stage stage
	{
		get
		{
			return _stage;
		}
		set
		{
			_stage = value;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if ((bool)SineGenerator.instance)
		{
			SineGenerator.instance.RemoveNormal(SetExposedEffectAlpha);
		}
		_stage = null;
		_basehold = null;
		_image = null;
		_exposedEffect = null;
		_anchor = null;
	}

	public virtual void Init(Stage s, BaseHold b, bool isBisym = false)
	{
		Logger.Log("Init " + isBisym);
		_damage = 2;
		_stage = s;
		_basehold = b;
		isBisymmetry = isBisym;
		if ((bool)SineGenerator.instance && (_exposedEffect != null))
		{
			SineGenerator.instance.AddNormal(SetExposedEffectAlpha);
		}
	}

	public virtual void SetExposedEffectAlpha(float a, bool isRising)
	{
		if (_exposedEffect != null)
		{
			// Maps a into the upper half of the alpha range: 0 gives 0.5 and 1 gives 1, so for a
			// in 0..1 the effect never drops below half opacity.
			a = 0.5f * a + 0.5f;
			Color color = _exposedEffect.Color;
			color.a = a;
			_exposedEffect.Color = color;
		}
	}

	public virtual bool CheckClear()
	{
		// The base body never reports clear; subclasses can override this.
		return false;
	}
}
