using UnityEngine;

public class movecuver : MonoBehaviour {
	
	float angle = 0f;
	float deltax = 0.12f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	
		// Angle steps 5 degrees per frame, so one wave lasts about 72 frames.
		angle = angle + 5;
		if (angle > 360)
		{
			angle = 0;
		}
	
		// Degrees are converted to radians. The vertical step swings between -0.3 and 0.3 while x
		// advances 0.12 each frame.
		transform.Translate(new Vector3 (deltax, 0.3f*Mathf.Sin(angle*(Mathf.PI*2)/360), 0));
	
	}
}
