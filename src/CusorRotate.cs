using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CusorRotate : MonoBehaviour {
    IEnumerator _rotateup;
    IEnumerator _rotatedown;
    public bool StopThreatRotate;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Tilts 5 degrees per frame until about 30 degrees past the start angle, then starts the swing
    /// back.
    /// </summary>
    IEnumerator RotateUp()
    {
        StopThreatRotate = false;
        bool rotating = true;
        float anglemax = this.transform.eulerAngles.z + 30;
        while (rotating)
        {
            this.transform.Rotate(0, 0, 5);
            // eulerAngles.z wraps to 0..360, so a start angle near 360 makes anglemax unreachable
            // in that range.
            if (this.transform.eulerAngles.z > anglemax)
            {
                rotating = false;
            }
            yield return null;
        }
        _rotatedown = RotateDown();
        StartCoroutine(_rotatedown);
    }

    IEnumerator RotateDown()
    {
        bool rotating = true;
        while (rotating)
        {
            this.transform.Rotate(0, 0, -5);
            // Stops when near 0 degrees or just past it (wrapped to just under 360), or when
            // StopThreatRotate is set, and snaps the rotation exactly to zero.
            if (Mathf.Abs(this.transform.eulerAngles.z) < 2 || this.transform.eulerAngles.z > 180 || StopThreatRotate)
            {
                this.transform.rotation = Quaternion.Euler(0, 0, 0);
                rotating = false;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Both running coroutines are stopped first so a new trigger restarts the wobble instead of
    /// stacking two rotations.
    /// </summary>
    public void ThreatRotate()
    {
        if (_rotatedown != null)
        {
            StopCoroutine(_rotatedown);
        }
        if (_rotateup != null)
        {
            StopCoroutine(_rotateup);
        }
        _rotateup = RotateUp();
        StartCoroutine(_rotateup);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        ThreatRotate();
    }

}
