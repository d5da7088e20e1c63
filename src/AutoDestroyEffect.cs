/*
 * Replays the default animation from its first frame on each enable; destroydelay despawns the
 * object 1.3 seconds after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroyEffect : MonoBehaviour {

		
	void destroy()
	{
		SimplePool.Despawn(gameObject);
	}

	IEnumerator destroydelay()
	{
		yield return new WaitForSeconds(1.3f);
		SimplePool.Despawn(this.gameObject);
	}	
	
	void ReShow()
	{

	}

	void OnEnable()
	{
		GetComponent<Animator>().Play("default",0,0);
	}

}
