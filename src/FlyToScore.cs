/*
 * Drives the bonus display through GameManager's static flags. showcompletedone shows the score
 * and sets addingscore, which starts GameManager's bonus count. flydone hides the panel, sets the
 * Animator's "admob" to -4 and raises shownextlevel for GameManager's next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyToScore : MonoBehaviour {
    public GameObject score;
    public GameObject completetext;

    public GameObject pareent;
	// Use this for initialization
	void Start () {
        
	}

    void OnEnable()
    {
    }
    void showcompletedone()
    {
        GameManager.addingscore = true;
        score.SetActive(true);
        completetext.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
        
	}

    void flydone()
    {
        score.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 18);
        score.SetActive(false);
        pareent.SetActive(false);
        completetext.SetActive(true);
        GetComponent<Animator>().SetInteger("admob",-4);
        GameManager.addingscore = false;
        GameManager.shownextlevel = true;
    }

   
}
