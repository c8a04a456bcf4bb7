using UnityEngine;

/// <summary>
/// The effect shown when the racer picks something up (coin, prop): its particles and animation play again from the start.
/// </summary>
public class GameGetPropEffectController : MonoBehaviour
{
	public void PlayEffct()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Stop();
			particle.Clear();
			particle.Play();
		}
		foreach (Animation animation in GetComponentsInChildren<Animation>())
		{
			animation.Stop();
			animation.Play();
		}
	}
}
