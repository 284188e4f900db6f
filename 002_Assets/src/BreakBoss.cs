/*
 * Plays a boss-break effect. Start hides three lights, and Play shakes the image while a coroutine
 * switches lights A, B and C on at 0.5, 1.0 and 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class BreakBoss : MonoBehaviour
{
	public GameObject _image;
	public GameObject _lightA;
	public GameObject _lightB;
	public GameObject _lightC;
	private void OnDestroy()
	{
		_image = null;
		_lightA = null;
		_lightB = null;
		_lightC = null;
	}

	public void Start()
	{
		_lightA.SetActive(false);
		_lightB.SetActive(false);
		_lightC.SetActive(false);
	}
	/// <summary>
	/// Each call starts another coroutine; lights that are already on simply stay on.
	/// </summary>
	public void Play()
	{
		StartCoroutine(_animation());
		Shake.Do(_image, new Vector3(10.0f, 0.0f, 0.0f), 30.0f, 2.0f, 0.0f, null, null);
	}

	private IEnumerator _animation()
	{
		yield return new WaitForSeconds(0.5f);
		_lightA.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		_lightB.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		_lightC.SetActive(true);
	}
}
