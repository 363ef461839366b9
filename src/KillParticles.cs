/*
 * Destroys this object once its particle system has no live particles left.
 */
using UnityEngine;

[System.Serializable()]
public class KillParticles : MonoBehaviour
{
	private ParticleSystem ps;

	public virtual void Start ()
	{
		ps = GetComponent<ParticleSystem> ();
	}

	public virtual void Update ()
	{
		if (ps && !ps.IsAlive ()) {
			Destroy (gameObject);
		}
	}
}
