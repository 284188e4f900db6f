/*
 * When fitSize is set, after the base Start, sizes the sprite to its material's main texture and
 * sets the lower-left pixel to (0, texture height).
 */
using UnityEngine;

public class PlainImage : Sprite
{
	[SerializeField]
	private bool fitSize = true;

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Start()
	{
		base.Start ();

		if(fitSize == true)
		{
			Texture tex = GetComponent<Renderer>().sharedMaterial.mainTexture;

			SetPixelDimensions(tex.width, tex.height);
			SetLowerLeftPixel(0, tex.height);
		}
	}
}
