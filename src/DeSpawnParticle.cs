using UnityEngine;

public class DeSpawnParticle : MonoBehaviour {
	ParticleSystem _particle;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Fetched on enable because pooled objects are reactivated without running Start again.
	/// </summary>
	void OnEnable()
	{
		_particle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Returns itself to the pool once the particle system has finished.
		if(_particle.isStopped)
		{
			SimplePool.Despawn(this.gameObject);
		}
	}
}
