/*
 * Turns on emission for the circle and star emitters when LoadParticle is called; nothing in this
 * file turns it off again.
 */
using UnityEngine;

public class BurstNormal : MonoBehaviour
{
	public ParticleEmitter _circle;
	public ParticleEmitter _effstar;

	private void OnDestroy()
	{
		_circle = null;
		_effstar = null;
	}

	public void LoadParticle()
	{
		_circle.emit = true;
		_effstar.emit = true;
	}
}
