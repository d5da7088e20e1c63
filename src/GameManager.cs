/*
 * Runs the score, the level countdown, level-to-level progress and a top-ten rank table kept in
 * PlayerPrefs as rankm0 to rankm9. When the Score setter sees the level requirement met, it stops
 * the countdown. FixedUpdate waits for the grid to settle and sets movedowndone. Update then shows
 * the bonus panel and counts the bonus once addingscore is set. The shownextlevel flag leads to
 * ShowNextLevel, which pays the bonus, and startnextlevel clears the board and loads the next
 * entry of listLevel. These steps pass control through static flags, which other scripts can also
 * read and set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Per-level settings: the countdown in seconds and the score needed within that level.
/// </summary>
[Serializable]
public class Levelinfo
{
    public int time;
    public int requirescore;
}
public class GameManager : MonoBehaviour {
    public Text Score_text;
    public Text minute_text;
    public Text seconds_text;
    public Text current_score_text;
    public Text require_score_text;
    public Text nextlevel_text;
    public Text gameoverscore_text;
    public Text youwinscore_text;
    public Text currentlevel_text;
    public Text score_bonus;
    public GameObject MenuNextLevel;
    public GameObject MenuGameOver;
    public GameObject MenuYouWin;
    public GameObject FlyBonusScore;
    public GameObject NoPossible;
    int score = 0;

    float oneseconnds = 1f;
    float timedelay = 0.3f;
    float timeaddbonus = 0.02f;

    int time;
    /// <summary>
    /// Mirrors score for the game-over text, the win text and the rank table.
    /// </summary>
    public static int Score_temp;
    public static bool is_move_down;
    public static bool selectfree;
    public static bool startnextlevel;
    public static bool startcountdown;
    public static bool movedowndone;
    public static bool shownextlevel;
    public static bool isadding;
    public static bool addingscore;
    public List<Levelinfo> listLevel;
    Levelinfo currentLevel;
    int poscurrentlevel =0;
    int score_on_current_level = 0;
    int scorelastlevel = 0;
    public AudioSource waringsound;
    public AudioSource addingsound;
    public GameObject adMobObject;

    bool startcheckmovedone;
    bool completecurrentlevel;
    int totalbonusScore;
    public GameObject griManager;
    GridManager _grimanager;
    public bool home;
    int bonusseconds = 1;
    // Properties
    public int Score
    {
        get { return score; }
        set { 
            score = value;
            Score_temp = score;
            Score_text.text = score.ToString();
            if(!selectfree){
                // The per-level score is the total minus the total at the level's start. D4 pads
                // it, so 37 shows as "0037".
                score_on_current_level = score - scorelastlevel;
                current_score_text.text = string.Format("{0:D4}", score_on_current_level);
                // Meeting the requirement stops the countdown and records the remaining seconds as
                // the bonus, later paid at ten points each.
                if(score_on_current_level >= currentLevel.requirescore){
                    startcountdown = false;
                    startcheckmovedone = true;
                    completecurrentlevel = true;
                    totalbonusScore = TIME; 
                }
            }   
        }
    }

    public int TIME
    {
        get { return time; }
        set { 
            time = value;
            minute_text.text = string.Format("{0:D2}", time / 60);
            // time - time/60*60 is the remainder, so 125 seconds shows as "02" and "05".
            seconds_text.text = string.Format("{0:D2}", time - time / 60 * 60);
            
            if(time < 6 && !waringsound.isPlaying && !ButtonClick.offsound){
                waringsound.Play();
            }
            if(time <= 0){
                gameoverscore_text.text = Score_temp.ToString();
                // The rank insert runs only while the game-over menu is hidden, so later settings
                // at or below zero leave the table alone.
                if(!MenuGameOver.activeSelf){
                    // Ranks run best first, and missing keys read as 0. An equal score stops
                    // without inserting. Otherwise, at the first lower rank i, entries i to 8
                    // shift down one and rank 9 drops. With 500, 300, 100 and a score of 400, i is
                    // 1, 300 and 100 move to ranks 2 and 3, and 400 takes rank 1.
                    for (int i =0 ; i < 10 ; i++){
                        if(Score_temp == PlayerPrefs.GetInt("rankm" + i)){
                            break;
                        }
                        if(Score_temp > PlayerPrefs.GetInt("rankm" + i)){
                            List<int> lowerranks = new List<int>();
                            for (int j = i ; j < 9 ; j++){
                                lowerranks.Add(PlayerPrefs.GetInt("rankm" + j));
                            }
                            for (int j = i+1 ; j < 10 ; j++){
                                PlayerPrefs.SetInt("rankm" + j, lowerranks[j - i -1]);
                            }
                            PlayerPrefs.SetInt("rankm" + i, Score_temp);
                            break;
                        }
                    }
                }
                MenuGameOver.SetActive(true);
                // The interstitial shows unless the removeads preference is nonzero.
                if(PlayerPrefs.GetInt("removeads") == 0){
                    adMobObject.GetComponent<AdsMobManager>().ShowInterstitial();
                }
                waringsound.Stop();
            }
        }
    }
	// Use this for initialization
	void Awake () {
	}
	void Start () {
        startcountdown = false;
        is_move_down = false;
        score = 0;
        Score_temp = 0;
        Score_text.text = score.ToString();
       
        if (griManager != null){
            _grimanager = griManager.GetComponent<GridManager>();
        }
        // Static flags keep their values between scenes, so they are cleared here.
        addingscore = isadding = shownextlevel = movedowndone = false;
        FixedMultilScreen();
        is_move_down = false;
        // Level mode loads entry 0. Setting TIME through its property also fills the timer texts.
        if (!selectfree){
            isadding = false;
            shownextlevel = false;
            currentLevel = listLevel[poscurrentlevel];
            score_on_current_level = 0;
            scorelastlevel = 0;
            TIME = listLevel[poscurrentlevel].time;
            current_score_text.text = string.Format("{0:D4}", score_on_current_level);
            require_score_text.text = listLevel[poscurrentlevel].requirescore.ToString();
        }
    }

    /// <summary>
    /// Picks the camera size by aspect: 0.5625 gives 6.8, 0.667 gives 6.5 and 0.75 gives 6.13. At
    /// exactly 0.58, and between 0.63 and 0.65 or 0.68 and 0.7, the size is left unchanged.
    /// </summary>
    void FixedMultilScreen(){
        float aspect = (float)Screen.width/Screen.height;
        if(aspect < 0.58f){
            Camera.main.orthographicSize = 6.8f;
        }  
        if(aspect > 0.58f && aspect<0.63f){
            Camera.main.orthographicSize = 6.6f;
        }
        if(aspect >0.65f && aspect< 0.68f){
            Camera.main.orthographicSize = 6.5f;
        }
        if(aspect>0.7f){
            Camera.main.orthographicSize = 6.13f;
        }
    }
    // Update is called once per frame
    void Update () {
        if(!selectfree){
            // Clearing completecurrentlevel keeps FixedUpdate from raising movedowndone again.
            if (movedowndone){
                FlyBonusScore.SetActive(true);
                completecurrentlevel = false;
                isadding = true;
                // bonusseconds rises by one per 0.02 s tick, at most one tick per frame, and TIME
                // itself is left unchanged. With 45 seconds left it stops at 45 after 44 ticks,
                // showing "+450".
                if(addingscore){
                    // One second of bonus is added every 0.02 s; the display shows
                    // TIME-bonusseconds while the bonus text shows bonusseconds*10.
                    if(TIME-bonusseconds>0){
                        if(!ButtonClick.offsound && !addingsound.isPlaying){
                            addingsound.Play();
                        }
                        timeaddbonus -= Time.deltaTime;
                        if(timeaddbonus <= 0){
                            timeaddbonus = 0.02f;
                            bonusseconds++;
                            score_bonus.text ="+" + (bonusseconds * 10);
                            minute_text.text = string.Format("{0:D2}", (TIME-bonusseconds) / 60);
                            seconds_text.text = string.Format("{0:D2}", (TIME-bonusseconds) - (TIME-bonusseconds) / 60 * 60);
                        }
                    }else{
                        if(!ButtonClick.offsound){
                            addingsound.Stop();
                        }
                        // When counting ends, the Animator's "admob" becomes 1 or 0 depending on
                        // AdsMobManager.isShowBannerTop.
                        movedowndone = false;
                        addingscore = false;
                        if(AdsMobManager.isShowBannerTop){
                            FlyBonusScore.GetComponent<Animator>().SetInteger("admob",1);
                        }else{
                            FlyBonusScore.GetComponent<Animator>().SetInteger("admob",0);
                        }
                    }
                }
            }
            // The flag is cleared first so ShowNextLevel runs once.
            if (shownextlevel){
                shownextlevel = false;
                ShowNextLevel();
            }
            // A paused game (timeScale 0) silences the warning.
            if (Time.timeScale == 0){
                waringsound.Stop();
            }
            if (startnextlevel){
                // Destroys active objects with these five tags before resetmap rebuilds the grid.
                GameObject[] brick = GameObject.FindGameObjectsWithTag("brick");
                GameObject[] gem1 = GameObject.FindGameObjectsWithTag("gem1");
                GameObject[] tile = GameObject.FindGameObjectsWithTag("tile");
                GameObject[] jelly = GameObject.FindGameObjectsWithTag("jelly");
                GameObject[] box = GameObject.FindGameObjectsWithTag("box");
                for( int i = 0 ; i < brick.Length ; i++){
                    if(brick[i].activeSelf){
                        Destroy(brick[i]);
                    }
                }
                for( int i = 0 ; i < gem1.Length ; i++){
                    if(gem1[i].activeSelf){
                        Destroy(gem1[i]);
                    }
                }
                for( int i = 0 ; i < tile.Length ; i++){
                    if(tile[i].activeSelf){
                        Destroy(tile[i]);
                    }
                }
                for( int i = 0 ; i < jelly.Length ; i++){
                    if(jelly[i].activeSelf){
                        Destroy(jelly[i]);
                    }
                }
                for( int i = 0 ; i < box.Length ; i++){
                    if(box[i].activeSelf){
                        Destroy(box[i]);
                    }
                }
                _grimanager.resetmap();
                startnextlevel = false;
                // scorelastlevel takes the current total, so the per-level count restarts at zero.
                // ShowNextLevel shows the next-level menu only below index 19, so a full run uses
                // listLevel entries 0 to 19.
                poscurrentlevel ++;
                currentLevel = listLevel[poscurrentlevel];
                startcountdown =true;
                score_on_current_level = 0;
                scorelastlevel = Score;
                TIME = listLevel[poscurrentlevel].time;
                current_score_text.text = string.Format("{0:D4}", score_on_current_level);
                require_score_text.text = listLevel[poscurrentlevel].requirescore.ToString();
                is_move_down =false;
                isadding = false;
            }  
            if(startcountdown){
                // Each full second lowers TIME through its property, which refreshes the texts and
                // can trigger the warning or game over.
                oneseconnds -= Time.deltaTime;
                if(oneseconnds <= 0){
                    oneseconnds = 1f;
                    TIME-- ;
                }
            }
        }
    }

    void FixedUpdate(){
        if (!selectfree){
            if(completecurrentlevel){
                // The bonus waits until nothing moves down and the grid reports no match.
                if(!is_move_down && !_grimanager.matched){
                    movedowndone = true;
                }
            }
        }
        
    }
    void ShowNextLevel(){
        addingscore = isadding = shownextlevel = movedowndone = startcheckmovedone = completecurrentlevel = false;
        timeaddbonus = 0.02f;
        bonusseconds = 1;
        // Pays ten points per recorded second by writing the field directly. This skips the Score
        // setter's level check and per-level text.
        score = Score + totalbonusScore * 10;
        Score_temp = score;
        Score_text.text = score.ToString();
        // poscurrentlevel is the zero-based level just finished, so after index 0 the menu reads
        // "Level 2".
        if(poscurrentlevel<19){
            nextlevel_text.text = "Level " + (poscurrentlevel+2);
            currentlevel_text.text = (poscurrentlevel+2).ToString();
            MenuNextLevel.SetActive(true);
            if(NoPossible !=null && NoPossible.activeSelf){
                NoPossible.SetActive(false);
            }
            startcountdown = false;
            waringsound.Stop();
            if(PlayerPrefs.GetInt("removeads") == 0){
                adMobObject.GetComponent<AdsMobManager>().ShowInterstitial();
            }
        }else{
            youwinscore_text.text = Score_temp.ToString();
            if(!MenuYouWin.activeSelf){
                // Uses the same top-ten insert as game over, run only while the win menu is
                // hidden.
                for (int i =0 ; i < 10 ; i++){
                    if(Score_temp == PlayerPrefs.GetInt("rankm" + i)){
                        break;
                    }
                    if(Score_temp > PlayerPrefs.GetInt("rankm" + i)){
                        List<int> lowerranks = new List<int>();
                        for (int j = i ; j < 9 ; j++){
                            lowerranks.Add(PlayerPrefs.GetInt("rankm" + j));
                        }
                        for (int j = i+1 ; j < 10 ; j++){
                            PlayerPrefs.SetInt("rankm" + j, lowerranks[j - i -1]);
                        }
                        PlayerPrefs.SetInt("rankm" + i, Score_temp);
                        break;
                    }
                }
            }
            MenuYouWin.SetActive(true);
            startcountdown = false;
            waringsound.Stop();
        }
    }

}
