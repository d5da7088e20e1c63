/*
 * Lets a tutorial object hide itself by deactivating its own GameObject through AutoDisableTut.
 */
using UnityEngine;

public class ShowTutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void AutoDisableTut()
	{
		this.gameObject.SetActive (false);
	}
}
