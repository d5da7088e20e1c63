/*
 * Steps through a list of tutorial pages, where exactly one page is expected to be active, and
 * drives each page's Animator "tutnumber" parameter with its 1-based position. A single handler
 * takes string commands from buttons to open, close, go forward or go back. Forward and back wrap
 * around the ends of the list, and they do nothing if no page is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

    public GameObject TutorialMenu;

    public List<GameObject> listTutorial = new List<GameObject>();

    public GameObject next_tut;
    public GameObject pre_tut;
    public GameObject close_tut;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Accepts "nexttut", "pretut", "closetut" or "opentut"; any other string is ignored.
    /// </summary>
    public void TutClickEvent(string tutevent)
    {
        if (tutevent == "nexttut")
        {
            // Only the first active page found is acted on, because the loop breaks after one
            // change.
            for (int i = 0; i < listTutorial.Count; i++)
            {
                if (listTutorial[i].activeSelf)
                {
                    if (i < listTutorial.Count - 1)
                    {
                        listTutorial[i].SetActive(false);
                        // Resetting to 0 before setting the real number makes the Animator see a
                        // change on every visit; with four pages and page 1 active, page 2 shows
                        // with tutnumber 3.
                        listTutorial[i + 1].GetComponent<Animator>().SetInteger("tutnumber", 0);
                        listTutorial[i + 1].SetActive(true);
                        listTutorial[i + 1].GetComponent<Animator>().SetInteger("tutnumber",i +2);
                    }
                    else
                    {
                        // The last page wraps to the first page, which gets tutnumber 1.
                        listTutorial[i].SetActive(false);
                        listTutorial[0].GetComponent<Animator>().SetInteger("tutnumber", 0);
                        listTutorial[0].SetActive(true);
                        listTutorial[0].GetComponent<Animator>().SetInteger("tutnumber", 1);
                    }
                    break;
                }
            }
        }
        else if (tutevent == "pretut")
        {
            Debug.Log("pretut");
            for (int i = 0; i < listTutorial.Count; i++)
            {
                if (listTutorial[i].activeSelf)
                {
                    if (i != 0)
                    {
                        listTutorial[i].SetActive(false);
                        listTutorial[i - 1].GetComponent<Animator>().SetInteger("tutnumber", 0);
                        listTutorial[i - 1].SetActive(true);
                        // Here i is the 1-based number of page i - 1; with page 2 active, page 1
                        // shows with tutnumber 2.
                        listTutorial[i - 1].GetComponent<Animator>().SetInteger("tutnumber", i );
                    }
                    else
                    {
                        listTutorial[i].SetActive(false);
                        // The first page wraps to the last page, whose number equals the list
                        // count.
                        listTutorial[listTutorial.Count -1].GetComponent<Animator>().SetInteger("tutnumber", 0);
                        listTutorial[listTutorial.Count - 1].SetActive(true);
                        listTutorial[listTutorial.Count - 1].GetComponent<Animator>().SetInteger("tutnumber", listTutorial.Count);
                    }
                    break;
                }
            }        
        }
        else if ( tutevent == "closetut")
        {
            for (int i = 0; i < listTutorial.Count; i++)
            {
                if (listTutorial[i].activeSelf)
                {
                    listTutorial[i].SetActive (false);
                    break;
                }
            }

            // Hides the menu and all three buttons after hiding the active page.
            TutorialMenu.SetActive(false);
            next_tut.SetActive(false);
            pre_tut.SetActive(false);
            close_tut.SetActive(false);
        }
        else if ( tutevent == "opentut")
        {
            TutorialMenu.SetActive(true);
            next_tut.SetActive(true);
            pre_tut.SetActive(true);
            close_tut.SetActive(true);
            // Shows the first page without hiding any other page, so it expects none to be active.
            listTutorial[0].SetActive(true);
            listTutorial[0].GetComponent<Animator>().SetInteger("tutnumber",1);
        }
    }
}
