/*
 * Jelly sprite whose frame follows durability: exactly 1 shows column 0 and any other value column
 * 1. Disabling it resets its layer to the default layer.
 */
using UnityEngine;

public class Jelly : PackedSprite
{
	[SerializeField]
	private int _durability;

	public PackedSprite _lightFlow;

	public int durability
	{
		get
		{
			return _durability;
		}
		set
		{
			switch (value)
			{
			case 1:
				SetFrame(0, 0);
				break;
			default:
				SetFrame(0, 1);
				break;
			}
			_durability = value;
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_lightFlow = null;
	}

	protected override void OnDisable()
	{
		base.gameObject.layer = LayerManager.instance.DefaultLayer;
	}
}
