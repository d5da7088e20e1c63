/*
 * Runs one level's play session. Inspector flags pick up to three of twelve goal kinds, and each
 * goal's count, along with the move count, time, and score, sits behind a property whose setter
 * refreshes its on-screen label. Start lays out the goal icons and texts and shows the move and
 * time counters. CheckLevelStatus chooses between bonus scoring, completion, offering extra moves
 * or seconds, and failure. LevelComplete stores stars and unlocks. String-keyed button handlers
 * drive the pause, replay, start, tutorial, quit and restart menus, toggling Time.timeScale and
 * static flags on GameManager. A start-of-level gift box can turn random plain tiles into special
 * ones once play starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;


public class LevelManager : MonoBehaviour
{

    public int targetScore;

    /// <summary>
    /// Static, so it outlives the scene. Start resets it to 0 and LevelComplete sets it to 1, 2 or
    /// 3. It stays 0 if the score never reached score1Star.
    /// </summary>
    public static int totalstaroflevel;

	public GameObject menuComplete;
	public GameObject menuFailed;
	public GameObject menuPause;
	public GameObject menuStart;
    public GameObject menuMoves;
    public GameObject menuTimes;
    public GameObject menuRewardvideo;
    public GameObject menuNoConection;
	public GameObject menuLoadingVideo;
    public GameObject menuQuit;
    public GameObject menuRestart;
    public GameObject menuShopItem;

    /// <summary>
    /// Counted from the allrequire flags in Start. SetStartLevelBegin only lays out goals when this
    /// is 1, 2 or 3. CheckLevelStatus treats the level as won when the number of finished goals
    /// equals this count.
    /// </summary>
    int totalrequire = 0; //get total array require

    /// <summary>
    /// Indexed by goal kind, in the same order as the countdown properties: 0 ice, 1 wood, 2
    /// spider, 3 to 8 Jewel1 to Jewel6, 9 fruits, 10 puzzle, 11 box jewel.
    /// </summary>
    public bool[] allrequire = new bool[12];  // 12 require type

    public Text[] optiontxt = new Text[3];

    public Image[] optionimage = new Image[3];

    public GameObject[] option = new GameObject[3];

    public Sprite[] allrequireimage = new Sprite[12];

    /// <summary>
    /// Remaining count for each goal kind, starting from the inspector value. A value of zero or
    /// less counts as finished in CheckLevelStatus and LevelFailed.
    /// </summary>
    public int[] totalrequireoption = new int[12]; 

    /// <summary>
    /// Filled only for active goal kinds in SetStartLevelBegin, where each entry points at one of
    /// the shared optiontxt labels. Entries for unused kinds stay null, so only the countdown
    /// property of a goal the level uses should be written.
    /// </summary>
    Text[] allrequiretxt = new Text[12];

    public GameObject[] ShowRequireMenu;
    public GameObject[] ShowRequireMenuFailed = new GameObject[3];

    public Image[] ShowRequireImage;
    public Image[] ShowRequireImageFailed = new Image[3];

    public Text[] ShowRequireTxt;
    public Text[] ShowRequireTxtFailed = new Text[3];

    /// <summary>
    /// Static. Start sets it false, and LevelFailed and LevelComplete set it true.
    /// </summary>
    public static bool endlevel;

    /// <summary>
    /// Decide which counters Start shows and which run-out rules CheckLevelStatus applies. Either
    /// flag, both, or neither can be set.
    /// </summary>
    public bool limitmove, limittime;

    /// <summary>
    /// One status icon per shown goal, filled in the same left-to-right order as the option slots.
    /// </summary>
    public Image[] requirestatus = new Image[3];
    public Sprite[] special_fruits = new Sprite[4];


    public Text currentleveltxt;

    private int totalmove;
    /// <summary>
    /// Unlike TimesCountDown, this setter never calls CheckLevelStatus. A negative value is stored,
    /// but the label keeps the last non-negative number.
    /// </summary>
    public int MovesCountDown
    {
        get
        {
            return totalmove;
        }
        set
        {
            totalmove = value;
            if (totalmove >= 0)
            {
                limitmovetxt.text = totalmove.ToString();
            }

        }


    }
    private int totaltime;

    private int score;

    public Text limitmovetxt;
    public Text limittimetxt;


    public Text scoretxt;
    public Text scorewintxt;

    public int score1Star;
    public int score2Star;
    public int score3Star;

    public GameObject starbar1;
    public GameObject starbar2;
    public GameObject starbar3;


    public GridManager _gridmanager;

    /// <summary>
    /// Set once every goal is met. It ends the countdown loop and blocks the Escape key pause in
    /// Update.
    /// </summary>
    bool completedlevel = false;

    public GameObject blackoverlay;

    /// <summary>
    /// The first time moves or time run out, CheckLevelStatus shows the reward menu and sets this
    /// flag. A later run-out goes to LevelFailed instead.
    /// </summary>
    bool ishowmenureward = false;

    /// <summary>
    /// Ends the CountDown1Second loop at its next check. CheckLevelStatus sets it when showing the
    /// reward menu, and tutClickEvent sets and clears it around tutorials.
    /// </summary>
    public bool StopTimeCountDown;
    /// <summary>
    /// Handle to the running countdown coroutine, so ContinuesCountDownTime can stop it before
    /// starting a new one.
    /// </summary>
    Coroutine countdown;

    /// <summary>
    /// Set in CheckLevelStatus to record which bonus the reward menu offers. When both limits ran
    /// out, both can be true at once.
    /// </summary>
    public bool bonusTime, bonusMoves;

    public Text RewardText;

    public Sprite complete, uncomplete;

    public GameObject loadingtp;

    public GameObject settinggameobject;

    /// <summary>
    /// Set only when the time goal is met with seconds left. While bonus scoring runs, it keeps the
    /// TimesCountDown setter from calling CheckLevelStatus again.
    /// </summary>
    bool addbonusscore = false;

    /// <summary>
    /// Becomes true on the "startplay" button. Until then, both the pause button and the Escape key
    /// are ignored.
    /// </summary>
    bool isplayinglevel = false;

	public GameObject GoogleAdsGameobject;

    /// <summary>
    /// Every write of zero or less triggers CheckLevelStatus, unless the grid is still resolving a
    /// match or bonus scoring has begun. For example, the countdown lowering 1 to 0 shows "0" and
    /// then runs the check in the same call.
    /// </summary>
    public int TimesCountDown
    {
        get
        {
            return totaltime;
        }
        set
        {
            totaltime = value;
            if (totaltime >= 0)
            {
                limittimetxt.text = totaltime.ToString();
            }
            if (totaltime <= 0)
            {
                if (!_gridmanager.matched&&!addbonusscore)
                {
                    CheckLevelStatus();
                }
            }
        }


    }

    public Button pausebutton;
    /// <summary>
    /// All twelve goal properties follow one pattern: store into the kind's slot of
    /// totalrequireoption and refresh the bound label when the value is zero or more. Below zero,
    /// the label keeps its last number.
    /// </summary>
    public int IceBlockCountDown
    {
        get
        {
            return totalrequireoption[0];
        }
        set
        {
            totalrequireoption[0] = value;
            if (totalrequireoption[0] >= 0)
            {
                allrequiretxt[0].text = totalrequireoption[0].ToString();
            }
        }


    }


    public int WoodBlockCountDown
    {
        get
        {
            return totalrequireoption[1];
        }
        set
        {
            totalrequireoption[1] = value;
            if (totalrequireoption[1] >= 0)
            {
                allrequiretxt[1].text = totalrequireoption[1].ToString();
            }
        }


    }

    public int SpiderBlockCountDown
    {
        get
        {
            return totalrequireoption[2];
        }
        set
        {
            totalrequireoption[2] = value;
            if (totalrequireoption[2] >= 0)
            {
                allrequiretxt[2].text = totalrequireoption[2].ToString();
            }
        }


    }

    public int Jewel1Countdown
    {
        get
        {
            return totalrequireoption[3];
        }
        set
        {
            totalrequireoption[3] = value;
            if (totalrequireoption[3] >= 0)
            {
                allrequiretxt[3].text = totalrequireoption[3].ToString();
            }
        }


    }


    public int Jewel2Countdown
    {
        get
        {
            return totalrequireoption[4];
        }
        set
        {
            totalrequireoption[4] = value;
            if (totalrequireoption[4] >= 0)
            {
                allrequiretxt[4].text = totalrequireoption[4].ToString();
            }
        }


    }

    public int Jewel3Countdown
    {
        get
        {
            return totalrequireoption[5];
        }
        set
        {
            totalrequireoption[5] = value;
            if (totalrequireoption[5] >= 0)
            {
                allrequiretxt[5].text = totalrequireoption[5].ToString();
            }
        }


    }

    public int Jewel4Countdown
    {
        get
        {
            return totalrequireoption[6];
        }
        set
        {
            totalrequireoption[6] = value;
            if (totalrequireoption[6] >= 0)
            {
                allrequiretxt[6].text = totalrequireoption[6].ToString();
            }
        }


    }

    public int Jewel5Countdown
    {
        get
        {
            return totalrequireoption[7];
        }
        set
        {
            totalrequireoption[7] = value;
            if (totalrequireoption[7] >= 0)
            {
                allrequiretxt[7].text = totalrequireoption[7].ToString();
            }
        }


    }

    public int Jewel6Countdown
    {
        get
        {
            return totalrequireoption[8];
        }
        set
        {
            totalrequireoption[8] = value;
            if (totalrequireoption[8] >= 0)
            {
                allrequiretxt[8].text = totalrequireoption[8].ToString();
            }
        }


    }

    /// <summary>
    /// Slot 9, described by SetRequireText as the "Bring down … cherry" goal.
    /// </summary>
    public int FruitsCountdown
    {
        get
        {
            return totalrequireoption[9];
        }
        set
        {
            totalrequireoption[9] = value;
            if (totalrequireoption[9] >= 0)
            {
                allrequiretxt[9].text = totalrequireoption[9].ToString();
            }
        }


    }

    /// <summary>
    /// Slot 10, shown as the "Solve … puzzle" goal.
    /// </summary>
    public int PuzzleCountdown
    {
        get
        {
            return totalrequireoption[10];
        }
        set
        {
            totalrequireoption[10] = value;
            if (totalrequireoption[10] >= 0)
            {
                allrequiretxt[10].text = totalrequireoption[10].ToString();
            }
        }


    }

    public int BoxJewelCountdown
    {
        get
        {
            return totalrequireoption[11];
        }
        set
        {
            totalrequireoption[11] = value;
            if (totalrequireoption[11] >= 0)
            {
                allrequiretxt[11].text = totalrequireoption[11].ToString();
            }
        }


    }


    /// <summary>
    /// Each star threshold is checked on its own, and bars are only ever switched on here. For
    /// example, with score1Star 1000 and score2Star 2000, setting 1500 shows bar 1 only, and a
    /// later 2100 adds bar 2.
    /// </summary>
    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            scoretxt.text = score.ToString();
            if (score >= score1Star)
            {
                starbar1.SetActive(true);
            }
            if (score >= score2Star)
            {
                starbar2.SetActive(true);
            }
            if (score >= score3Star)
            {
                starbar3.SetActive(true);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Counts active goal kinds. Because totalrequire starts at 0, this count must run exactly
        // once per scene.
        for (int i = 0; i < allrequire.Length; i++)
		{
			
			if(allrequire[i])
			{
			totalrequire++;
			}
		}
        // Both fields are static and keep values from the previous level, so they are reset on
        // every load.
        endlevel = false;
        totalstaroflevel = 0;

        // A single counter sits at x = -181. With both limits set, moves and time sit side by side
        // at -221 and -132. With neither flag set, no counter is shown.
        if (limitmove && !limittime)
        {
            menuMoves.SetActive(true);
            menuMoves.GetComponent<RectTransform>().anchoredPosition = new Vector2(-181, 576);
        }
        if (limittime && !limitmove)
        {
            menuTimes.GetComponent<RectTransform>().anchoredPosition = new Vector2(-181, 576);
            menuTimes.SetActive(true);
        }
        if (limitmove && limittime)
        {
            menuMoves.SetActive(true);
            menuTimes.SetActive(true);
            menuMoves.GetComponent<RectTransform>().anchoredPosition = new Vector2(-221, 576);
            menuTimes.GetComponent<RectTransform>().anchoredPosition = new Vector2(-132, 576);
        }


        // Must run before SetRequireOfLevel, because it binds the allrequiretxt labels that the
        // countdown setters write to.
        SetStartLevelBegin();


        SetRequireOfLevel();



        // ButtonclickEvent's "replay" case compares against this exact "LEVEL n" text.
        currentleveltxt.text = "LEVEL " + GridManager.LEVEL_SELECTED;
    }

    public GameObject giftbox, giftbox_image;
    public GameObject giftboxstartlevel;
    public GameObject giftbox_image2;

    public GameObject particleopenbox;

    public GameObject item_reward1, item_reward2;

    bool startmovereward = false;

    public GameObject loadingleaf;

    public GameObject Owlgameobject;
    public GameObject maincanvas;

    int totalrewardstar = 0; //get award star

    /// <summary>
    /// Started by CloseStartReward. After 0.3 seconds it places the gift box relative to
    /// giftbox_image2, scaled by grid width: width 8 gives a y offset of 1.2 and a scale of 8/13,
    /// about 0.62.
    /// </summary>
    public IEnumerator ShowmenuStart()
    {
        SoundManager.PlaySound("startlevel");
        blackoverlay.SetActive(true);
        menuStart.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        giftboxstartlevel.transform.position = giftbox_image2.transform.position + new Vector3(-0.5f, 1.2f * (_gridmanager.GridWidth / 8f), 0);
        giftboxstartlevel.transform.localScale = new Vector3(_gridmanager.GridWidth / 13f, _gridmanager.GridWidth / 13f, 1f);
        giftboxstartlevel.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("bound", -1);
        yield return null;
    }

    /// <summary>
    /// Walks the flags in index order and gives the k-th active goal to option slot k. Its x
    /// positions are 185 for one goal, 149 and 218 for two, and 124, 185 and 245 for three. It also
    /// enables the matching rows in the start and failed menus.
    /// </summary>
    void SetStartLevelBegin()
    {
        if (totalrequire == 1)
        {
            ShowRequireMenu[0].SetActive(true);

            ShowRequireMenuFailed[0].SetActive(true);
            for (int i = 0; i < allrequire.Length; i++)
            {

                if (allrequire[i])
                {
                    option[0].SetActive(true);
                    option[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(185, 589);
                    // Points the kind's label at this slot, so a later write to that kind's
                    // countdown property updates this option's text.
                    allrequiretxt[i] = optiontxt[0];
                    optionimage[0].sprite = allrequireimage[i];
                    SetRequireText(i, 0);
                    break;

                }


            }


        }
        else if (totalrequire == 2)
        {
            ShowRequireMenu[0].SetActive(true);
            ShowRequireMenu[1].SetActive(true);

            ShowRequireMenuFailed[0].SetActive(true);
            ShowRequireMenuFailed[1].SetActive(true);

            int i2 = 0;

            for (int i = 0; i < allrequire.Length; i++)
            {
                if (allrequire[i])
                {
                    if (i2 == 0)
                    {
                        option[0].SetActive(true);
                        option[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(149, 589);
                        allrequiretxt[i] = optiontxt[0];
                        optionimage[0].sprite = allrequireimage[i];
                        SetRequireText(i, 0);
                        i2++;
                    }
                    else if (i2 == 1)
                    {
                        option[1].SetActive(true);
                        option[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(218, 589);
                        allrequiretxt[i] = optiontxt[1];
                        optionimage[1].sprite = allrequireimage[i];
                        SetRequireText(i, 1);

                        // Stops after the second active kind, so that kind's slot is the last one
                        // filled.
                        break;
                    }


                }


            }


        }
        else if (totalrequire == 3)
        {
            ShowRequireMenu[0].SetActive(true);
            ShowRequireMenu[1].SetActive(true);
            ShowRequireMenu[2].SetActive(true);

            ShowRequireMenuFailed[0].SetActive(true);
            ShowRequireMenuFailed[1].SetActive(true);
            ShowRequireMenuFailed[2].SetActive(true);

            int i2 = 0;

            for (int i = 0; i < allrequire.Length; i++)
            {
                if (allrequire[i])
                {
                    if (i2 == 0)
                    {
                        option[0].SetActive(true);
                        option[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(124, 589);
                        allrequiretxt[i] = optiontxt[0];
                        optionimage[0].sprite = allrequireimage[i];
                        SetRequireText(i, 0);
                        i2++;
                    }
                    else if (i2 == 1)
                    {
                        option[1].SetActive(true);
                        option[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(185, 589);
                        allrequiretxt[i] = optiontxt[1];
                        optionimage[1].sprite = allrequireimage[i];
                        SetRequireText(i, 1);
                        i2++;
                    }
                    else if (i2 == 2)
                    {
                        option[2].SetActive(true);
                        option[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(245, 589);
                        allrequiretxt[i] = optiontxt[2];
                        optionimage[2].sprite = allrequireimage[i];
                        SetRequireText(i, 2);
                        i2++;
                        break;
                    }


                }


            }
        }
    }

    /// <summary>
    /// Picks wording by kind range. Kinds 0 to 2 use "Clear", 3 to 8 use "Collect … fruits", 9 is
    /// cherry, 10 is puzzle and 11 uses "Clear" again. Each text goes into both the start menu and
    /// the failed menu at posrequire. For example, kind 4 with 15 left gives "Collect  15 fruits".
    /// </summary>
    void SetRequireText(int i, int posrequire)
    {
        Sprite img;
        string text;

        if (i <= 2)
        {
            img = allrequireimage[i];

            ShowRequireImageFailed[posrequire].sprite = img;
            ShowRequireImage[posrequire].sprite = img;

            text = "Clear " + totalrequireoption[i] + " this block";
            ShowRequireTxtFailed[posrequire].text = text;
            ShowRequireTxt[posrequire].text = text;
        }
        else if (i <= 8)
        {
            img = allrequireimage[i];

            ShowRequireImageFailed[posrequire].sprite = img;
            ShowRequireImage[posrequire].sprite = img;

            text = "Collect  " + totalrequireoption[i]+" fruits";
            ShowRequireTxtFailed[posrequire].text = text;
            ShowRequireTxt[posrequire].text = text;
        }
        else if (i == 9)
        {
            img = allrequireimage[i];

            ShowRequireImageFailed[posrequire].sprite = img;
            ShowRequireImage[posrequire].sprite = img;

            text = "Bring down  " + totalrequireoption[i] + " cherry";
            ShowRequireTxtFailed[posrequire].text = text;
            ShowRequireTxt[posrequire].text = text;
        }
        else if (i == 10)
        {
            img = allrequireimage[i];

            ShowRequireImageFailed[posrequire].sprite = img;
            ShowRequireImage[posrequire].sprite = img;

            text = "Solve  " + totalrequireoption[i] + "  puzzle";
            ShowRequireTxtFailed[posrequire].text = text;
            ShowRequireTxt[posrequire].text = text;
        }
        else if (i == 11)
        {
            img = allrequireimage[i];

            ShowRequireImageFailed[posrequire].sprite = img;
            ShowRequireImage[posrequire].sprite = img;

            text = "Clear  " + totalrequireoption[i] + " this block";
            ShowRequireTxtFailed[posrequire].text = text;
            ShowRequireTxt[posrequire].text = text;
        }
    }

    /// <summary>
    /// Writes each active kind's starting count back through its own property. The value is
    /// unchanged, so the only effect is that the freshly bound label shows the count.
    /// </summary>
    void SetRequireOfLevel()
    {

        for (int i = 0; i < 12; i++)
        {
            
            if (allrequire[i])
            {
                switch (i)
                {
                    case 0:
                        {
                            IceBlockCountDown = totalrequireoption[i];
                        }
                        break;
                    case 1:
                        {
                            WoodBlockCountDown = totalrequireoption[i];
                        }
                        break;
                    case 2:
                        {
                            SpiderBlockCountDown = totalrequireoption[i];
                        }
                        break;

                    case 3:
                        {
                            Jewel1Countdown = totalrequireoption[i];
                        }
                        break;

                    case 4:
                        {
                            Jewel2Countdown = totalrequireoption[i];
                        }
                        break;
                    case 5:
                        {
                            Jewel3Countdown = totalrequireoption[i];
                        }
                        break;
                    case 6:
                        {
                            Jewel4Countdown = totalrequireoption[i];
                        }
                        break;
                    case 7:
                        {
                            Jewel5Countdown = totalrequireoption[i];
                        }
                        break;

                    case 8:
                        {
                            Jewel6Countdown = totalrequireoption[i];
                        }
                        break;

                    case 9:
                        {
                            FruitsCountdown = totalrequireoption[i];
                        }
                        break;
                    case 10:
                        {
                            PuzzleCountdown = totalrequireoption[i];
                        }
                        break;
                    case 11:
                        {
                            BoxJewelCountdown = totalrequireoption[i];
                        }
                        break;
                }
            }
        }
    }




    /// <summary>
    /// Only sets the Animator "state" to 1 and leaves the object active. The overlay is hidden even
    /// when the menu was already inactive.
    /// </summary>
    public void HideMenu(GameObject menugameobject)
    {
        blackoverlay.SetActive(false);
        if (menugameobject.activeSelf)
        {
            menugameobject.GetComponent<Animator>().SetInteger("state", 1);
        }


    }

    /// <summary>
    /// Shows the overlay and activates the menu only if it is inactive, so calling it again has no
    /// further effect.
    /// </summary>
    public void ShowMenu(GameObject menugameobject)
    {
        blackoverlay.SetActive(true);

        if (!menugameobject.activeSelf)
        {
            menugameobject.SetActive(true);

        }

    }


    /// <summary>
    /// Shows an interstitial ad if one has loaded, then opens the failed menu. Status icons are
    /// filled in the same flag order as the option slots, so icon k matches goal option k.
    /// </summary>
    public void LevelFailed()
    {
		if(GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().FullBannerLoaded)
		{
			GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}
        endlevel = true;
        menuFailed.SetActive(true);
        blackoverlay.SetActive(true);
        int k = 0;
        for(int i=0;i<allrequire.Length;i++)
        {
            if (allrequire[i])
            {
                if (totalrequireoption[i] <= 0)
                {
                    requirestatus[k].sprite = complete;
                }
                else
                {
                    requirestatus[k].sprite = uncomplete;
                }
                k++;
            }
        }
            
    }

    /// <summary>
    /// Stores stars and unlocks, then moves LEVEL_SELECTED on to the next level (up to 100). The
    /// "replay" button steps it back to the level won when the complete menu is shown.
    /// </summary>
    public void LevelComplete()
    {
        SoundManager.PlaySound("levelwin");
		if(GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().FullBannerLoaded)
		{
			GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}
       
        menuComplete.SetActive(true);
        blackoverlay.SetActive(true);
        scorewintxt.text = score.ToString();

        endlevel = true;
		// Picks the highest threshold reached. For example, with thresholds 1000, 2000 and 3000, a
		// score of 2500 gives 2 stars, and a score of 900 leaves the value at 0.
		if(score>=score3Star)
		{
			totalstaroflevel = 3;
		}
		else
			if(score>=score2Star)
		{
			totalstaroflevel = 2;
		}
		else
			if(score>=score1Star)
		{
			totalstaroflevel = 1;
		}
		//first time win
		if(PlayerPrefs.GetInt("activelevel"+(GridManager.LEVEL_SELECTED+1))==0)
		{

            GooglePlayGameService.PostingScore(GridManager.LEVEL_SELECTED+1);
       
            if (GridManager.LEVEL_SELECTED < 100)
            {
					MapManager.unlocknewlevel = true;
            }
			
		
				// Random.Range with integer bounds excludes the upper bound, giving 0 to 3, so the
				// gift box appears on one first win in four.
				if (Random.Range(0, 4) == 0)
				{
					giftbox_image.SetActive(true);
					giftbox.SetActive(true);

				// Only widths 7, 8 and 9 have a set position. Other widths keep the box where it
				// already was but still apply the scale.
				if (_gridmanager.GridWidth == 8)
				{
					giftbox.transform.position = new Vector3(1.73f, 0.4f, 0);
				}
				else if(_gridmanager.GridWidth==9)
				{
					giftbox.transform.position = new Vector3(2.05f, 0.4f, 0);
				}
				else if(_gridmanager.GridWidth==7)
				{
					giftbox.transform.position = new Vector3(1.7f, 0.4f, 0);
				}
				giftbox.transform.localScale = new Vector3(_gridmanager.GridWidth / 11f, _gridmanager.GridWidth / 11f, 1f);

                giftbox.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("bound", -1);

				}
		}
        // Unlocks and level advance stop at level 100. The best star count for the level just
        // played is kept either way.
        if (GridManager.LEVEL_SELECTED < 100)
        {       
			PlayerPrefs.SetInt("activelevel"+(GridManager.LEVEL_SELECTED+1),1);
        }
        // Keeps the best star count. For example, an earlier 3 is not replaced by a later 1.
        PlayerPrefs.SetInt("totalstar" + GridManager.LEVEL_SELECTED, Mathf.Max(totalstaroflevel, PlayerPrefs.GetInt("totalstar" + GridManager.LEVEL_SELECTED)));

        if (GridManager.LEVEL_SELECTED < 100)
        {
            GridManager.LEVEL_SELECTED++;
        }

        // Runs after LEVEL_SELECTED has moved on, so the data is saved with the advanced level.
        SaveAndLoadGame.SaveGameData();



    }
    /// <summary>
    /// Waits 0.4 seconds, then shows the start gift box at a scale of grid width / 10, which is 0.8
    /// for width 8.
    /// </summary>
    public IEnumerator RewardStartLevel()
    {
        yield return new WaitForSeconds(0.4f);
        giftboxstartlevel.SetActive(true);
        giftboxstartlevel.transform.localScale = new Vector3(_gridmanager.GridWidth / 10f, _gridmanager.GridWidth / 10f, 1f);
        giftboxstartlevel.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("bound", -1);
        yield return null;
    }

    /// <summary>
    /// After the open animation and effects, a roll of 0 to 3 gives one special item for rolls 0 to
    /// 2 (three in four) and two items for roll 3. totalrewardstar holds the number of items still
    /// in flight. MoveRewardToDestination counts it down, and ShowTutorial waits for it to reach 0.
    /// </summary>
    public IEnumerator ClickGiftBoxReward()
    {
        giftboxstartlevel.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("explore",1);
        giftbox_image2.SetActive(false);
        yield return new WaitForSeconds(0.5f);


        
        SoundManager.PlaySound("firework");
        SoundManager.PlaySound("openbox");

        particleopenbox.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        int randomreward = Random.Range(0,4);

        if (randomreward == 0 || randomreward == 1 || randomreward == 2)
        {
            totalrewardstar = 1;
            item_reward1.SetActive(true);
            item_reward1.transform.position = new Vector3(giftboxstartlevel.transform.position.x, giftboxstartlevel.transform.position.y + 0.3f, 0);
            item_reward1.transform.localScale = new Vector3(_gridmanager.GridWidth / 8f, _gridmanager.GridWidth / 8f, 1f);
            int randomspecial = Random.Range(0,4);
            item_reward1.GetComponent<SpriteRenderer>().sprite = special_fruits[randomspecial];

            // Candidate cells are plain tiles: TileType from 0 to 5 with no special applied.
            List<GridManager.XY> temp = new List<GridManager.XY>();

            for(int i=0;i<_gridmanager.GridWidth;i++)
            {
                for(int j=0;j<_gridmanager.GridHeight;j++)
                {

                    if (_gridmanager.Grid [i, j].TileType >= 0 && _gridmanager.Grid [i, j].TileType <= 5 && _gridmanager.Grid [i, j].special == GridManager.Special.None)
                    {
                        temp.Add(new GridManager.XY(i, j));
                    }
                }
            }

            // Needs at least one candidate cell, since temp[random] is read directly.
            int random = Random.Range(0, temp.Count);
            //fly to destination
            StartCoroutine(MoveRewardToDestination(temp[random].X, temp[random].Y, item_reward1, randomspecial));


        }
        else
        {
            totalrewardstar = 2;
            item_reward1.SetActive(true);
            item_reward1.transform.position = new Vector3(giftboxstartlevel.transform.position.x + 0.3f, giftboxstartlevel.transform.position.y + 0.35f, 0);
            item_reward1.transform.localScale = new Vector3(_gridmanager.GridWidth / 8f, _gridmanager.GridWidth / 8f, 1f);
            int randomspecial = Random.Range(0, 4);
            item_reward1.GetComponent<SpriteRenderer>().sprite = special_fruits[randomspecial];

            List<GridManager.XY> temp = new List<GridManager.XY>();

            for (int i = 0; i < _gridmanager.GridWidth; i++)
            {
                for (int j = 0; j < _gridmanager.GridHeight; j++)
                {

                    if (_gridmanager.Grid [i, j].TileType >= 0 && _gridmanager.Grid [i, j].TileType <= 5 &&  _gridmanager.Grid [i, j].special == GridManager.Special.None)
                    {
                        temp.Add(new GridManager.XY(i, j));
                    }
                }
            }

            int random1 = Random.Range(0, temp.Count);
            //fly to destination
            StartCoroutine(MoveRewardToDestination(temp[random1].X, temp[random1].Y, item_reward1, randomspecial));

            item_reward2.SetActive(true);
            item_reward2.transform.position = new Vector3(giftboxstartlevel.transform.position.x - 0.3f, giftboxstartlevel.transform.position.y + 0.35f, 0);
            item_reward2.transform.localScale = new Vector3(_gridmanager.GridWidth / 8f, _gridmanager.GridWidth / 8f, 1f);
            int random2 = Random.Range(0, temp.Count);
            // Re-rolls until the second item targets a different cell from the first. The loop
            // only ends when temp holds two or more cells.
            while (random2 == random1)
            {
                random2 = Random.Range(0, temp.Count);
            }
            int random3= Random.Range(0, 4);
            item_reward2.GetComponent<SpriteRenderer>().sprite = special_fruits[random3];

            StartCoroutine(MoveRewardToDestination(temp[random2].X, temp[random2].Y, item_reward2, random3));
        }


		if(GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().FullBannerLoaded)
		{
			GoogleAdsGameobject.GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}

    }

    public void ClickGiftBoxStartLevel()
    {
        StartCoroutine(ClickGiftBoxReward());
    }

    public void CloseStartReward()
    {
        giftboxstartlevel.SetActive(false);
        giftbox_image2.SetActive(false);
        StartCoroutine(ShowmenuStart());
    }

    /// <summary>
    /// Waits until "startplay" sets startmovereward, so items hover over the box until the player
    /// starts. It then flies the item at 4 world units per second to the cell's world position
    /// (grid index minus the Fixcenter offsets), snaps it once within 0.15, and applies the
    /// special.
    /// </summary>
    IEnumerator MoveRewardToDestination(int x,int y,GameObject _thisobject, int specialtype)
    {
        while (!startmovereward)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        giftboxstartlevel.SetActive(false);
        Vector3 _destination = new Vector3(x - GridManager.Fixcenter_x, y - GridManager.Fixcenter_y, 0);
        while (Vector2.Distance(_thisobject.transform.position, _destination) > 0.15f)
        {
            _thisobject.transform.position = Vector3.MoveTowards(_thisobject.transform.position, _destination, 4 * Time.deltaTime);
            yield return null;
        }
        _thisobject.transform.position = _destination;

        
        // specialtype 0, 1, 2 and 3 map to Horizontal, Vertical, Explosive and Color, and the
        // tile's sprite is swapped for that special's sprite from its TileControl.
        if (specialtype==0)
        {
            _gridmanager.Grid[x, y].special = GridManager.Special.Horizontal;
            _gridmanager.Grid[x, y].pre_blow_up = true;
            _gridmanager.Grid[x, y].GO.GetComponentInChildren<SpriteRenderer>().sprite=_gridmanager.Grid[x,y].TileControl._horizontal;
        }
        else
            if (specialtype == 1)
        {
            _gridmanager.Grid[x, y].special = GridManager.Special.Vertical;
            _gridmanager.Grid[x, y].pre_blow_up = true;
            _gridmanager.Grid[x, y].GO.GetComponentInChildren<SpriteRenderer>().sprite = _gridmanager.Grid[x, y].TileControl._vertical;
        }
        else
            if (specialtype == 2)
        {
            _gridmanager.Grid[x, y].special = GridManager.Special.Explosive;
            _gridmanager.Grid[x, y].pre_blow_up = true;
            _gridmanager.Grid[x, y].GO.GetComponentInChildren<SpriteRenderer>().sprite = _gridmanager.Grid[x, y].TileControl._explosive;
        }
        else
            if (specialtype == 3)
        {
            _gridmanager.Grid[x, y].special = GridManager.Special.Color;
            _gridmanager.Grid[x, y].pre_blow_up = true;
            _gridmanager.Grid[x, y].GO.GetComponentInChildren<SpriteRenderer>().sprite = _gridmanager.Grid[x, y].TileControl._color;

        }
        SoundManager.PlaySound("star");
        SimplePool.Spawn(_gridmanager.particlefruit, new Vector3(x- GridManager.Fixcenter_x, y- GridManager.Fixcenter_y,0), Quaternion.identity);

        _thisobject.SetActive(false);
        // Counts one item as landed, which eventually lets ShowTutorial continue.
        totalrewardstar--;
        yield return null;
    }


    /// <summary>
    /// Called when the time setter reaches zero, and presumably after moves or goals change. Goals
    /// are evaluated only while the limited counters are still zero or more. When every goal is
    /// met, the player either completes at once (no moves or seconds left) or gets bonus scoring
    /// first (some left). Otherwise a run-out first offers a reward menu and fails the level on the
    /// next run-out.
    /// </summary>
    public void CheckLevelStatus()
    {

        int countcomplete = 0;

		// For example, with moves only and totalmove 2, the goal check runs. With moves and time
		// both limited, it runs only while both are zero or more.
		if((limitmove && !limittime && totalmove>=0)||(!limitmove && limittime && totaltime>=0) || (limitmove && limittime && totalmove>=0 && totaltime >= 0))
		{
			
		for(int i=0;i<allrequire.Length;i++)
		{
			if(allrequire[i])
			{
				if(totalrequireoption[i]<=0)
				{
					countcomplete++;
				}

			
			}
			
			
		}
			if (countcomplete == totalrequire)
			{
                   completedlevel = true;
				if (limitmove)
				{
					if (totalmove == 0)
					{
                            // While special fruits remain on the grid they are destroyed first,
                            // and LevelComplete is not called in that case.
                            if (!_gridmanager.AvailableSpecialFruit)
                            {
                                LevelComplete();
                            }
                            else
                            {
                                _gridmanager.DestroySpecialFruits();
                            }
                            return;
					}
					
					else if (totalmove > 0)
					{
                        // Hides settings, disables pause, and sets the static LevelDone before
                        // starting the grid's bonus scoring for the leftover moves.
                        settinggameobject.SetActive(false);
                        pausebutton.interactable=false;
                        GridManager.LevelDone = true;
                        StartCoroutine (_gridmanager.AddLevelCompleteBonusScore());
                        return;
                    }
				}
				if (limittime)
				{
					if (totaltime <= 0)
					{
                            if (!_gridmanager.AvailableSpecialFruit)
                            {
                                LevelComplete();
                            }
                            else
                            {
                                _gridmanager.DestroySpecialFruits();
                            }
                            return;
					}
					else
						if (totaltime > 0)
					{
                        // Unlike the moves branch, this also sets addbonusscore, so the time
                        // setter stops calling back here during bonus scoring.
                        addbonusscore = true;
                        settinggameobject.SetActive(false);
                        pausebutton.interactable=false;
                        GridManager.LevelDone=true;
                        StartCoroutine(_gridmanager.AddLevelCompleteBonusScore());
                        return;
					}
				}
			}
		}
     
        // && binds tighter than ||, so this reads as "moves limited and used up, or time limited
        // and used up".
        if (limitmove && totalmove <= 0 || limittime && totaltime <= 0)
        {
            if (ishowmenureward==false)
            {
                if ((limitmove && !limittime)||(limitmove&&limittime && totalmove <= 0) )
                {
                    bonusMoves = true;
                    RewardText.text = "Free +3 moves";
                }

                // When both limits ran out, both flags are set and the text ends as the seconds
                // offer, because it is written second.
                if ((!limitmove && limittime)||(limitmove&&limittime && totaltime <= 0))
                {
                    bonusTime = true;
                    RewardText.text = "Free +20 seconds";
                }
                // Raises GameManager.isadding and stops the clock while the reward menu is open.
                GameManager.isadding = true;
                StopTimeCountDown = true;
                ShowMenu(menuRewardvideo);
                ishowmenureward = true;
            }
            else
            {
                // On a later run-out, failure waits while the grid is still resolving a match.
                if (!_gridmanager.matched)
                {
                    LevelFailed();
                }
            }
            
           


        }
      
    }
   
    /// <summary>
    /// The first four names form one else-if chain. The remaining checks are separate ifs, so each
    /// event string reaches exactly the block with its name.
    /// </summary>
    public void ButtonclickEvent(string eventname)
    {
        SoundManager.PlaySound("click");

        if(eventname=="back") //button back to map
        {

			// Calls a static method on an Android Java class through Unity's AndroidJavaClass
			// before leaving for the map.
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.velretro.comfo.Vistati");
			androidJavaClass.CallStatic("newShowAd", new object[]{"back"});       	
            maincanvas.GetComponent<Canvas>().sortingOrder = 99;
            // Restores normal time, since pausing sets Time.timeScale to 0.
            Time.timeScale = 1;
            LoadingAnimation.scenenumber = 2;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
            giftboxstartlevel.SetActive(false);
        }
        else
            if(eventname=="win") //level win back to map
        {
            maincanvas.GetComponent<Canvas>().sortingOrder = 99;
            LoadingAnimation.scenenumber = 2;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);
        }
        else
            if(eventname=="replay") //replay level
        {
            maincanvas.GetComponent<Canvas>().sortingOrder = 99;
            // LevelComplete has advanced LEVEL_SELECTED unless the level won was 100, so replaying
            // from the win menu steps it back to the level shown as played.
            if (menuComplete.activeSelf==true && currentleveltxt.text != "LEVEL " + GridManager.LEVEL_SELECTED)
            {
                GridManager.LEVEL_SELECTED--;
            }
            // Returns every object tagged "gem1" or "tile" to SimplePool before the scene is
            // loaded again.
            GameObject[] gem = GameObject.FindGameObjectsWithTag("gem1");
            for (int i = 0; i < gem.Length; i++)
            {
                SimplePool.Despawn(gem[i]);
            }
            GameObject[] tiles = GameObject.FindGameObjectsWithTag("tile");
            for (int i = 0; i < tiles.Length; i++)
            {
                SimplePool.Despawn(tiles[i]);
            }

            
            Time.timeScale = 1;
            // Application.loadedLevel is the current scene's index, so replay loads this same
            // scene.
            LoadingAnimation.scenenumber = Application.loadedLevel;
            loadingleaf.GetComponent<Animator>().SetBool("close", true);


        }
        else
            if(eventname=="continues") //continue level
        {
            HideMenu(menuPause);
            blackoverlay.SetActive(false);
            Time.timeScale = 1;
        }
        // The clock starts here, not in Start, so time does not run while the start menu is open.
        if (eventname == "startplay") //start play
        {
            giftboxstartlevel.SetActive(false);
            // Releases any reward coroutines waiting in MoveRewardToDestination.
            startmovereward = true;
            
			isplayinglevel=true;
            if (limittime)
            {
                ContinuesCountDownTime();
            }
            // Tutorial levels are 1 to 4, 16 and 18. For levels 4 and below, the tutorial
            // coroutine starts even when no panel matches.
            if (GridManager.LEVEL_SELECTED <= 4 || GridManager.LEVEL_SELECTED == 16 || GridManager.LEVEL_SELECTED == 18)
            {
                StartCoroutine(ShowTutorial());
            }
			GameManager.is_move_down=false;
            menuStart.GetComponent<Animator>().SetInteger("state", 1);
            blackoverlay.SetActive(false);
        }
        if (eventname == "skiptut") //skip tutorial
        {
            Owlgameobject.GetComponent<Animator>().SetBool("fly", true);
            // Mapping to listTutorial: levels 1 to 4 use slots 0 to 3, level 16 uses slot 4, and
            // level 18 uses slot 5. ShowTutorial uses the same mapping.
            if (GridManager.LEVEL_SELECTED >= 1 && GridManager.LEVEL_SELECTED <= 4)
            {
                listTutorial[GridManager.LEVEL_SELECTED - 1].GetComponent<Animator>().SetBool("hide", true);
            }
            else if(GridManager.LEVEL_SELECTED==16)
            {
                listTutorial[4].GetComponent<Animator>().SetBool("hide", true);
            }
            else if(GridManager.LEVEL_SELECTED == 18)
            {
                listTutorial[5].GetComponent<Animator>().SetBool("hide", true);
            }
			GameManager.is_move_down=false;
			GameManager.isadding=false;
        }
        if(eventname=="pause")
        {
            // Opens pause only if it is not already open and play has started, then freezes time
            // with Time.timeScale 0.
            if (!menuPause.activeSelf&&isplayinglevel)
            {
				AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.velretro.comfo.Vistati");
				androidJavaClass.CallStatic("newPause", new object[]{});
                menuPause.SetActive(true);
                blackoverlay.SetActive(true);
                Time.timeScale = 0;
            }
        }
		if (eventname == "quit")
		{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.velretro.comfo.Vistati");
		androidJavaClass.CallStatic("newShowAd", new object[]{"quit"});
			menuPause.SetActive(false);
			// Raises GameManager.isadding while the quit confirmation is shown. "cancerquit"
			// clears it and restores time.
			GameManager.isadding=true;
			ShowMenu (menuQuit);
		}
		else 
		if (eventname == "cancerquit")
		{
			Time.timeScale = 1;
			HideMenu (menuQuit);
			GameManager.isadding=false;
		}
        if (eventname == "restart")
        {
            menuPause.SetActive(false);
            // Same pattern as quit: the restart confirmation raises GameManager.isadding, and
            // "cancerrestart" clears it.
            GameManager.isadding = true;
            ShowMenu(menuRestart);
        }
        else
            if (eventname == "cancerrestart")
        {
            Time.timeScale = 1;
            HideMenu(menuRestart);
            GameManager.isadding = false;
        }


    }

    /// <summary>
    /// Tutorial panels in the slot order used by ShowTutorial and the "skiptut" case.
    /// </summary>
    public GameObject[] listTutorial = new GameObject[6];

    /// <summary>
    /// Raises GameManager.isadding and is_move_down, waits 0.5 seconds, and then waits until every
    /// reward item has landed before showing the owl and the level's panel.
    /// </summary>
    IEnumerator ShowTutorial()
    {
        GameManager.isadding = true;
		GameManager.is_move_down=true;
        yield return new WaitForSeconds(0.5f);
        while (totalrewardstar != 0)
        {
            yield return null;
        }

        Owlgameobject.SetActive(true);
        if (GridManager.LEVEL_SELECTED >= 1 && GridManager.LEVEL_SELECTED <= 4)
        {
            listTutorial[GridManager.LEVEL_SELECTED - 1].SetActive(true);
        }
        else if (GridManager.LEVEL_SELECTED == 16)
        {
            listTutorial[4].SetActive(true);
        }
        if (GridManager.LEVEL_SELECTED == 18)
        {
            listTutorial[5].SetActive(true);
        }

        yield return null;

    }
    
    // Update is called once per frame
    void Update()
    {
        // Escape opens pause only during play, when the level is not complete, no other menu is
        // open and GameManager.isadding is false.
        if (Input.GetKeyDown(KeyCode.Escape)&&isplayinglevel)
        {
            if (!completedlevel && !menuPause.activeSelf&&!menuNoConection.activeSelf && !menuRewardvideo.activeSelf &&!menuComplete.activeSelf
                && !menuFailed.activeSelf && !menuLoadingVideo.activeSelf && !menuStart.activeSelf && !menuQuit.activeSelf && !menuRestart.activeSelf && !menuShopItem.activeSelf&& !GameManager.isadding)
            {
                menuPause.SetActive(true);
                blackoverlay.SetActive(true);
                Time.timeScale = 0;
            }
        }
    }
   
    /// <summary>
    /// Ticks once a second while at least 1 second is left. A pause or a win stops it, and
    /// ContinuesCountDownTime has to start a new one, which replaces any countdown still running.
    /// </summary>
    IEnumerator CountDown1Second()
    {
        // The conditions are checked before each one-second wait. A stop flag set during a wait
        // still allows one more decrement. For example, starting at 3, the loop writes 2, 1 and
        // then 0, and the write of 0 runs CheckLevelStatus through the setter.
        while (totaltime >= 1&&!completedlevel&&!StopTimeCountDown)
        {
            yield return new WaitForSeconds(1);
            TimesCountDown--;
        }
        yield return null;
    }

    /// <summary>
    /// Stopping the old handle keeps two loops from ticking at once. It does not clear
    /// StopTimeCountDown, so if that flag is still true the new loop exits at once.
    /// </summary>
    public void ContinuesCountDownTime()
    {
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCoroutine(CountDown1Second());
    }
    /// <summary>
    /// Levels without a time limit leave the clock untouched. Both events still set
    /// GameManager.isadding.
    /// </summary>
    public void tutClickEvent(string tutevent)
    {
        if(tutevent=="opentut")
        {
            // Opening a tutorial stops the clock. Closing it starts a new countdown coroutine in
            // place of the old one.
            if (limittime)
            {
                StopTimeCountDown = true;
            }
            GameManager.isadding = true;
        }
        if(tutevent=="closetut")
        {
            if (limittime)
            {
                StopTimeCountDown = false;
                ContinuesCountDownTime();
            }
            GameManager.isadding = false;
            
        }
    }

}
