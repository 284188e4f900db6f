/*
 * Marks its object to survive scene loads, then removes only this component.
 */
using UnityEngine;

public class AutoDonotDestroy : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		UnityEngine.Object.Destroy(this);
	}
}
