/*
 * Sets the render queue on each child renderer's own material instance, once at Start.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

	public int _nRenderQueue = 3000;

	void Start () {
		Renderer[] _renderArr = gameObject.GetComponentsInChildren<Renderer> ();
		foreach(Renderer _renderer in _renderArr)
		{
			_renderer.material.renderQueue = _nRenderQueue;
		}
	}

}
