/*
 * Plays the sound whenever the pooled object is enabled, then despawns it once playback has
 * stopped.
 */
using UnityEngine;

public class AudioAutoDestroy : MonoBehaviour {

	public AudioSource audioSource;
	
	public bool startPlay;

	// Update is called once per frame
	void Update () {
		if(startPlay) {
			audioSource.Play();
			startPlay = false;
		}
	
		if(!audioSource.isPlaying)
		{
		   		
		    SimplePool.Despawn(gameObject);
		}
	
	}

	void OnEnable()
	{
		startPlay = true;
	}
}
