/*
 * Drags this object horizontally to follow the mouse while the right button stays held, keeping
 * the initial grab offset.
 */
using System.Collections;
using UnityEngine;

public class MoveObject : MonoBehaviour
{
	private Camera _camera;

	// Use this for initialization
	private void Start()
	{
		_camera = NGUITools.FindInParents<Camera>(gameObject);
	}

	public void OnObjClicked()
	{
		StartCoroutine(OnMouseDown());
	}

	private IEnumerator OnMouseDown()
	{
		// The object's screen depth is kept, so mouse positions convert back to world points on
		// the same plane.
		Vector3 scrSpace = _camera.WorldToScreenPoint(transform.position);
		Vector3 offset = transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));

		while (Input.GetMouseButton(1))
		{
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);
			Vector3 curPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
			// Only x follows the mouse. The y and z coordinates stay where they were.
			transform.position = new Vector3(curPosition.x, transform.position.y, transform.position.z);

			yield return null;
		}

		yield return null;
	}
}
