/*
 * Holds a camera reference set in the inspector; its Awake, Start and Update hooks are empty.
 */
using UnityEngine;

public class CameraAnchor : MonoBehaviour
{
	public Camera cam;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
