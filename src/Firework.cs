using UnityEngine;

/// <summary>
/// Holds firework transforms set in the inspector; this class itself has no behaviour.
/// </summary>
public class Firework : MonoBehaviour {
	public Transform[] listfirework;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
