/*
 * Reads a saved preference once at Start, writes a matching 4x4 matrix to the material's
 * _colorTransform property, and then copies every rendered frame through that material. The
 * preference is read only in Start, so a later change takes effect only when the component starts
 * again.
 */
using UnityEngine;
public class ColorBlindnessFilter : MonoBehaviour
{
	public Material material;

	void Start()
	{
		UpdateMaterial();
	}

	/// <summary>
	/// Unity calls this after the camera renders, and nothing is blitted while no material is
	/// assigned.
	/// </summary>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (material != null)
		{
			Graphics.Blit(source, destination, material);
		}
	}

	void UpdateMaterial()
	{
		if (material == null) return;

		// GetString returns an empty string when the key is absent, and the next check turns that
		// into "Normal".
		string colorBlind = PlayerPrefs.GetString("ColorBlind");
		if (string.IsNullOrEmpty (colorBlind)) {
			colorBlind = "Normal"; // Default value if the key is not found
		}
		switch (colorBlind) {
		case "Normal":
		// Unrecognized values also land here, and disabling the component stops OnRenderImage from
		// running, so no blit is done.
		default:
			{
				Matrix4x4 normalmatrix = Matrix4x4.identity;
				material.SetMatrix ("_colorTransform", normalmatrix);
				this.enabled = false;
				break;
			}
		case "Red":
			{
				Matrix4x4 protanopiaMatrix = Matrix4x4.identity;
				// SetColumn(0, ...) fills m00, m10, m20 and m30, in that order, with these four
				// values.
				protanopiaMatrix.SetColumn (0, new Vector4 (0.692f, 0.308f, 0.000f, 0.000f));
				protanopiaMatrix.SetColumn (1, new Vector4 (0.4455f, 0.5545f, 0.000f, 0.000f));
				protanopiaMatrix.SetColumn (2, new Vector4 (0.000f, 0.1835f, 0.8165f, 0.000f));
				protanopiaMatrix.SetColumn (3, new Vector4 (0.000f, 0.000f, 0.000f, 1.000f));
				material.SetMatrix ("_colorTransform", protanopiaMatrix);
				break;
			}
		case "Blue":
			{	Matrix4x4 tritanopiaMatrix = Matrix4x4.identity;
				tritanopiaMatrix.SetColumn(0, new Vector4(0.950f, 0.050f, 0.000f, 0.000f));
				tritanopiaMatrix.SetColumn(1, new Vector4(0.000f, 0.433f, 0.567f, 0.000f));
				tritanopiaMatrix.SetColumn(2, new Vector4(0.000f, 0.475f, 0.525f, 0.000f));
				tritanopiaMatrix.SetColumn(3, new Vector4(0.000f, 0.000f, 0.000f, 1.000f));
				material.SetMatrix("_colorTransform", tritanopiaMatrix);
				break;
			}
		case "Green":
			{
				Matrix4x4 deuteranopiaMatrix = Matrix4x4.identity;
				deuteranopiaMatrix.SetColumn(0, new Vector4(0.835f, 0.165f, 0.000f, 0.000f));
				deuteranopiaMatrix.SetColumn(1, new Vector4(0.1696f, 0.8304f, 0.000f, 0.000f));
				deuteranopiaMatrix.SetColumn(2, new Vector4(0.000f, 0.1104f, 0.8896f, 0.000f));
				deuteranopiaMatrix.SetColumn(3, new Vector4(0.000f, 0.000f, 0.000f, 1.000f));
				material.SetMatrix("_colorTransform", deuteranopiaMatrix);
				break;
			}
		}
	}
}
