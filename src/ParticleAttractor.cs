using DG.Tweening;
using UnityEngine;

/// <summary>
/// A handful of coins that fly from one world position to another: a reward to the coin counter,
/// or coins paid from the counter to what they bought. The coins are scene objects, inactive
/// while idle.
/// </summary>
public class ParticleAttractor : MonoBehaviour
{
	[SerializeField]
	private Transform[] particles;

	/// <summary>
	/// Flight time of one coin, in seconds.
	/// </summary>
	[SerializeField]
	private float duration = 0.6f;

	/// <summary>
	/// Radius of the ring around the start that the coins leave from.
	/// </summary>
	[SerializeField]
	private float spread = 0.4f;

	/// <summary>
	/// Each coin leaves this much later than the one before.
	/// </summary>
	[SerializeField]
	private float delayStep = 0.04f;

	public void StartParticleAttraction(Vector3 from, Vector3 to)
	{
		for (int i = 0; i < particles.Length; i++)
		{
			Transform particle = particles[i];
			float radians = i * Mathf.PI * 2f / particles.Length;

			particle.DOKill();
			particle.position = from + new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f) * spread;
			particle.gameObject.SetActive(true);
			// The tween is tagged with the coin, so a new burst (DOKill above) cuts an old one short.
			DOTween.To(() => particle.position, x => particle.position = x, to, duration)
				.SetId(particle)
				.SetDelay(i * delayStep)
				.SetEase(Ease.InBack)
				.OnComplete(() =>
				{
					particle.gameObject.SetActive(false);
				});
		}
	}
}
