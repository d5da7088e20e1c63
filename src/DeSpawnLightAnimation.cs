using UnityEngine;

public class DeSpawnLightAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Detached from its parent before returning to the pool so it does not stay under, or get
	/// destroyed with, the old parent.
	/// </summary>
	void DisableThisGameobject(){
        this.transform.parent = null;
		SimplePool.Despawn(gameObject);
	}
}
