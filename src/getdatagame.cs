using UnityEngine;

/// <summary>
/// Loads saved game data in Awake so that Start methods in the same scene already see it.
/// </summary>
public class getdatagame : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        SaveAndLoadGame.GetGameData();
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
