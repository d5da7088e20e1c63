using UnityEngine;

public class LightTest : MonoBehaviour {
	
	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Four degrees per frame around a fixed point, so the speed follows the frame rate.
		transform.RotateAround (new Vector3 (1.2f, 1.2f, -0.5f), Vector3.forward, 4);
		// The tilt swings between -5 and 15 degrees.
		target.localEulerAngles = new Vector3 (Mathf.Sin (Time.realtimeSinceStartup) * 10 + 5, 0, 0);
	}
}
