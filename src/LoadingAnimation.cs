/*
 * Loads the scene at the static build index scenenumber asynchronously when StartLoadScene is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingAnimation : MonoBehaviour {

    public static int scenenumber;

	// Use this for initialization
	void Start () {
	
	}

    void StartLoadScene()
    {
        SceneManager.LoadSceneAsync(scenenumber);
    }
}
