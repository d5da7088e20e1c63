using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class buttonclick3 : MonoBehaviour
{
    public bool home;
    public bool map;
    public GameObject loadingtp;
    public GameObject off_music;
    public GameObject off_sound;

    public AudioSource Bg_music;
    public GameObject MenuRate;
    public GameObject MenuRate2;
    public GameObject menuMoreGame;
    public GameObject circleloading;
    public GameObject install_button;
    public GameObject menuShopCoin;

    private bool closerate;

    //Animation Home
    public GameObject loadingleaf;

    public Text Logtxt;

    void Start()
    {
        Screen.SetResolution(Screen.width, Screen.height, true);
        Bg_music = GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>();
        Time.timeScale = 1f;
        if (home)
        {
            if (PlayerPrefs.GetInt("offmusic") == 1)
            {
                off_music.SetActive(true);
                ButtonClick.offmusic = true;
            }
            else
            {
                off_music.SetActive(false);
                if (!Bg_music.isPlaying)
                {
                    Bg_music.Play();
                }
                ButtonClick.offmusic = false;
            }
            if (PlayerPrefs.GetInt("offsound") == 1)
            {
                ButtonClick.offsound = true;
                off_sound.SetActive(true);
            }
            else
            {
                ButtonClick.offsound = false;
                off_sound.SetActive(false);
            }
        }
        else
        {
            DespawnJewel();
            if (MapManager.unlocknewlevel && UnityEngine.Random.Range(0,2)==0)
            {
                StartCoroutine(RadomShowRate());
            }            
        }
    }

    private void GetPackageName()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject appContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

        string packageName = appContext.Call<string>("getPackageName");

        if(Logtxt!=null)
        {            
            Logtxt.text = appContext.Call<string>("getPackageName");
        }
    }

    private void DespawnJewel()
    {
        //Collect All gems in scene and store all component in gems array
        GameObject[] gems = GameObject.FindGameObjectsWithTag("gem1");

        //loop
        for (int a = 0; a < gems.Length; a++)
        {
            SimplePool.Despawn(gems[a]);
        }

        GameObject[] tiles = GameObject.FindGameObjectsWithTag("tile");
        for (int a = 0; a < tiles.Length; a++)
        {
            SimplePool.Despawn(tiles[a]);
        }
    }

    public void ClickLikeUs()
    {
        SoundManager.PlaySound("click");
        AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
        jc.CallStatic("newRate");
    }

    IEnumerator RadomShowRate()
    {
        yield return new WaitForSeconds(5.5f);
        if (map && !menuShopCoin.activeSelf && !MapManager.menuis_showing && PlayerPrefs.GetInt("israted") == 0 && !closerate)
        {
            MapManager.menuis_showing = true;
            MenuRate2.SetActive(true);
        }
        yield return null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (home)
            {
                if (menuMoreGame.activeSelf)
                {
                    menuMoreGame.SetActive(false);
                    circleloading.SetActive(false);
                }
                else
                {
#if UNITY_ANDROID
                    AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
                    jc.CallStatic("newExit");
#endif
                }
            }
            else if(map && !menuShopCoin.activeSelf && !MapManager.menuis_showing)
            {
                //back to home
                if (PlayerPrefs.GetInt("israted") == 0 && !closerate)
                {
                    MapManager.menuis_showing = true;
                    MenuRate.SetActive(true);
                }
                else
                {
                    LoadingAnimation.scenenumber = 0;
                    loadingleaf.GetComponent<Animator>().SetBool("close", true);
                }
            }
        }
    }

    public void BackToHome()
    {
        //back to home
        if (PlayerPrefs.GetInt("israted") == 0 && !closerate)
        {
            MapManager.menuis_showing = true;
            MenuRate.SetActive(true);
        }
        else
        {
            LoadingAnimation.scenenumber = 0;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
        }
    }

    public void ClickEventByName(string name)
    {
        if(name=="play")
        {
            SoundManager.PlaySound("click");
            SaveAndLoadGame.GetGameData();
            LoadingAnimation.scenenumber = 2;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
        }
    }

    private void unlockalllevel()
    {
        for (int a = 0; a < 100; a++)
        {
            PlayerPrefs.SetInt("activelevel" + a, 1);
            PlayerPrefs.SetInt("totalstar" + a, 1);
        }
        PlayerPrefs.SetInt("activelevel100", 1);
        PlayerPrefs.SetInt("totalstar100", 0);
    }

    public void ButtonClickEvent(string clickname)
    {
        if (clickname == "click_music")
        {
            if (off_music.activeSelf)
            {
                off_music.SetActive(false);
                ButtonClick.offmusic = false;
                PlayerPrefs.SetInt("offmusic", 0);
                Bg_music.Play();
            }
            else
            {
                off_music.SetActive(true);
                ButtonClick.offmusic = true;
                PlayerPrefs.SetInt("offmusic", 1);
                Bg_music.Stop();
            }
            SoundManager.PlaySound("click");
        }
        if (clickname == "click_sound")
        {
            if (off_sound.activeSelf)
            {
                off_sound.SetActive(false);
                ButtonClick.offsound = false;
                PlayerPrefs.SetInt("offsound", 0);
            }
            else
            {
                off_sound.SetActive(true);
                ButtonClick.offsound = true;
                PlayerPrefs.SetInt("offsound", 1);
            }
            SoundManager.PlaySound("click");
        }
        else if (clickname == "okrate")
        {
            MapManager.menuis_showing = false;
            MenuRate.SetActive(false);
            MenuRate2.SetActive(false);
            PlayerPrefs.SetInt("israted", 1);

            #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
            jc.CallStatic("newRate");
            #endif
        }
        else if (clickname == "norate")
        {
            SoundManager.PlaySound("click");
            MapManager.menuis_showing = false;
            LoadingAnimation.scenenumber = 0;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
        }
        else if (clickname == "closerate")
        {
            SoundManager.PlaySound("click");
            LoadingAnimation.scenenumber = 0;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
            closerate = true;
        }
        else if (clickname == "closerate2")
        {
            SoundManager.PlaySound("click");
            MapManager.menuis_showing = false;
            MenuRate2.SetActive(false);
        }
        if (clickname == "moregame")
        {
            SoundManager.PlaySound("click");
            #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
            jc.CallStatic("newMore");
            #endif
        }
        if (clickname == "clickothergame")
        {
            if (JsonParse.loaded_image)
            {
                menuMoreGame.SetActive(false);
                #if UNITY_ANDROID
                AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");
                jc.CallStatic("newMore");
                #endif
            }
        }
        if (clickname == "closemoregame")
        {
            SoundManager.PlaySound("click");
            menuMoreGame.SetActive(false);
            circleloading.SetActive(false);
        }
    }
}
