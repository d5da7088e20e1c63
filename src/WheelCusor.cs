using UnityEngine;

public class WheelCusor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Sets the world rotation every frame, which cancels any rotation inherited from the
        // parent.
        transform.eulerAngles = new Vector3 ( 0, 0 , 180.00f );
	}
}
