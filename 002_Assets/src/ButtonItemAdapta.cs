/*
 * Rescales the object's world y position once at Start by the UI camera size over 568; for
 * example, y 100 with size 284 becomes 50.
 */
using UnityEngine;

public class ButtonItemAdapta : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		float y = base.gameObject.transform.position.y * MyUICamera.GetSize() / 568f;
		base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, y, base.gameObject.transform.position.z);
	}
}
