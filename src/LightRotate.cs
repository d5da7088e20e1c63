using UnityEngine;

public class LightRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () { 
        // Rotates a fixed amount per frame, so spin speed follows frame rate.
        transform.Rotate(0, 0, -2.5f);  
	}
}
