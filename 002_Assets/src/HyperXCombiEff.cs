/*
 * Starts and stops a combined effect made of one particle system and one legacy emitter. Each is
 * skipped if its reference is missing or destroyed.
 */
using UnityEngine;

public class HyperXCombiEff : MonoBehaviour
{
	public ParticleSystem _flower;
	public ParticleEmitter _spark;
	private void OnDestroy()
	{
		_flower = null;
		_spark = null;
	}

	public void LoadParticle()
	{
		if (_flower)
		{
			_flower.Play();
		}
		if (_spark)
		{
			_spark.emit = true;
		}
	}

	/// <summary>
	/// Besides stopping emission, clears the emitter's live particles so none remain on screen.
	/// </summary>
	public void UnLoadParticle()
	{
		if (_flower)
		{
			_flower.Stop();
		}
		if (_spark)
		{
			_spark.emit = false;
			_spark.ClearParticles();
		}
	}
}
