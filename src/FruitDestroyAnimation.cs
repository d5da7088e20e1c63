/*
 * Shrinks the object, then destroys it, once DestroyFruit is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitDestroyAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator DestroyScaleAnimation()
    {
        // Takes 0.1 off x and y each frame, so from scale 1 the object is gone after about nine
        // frames.
        while (transform.localScale.x > 0.1f)
        {
            transform.localScale -= new Vector3(0.1f, 0.1f, 0);
            yield return null;
        }
        
        Destroy(this.gameObject);
    }
    public void DestroyFruit()
    {
        StartCoroutine(DestroyScaleAnimation());
    }
}
