/*
 * Despawns the object 0.7 seconds after each enable; OnEnable resets the countdown so reuse from
 * the pool works.
 */
using UnityEngine;

public class AutoDestroyParticle : MonoBehaviour 
{		
	private float timetodestroy=0.7f;
	
	void Start () {
		
		
	}
	
	void Update () {
		
		if(timetodestroy > 0)
		{
			timetodestroy-=Time.deltaTime;
		}
		else
		{
			SimplePool.Despawn(gameObject);
		}
	}
	
	void OnEnable()
	{
		timetodestroy=0.7f;
	}
}
