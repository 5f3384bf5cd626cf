/*
 * Public hook that plays the assigned particle effect, doing nothing when none is set.
 */
using UnityEngine;

public class ParticlesInAnimation : MonoBehaviour
{
	[SerializeField] private ParticleSystem _effect;

	public void PlayEffect()
	{
		if(_effect!=null)
			_effect.Play();
	}
}
