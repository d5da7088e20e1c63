using UnityEngine;

public class DontDestroyGameobject : MonoBehaviour {

	/// <summary>
	/// Keeps this object alive across scene loads.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(this.gameObject);
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
