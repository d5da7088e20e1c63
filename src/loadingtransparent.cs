/*
 * Hides its own GameObject or loads the scene named "loading", depending on which method is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingtransparent : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
    void hideloading()
    {
        this.gameObject.SetActive(false);
    }
    void loadingscene()
    {
        SceneManager.LoadScene("loading");
    }
}
