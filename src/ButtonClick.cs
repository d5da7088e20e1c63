using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonClick : MonoBehaviour
{
    private AudioSource Bg_music;
    public bool home;

    public GameObject menuPause;
    public GameObject menuRestart;
    public GameObject menuExit;
    public GameObject menuRank;
    public GameObject menuRate;
    public GameObject menuSelect;
    public GameObject menuMoreGame;
    public GameObject circleloading;
    public GameObject install_button;
    public GameObject DialogPuchaser;

    public GameObject menuNextLevel;
    public GameObject off_music;
    public GameObject off_sound;
    public GameObject rankfree;
    public GameObject rankmarathon;
    public Button tabfree;
    public Button tabmarathon;
    public static bool offmusic;
    public static bool offsound;
    public Text[] rank_score;
    public Text[] rank_score_marathon;

    public AudioSource bg1;
    public AudioSource bg2;
    public AudioSource bg3;

    private bool autoclose;    

    public void ClickString(string clickname)
    {
        if (clickname == "okdialog")
        {
            DialogPuchaser.SetActive(false);
        }
        
        if (clickname == "moregame")
        {            
            #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
            jc.CallStatic("newMore");
            #endif
        }
        if (clickname == "clickothergame")
        {
            if(JsonParse.loaded_image)
            {
                Debug.Log("moregame");
                menuMoreGame.SetActive(false);
                #if UNITY_ANDROID
                AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
                jc.CallStatic("newMore");
                #endif
            }            
        }
        if (clickname == "closemoregame")
        {
            menuMoreGame.SetActive(false);
            circleloading.SetActive(false);
        }
        if (clickname == "tabfree")
        {
            rankfree.SetActive(true);
            rankmarathon.SetActive(false);
            tabmarathon.GetComponent<Image>().color = new Color32(189, 189, 189, 255);
            tabfree.GetComponent<Image>().color = Color.white;
        }
        if (clickname == "tabmarathon")
        {
            rankfree.SetActive(false);
            rankmarathon.SetActive(true);
            tabfree.GetComponent<Image>().color = new Color32(189, 189, 189, 255);
            tabmarathon.GetComponent<Image>().color = Color.white;
        }
        if (clickname == "play")
        {
            menuSelect.SetActive(true);
        }
        if (clickname == "free")
        {
            GameManager.selectfree = true;
            Loading.scenenumber = 1;
            SceneManager.LoadScene(3);
        }
        if (clickname == "marathon")
        {
            GameManager.selectfree = false;
            Loading.scenenumber = 2;
            SceneManager.LoadScene(3);
        }
        if (clickname == "closeselect")
        {
            menuSelect.SetActive(false);
        }
        if (clickname == "nextlevel")
        {
            GameManager.startnextlevel = true;
            menuNextLevel.SetActive(false);
        }
        if (clickname == "tryagain")
        {
            GameManager.Score_temp = 0;
            Loading.scenenumber = Application.loadedLevel;
            SceneManager.LoadScene(3);
        }
        if (clickname == "pause")
        {
            if (offmusic)
            {
                off_music.SetActive(true);
            }
            else off_music.SetActive(false);
            if (offsound)
            {
                off_sound.SetActive(true);
            }
            else off_sound.SetActive(false);
            
            menuPause.SetActive(true);            
        }
        if (clickname == "home")
        {
            Loading.scenenumber = 0;
            SceneManager.LoadScene(3);
        }
        if (clickname == "restart")
        {            
            menuRestart.SetActive(true);
            menuPause.SetActive(false);
        }
        if (clickname == "closepause")
        {
            menuPause.GetComponent<Animator>().SetBool("show", false);
            menuPause.SetActive(false);
            Time.timeScale = 1f;
        }
        if (clickname == "quit")
        {            
            menuExit.SetActive(true);
            menuPause.SetActive(false);
        }
        if (clickname == "yes_restart")
        {            
            #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
            jc.CallStatic("newShowAd", "yes_restart");
            #endif
            Loading.scenenumber = Application.loadedLevel;
            SceneManager.LoadScene(3);
            GameManager.Score_temp = 0;            
        }
        if (clickname == "no_restart")
        {                     
            menuRestart.SetActive(false);
            Time.timeScale = 1f;
        }
        if (clickname == "yes_quit")
        {
            Time.timeScale = 1f;            
            if (GameManager.selectfree)
            {
                int rank;
                for (rank = 0; rank < 10; rank++)
                {
                    if (GameManager.Score_temp == PlayerPrefs.GetInt("rank" + rank))
                    {
                        break;
                    }
                    
                    if(GameManager.Score_temp > PlayerPrefs.GetInt("rank"+rank))
                    {
                        List<int> lowerranks = new List<int>();
                        for (int a = rank; a < 10 - 1; a++)
                        {
                            lowerranks.Add(PlayerPrefs.GetInt("rank" + a));
                        }
                        for (int b = rank + 1; b < 10; b++)
                        {
                            PlayerPrefs.SetInt("rank" + b, lowerranks[b - rank - 1]);
                        }
                        PlayerPrefs.SetInt("rank" + rank, GameManager.Score_temp);
                        break;
                    }
                }
            }
            else
            {
                int rank;
                for (rank = 0; rank < 10; rank++)
                {
                    if (GameManager.Score_temp == PlayerPrefs.GetInt("rankm" + rank))
                    {
                        break;
                    }

                    if (GameManager.Score_temp > PlayerPrefs.GetInt("rankm" + rank))
                    {
                        List<int> lowerranks = new List<int>();
                        for (int a = rank; a < 10 - 1; a++)
                        {
                            lowerranks.Add(PlayerPrefs.GetInt("rankm" + a));
                        }
                        for (int b = rank + 1; b < 10; b++)
                        {
                            PlayerPrefs.SetInt("rankm" + b, lowerranks[b - rank - 1]);
                        }
                        PlayerPrefs.SetInt("rankm" + rank, GameManager.Score_temp);
                        break;
                    }
                }
            }            
            Loading.scenenumber = 0;
            SceneManager.LoadScene(3);
        }
        if (clickname == "no_quit")
        {
            Time.timeScale = 1f;
            menuExit.SetActive(false);
        }
        if (clickname == "click_music")
        {
            if (off_music.activeSelf)
            {
                off_music.SetActive(false);
                offmusic = false;
                PlayerPrefs.SetInt("offmusic", 0);
                Bg_music.Play();
            }
            else
            {
                off_music.SetActive(true);
                offmusic = true;
                PlayerPrefs.SetInt("offmusic", 1);
                Bg_music.Stop();
            }
        }
        if (clickname == "click_sound")
        {
            if (off_sound.activeSelf)
            {
                off_sound.SetActive(false);                
                offsound = false;
                PlayerPrefs.SetInt("offsound", 0);
            }
            else
            {
                off_sound.SetActive(true);                
                offsound = true;
                PlayerPrefs.SetInt("offsound", 1);
            }
        }
        if (clickname == "rank")
        {
            menuRank.SetActive(true);
            rankfree.SetActive(true);
            rankmarathon.SetActive(false);
            tabmarathon.GetComponent<Image>().color = new Color32(189, 189, 189, 255);
            tabfree.GetComponent<Image>().color = Color.white;
        }
        if (clickname == "ok_rank")
        {
            menuRank.SetActive(false);
        }
        if (clickname == "okrate")
        {
            #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
            jc.CallStatic("newRate");
            #endif
            PlayerPrefs.SetInt("israte", 1);            
        }
        if (clickname == "norate")
        {
            SaveMusicVolume();
            Application.Quit();            
        }
    }
	void Start ()
    {
        //Random Bg Music
        int a = UnityEngine.Random.Range(0, 3);
        if(a==0)
        {
            Bg_music = bg1;
        }
        else if(a==1)
        {
            Bg_music = bg2;
        }
        else Bg_music = bg3;

        if (PlayerPrefs.GetInt("offmusic") == 1)
        {
            offmusic = true;
        }
        else
        {
            offmusic = false;
            PlayerPrefs.SetInt("offmusic", 0);
        }
        if (PlayerPrefs.GetInt("offsound") == 1)
        {
            offsound = true;
        }
        else
        {
            offsound = false;
            PlayerPrefs.SetInt("offsound", 0);
        }
        Time.timeScale = 1f;
        if (home)
        {
            GameObject[] alljewel = GameObject.FindGameObjectsWithTag("gem");
            foreach (GameObject obj in alljewel)
            {
                Destroy(obj);
            }
            for (int i = 0; i < 10; i++)
            {
                rank_score[i].text = String.Format("{0:n0}", PlayerPrefs.GetInt("rank" + i));
            }
            for (int i = 0; i < 10; i++)
            {
                rank_score_marathon[i].text = String.Format("{0:n0}", PlayerPrefs.GetInt("rankm" + i));
            }
        }         
        if (offmusic)
        {
            off_music.SetActive(true);
        }
        else
        {
            off_music.SetActive(false);
            Bg_music.Play();
        }
        if (offsound)
        {
            off_sound.SetActive(true);
        }
        else off_sound.SetActive(false);
	}

    private void SaveMusicVolume()
    {
        if (offmusic)
        {
            PlayerPrefs.SetInt("offmusic", 1);
        }
        else
        {
            PlayerPrefs.SetInt("offmusic", 0);
        }
        if (offsound)
        {
            PlayerPrefs.SetInt("offsound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("offsound", 0);
        }
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (home)
            {
                #if UNITY_ANDROID
                if (PlayerPrefs.GetInt("israte") != 1)
                {
                    if (menuRank.activeSelf)
                    {
                        menuRank.SetActive(false);
                    }
                    else if (menuSelect.activeSelf)
                    {
                        menuSelect.SetActive(false);
                    }
                    else if (menuRate.activeSelf)
                    {
                        SaveMusicVolume();
                        if (!Application.isShowingSplashScreen)
                        {
                            Application.Quit();
                        }
                    }
                    else menuRate.SetActive(true);
                }
                else
                {
                    if (menuRank.activeSelf)
                    {
                        menuRank.SetActive(false);
                    }
                    else if (menuSelect.activeSelf)
                    {
                        menuSelect.SetActive(false);
                    }
                    else
                    {
                        SaveMusicVolume();
                        if (!Application.isShowingSplashScreen)
                        {
                            Application.Quit();
                        }
                    }
                }
                if (menuMoreGame.activeSelf)
                {
                    menuMoreGame.SetActive(false);
                    circleloading.SetActive(false);
                }
                #else
                    if (menuRank.activeSelf)
                    {
                        menuRank.SetActive(false);
                    }
                    else if (menuSelect.activeSelf)
                    {
                        menuSelect.SetActive(false);
                    }
                    else
                    {
                        SaveMusicVolume();
                        Application.Quit();
                    }
                #endif
            }
            else 
            {
                if (menuPause.activeSelf)
                {
                    menuPause.SetActive(false);
                    Time.timeScale = 1f;
                }
                else if(!menuExit.activeSelf)
                {
                    if (!GameManager.isadding)
                    {
                        if(menuNextLevel==null || !menuNextLevel.activeSelf)
                        {
                            menuPause.SetActive(true);
                        }                        
                    }                    
                }                
            }
        }

        //Random BG Music
        if (!offmusic && !Bg_music.isPlaying)
        {
            int a = UnityEngine.Random.Range(0, 3);
            if (a == 0)
            {
                Bg_music = bg1;
            }
            else if (a == 1)
            {
                Bg_music = bg2;
            }
            else Bg_music = bg3;
            Bg_music.Play();
        }
	}
}
