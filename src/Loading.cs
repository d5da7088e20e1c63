/*
 * Removes every pooled gem and tile object from the scene, then starts loading the scene whose
 * build index is stored in the static scenenumber.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
    /// <summary>
    /// Build index to load. It defaults to -4, and Loadlevel skips loading unless the value is zero
    /// or more.
    /// </summary>
    public static int scenenumber=-4;

	void Start () {
     GameObject[] gems = GameObject.FindGameObjectsWithTag("gem1");
     for (int i = 0; i < gems.Length; i++)
     {
         SimplePool.Despawn(gems[i]);
     }
     GameObject[] tiles = GameObject.FindGameObjectsWithTag("tile");
     for (int i = 0; i < tiles.Length; i++)
     {
         SimplePool.Despawn(tiles[i]);
     }
     StartCoroutine(Loadlevel());
	}
    IEnumerator LoadLevelSync()
    {
        SceneManager.LoadScene(scenenumber);
        yield return null;

    }
    IEnumerator Loadlevel()
    {
        if(scenenumber>=0)
            SceneManager.LoadSceneAsync(scenenumber);
        yield return null;

    }
}
