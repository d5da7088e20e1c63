/*
 * Keeps the player's coin balance and six item counts (vertical, horizontal, bomb, color, hammer,
 * pin), saving each to PlayerPrefs and showing it on a label whenever it changes. A purchase takes
 * two steps: BuyItemClick stores the pack id in iditemclick, checks the price against Coin and
 * opens a confirm panel, and the "okconfirm" button later calls ConfirmBuy with that same id. The
 * gift box shares the same field: OpenGiftBox picks a random single item into iditemclick and
 * ClaimGiftBox grants it. Start loads the saved values, or gives a starting bonus on first run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager2 : MonoBehaviour
{
    /// <summary>
    /// Write these counts only through the matching properties below, which also refresh the label
    /// and PlayerPrefs. Assigning a field directly skips both.
    /// </summary>
    private int boost_horizontal = 0;
    private int boost_vertical = 0;
    private int boost_bom = 0;
    private int boost_color = 0;
    private int coin = 0;
    private int pin = 0;
    private int hammer = 0;

    public Text boostH_text;
    public Text boostV_text;
    public Text boostB_text;
    public Text boostC_text;
    public Text pin_text;
    public Text hammer_text;

    public Text CoinText1;
    public Text CoinText2;

    public GameObject ShopCoin;
    public GameObject ShopItem;
    public GameObject ConfirmBuyItem;
    public GameObject NotEnounghCoins;
    public GameObject blackitem;
    public GameObject blackcoin;
    public Text requireCoin;
    public Text totalitem_text;
    public Image itemImage;
    public bool map = false;

    /// <summary>
    /// Item id shared by both flows. BuyItemClick and OpenGiftBox write it, and ConfirmBuy (through
    /// "okconfirm") and ClaimGiftBox read it. The listed ids are V, H or B with suffix 1, 3 or 9,
    /// C1, C3, C9, hammer1, hammer3, pin1 and pin3.
    /// </summary>
    private string iditemclick = "";

    /// <summary>
    /// The shop and the gift box use the same index order: 0 vertical, 1 horizontal, 2 bomb, 3
    /// color, 4 hammer, 5 pin. The gift box draws indices 0 to 5, so all six entries must be
    /// filled.
    /// </summary>
    public Sprite[] BoostSprite=new Sprite[6];
    public Image rewardgifbox_image;
    public GameObject ItemGift;
    public GameObject blackgift;
    public GameObject giftboxanimation;
    public GameObject particlebox;
    public GameObject giftboxclick;
    /// <summary>
    /// Hides the clickable box first, so a second tap cannot start another opening coroutine while
    /// the first is still running.
    /// </summary>
    public void ClickGiftBox()
    {
        giftboxclick.SetActive(false);
        StartCoroutine(OpenGiftBox());
    }
    /// <summary>
    /// Plays the "explore" animation once, then after 0.5 s shows particles and sounds, and after
    /// another 0.2 s reveals the reward. The item is only recorded in iditemclick here; nothing is
    /// granted until ClaimGiftBox runs.
    /// </summary>
    IEnumerator OpenGiftBox()
    {
        giftboxanimation.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("explore",1);
        blackgift.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        particlebox.SetActive(true);
        SoundManager.PlaySound("firework");
        SoundManager.PlaySound("openbox");
        yield return new WaitForSeconds(0.2f);
        ItemGift.SetActive(true);
        // The integer overload of Random.Range excludes the upper bound, so r is 0 to 5, one value
        // per BoostSprite entry. The branches below map that index to the id ClaimGiftBox checks;
        // for example, r = 4 shows sprite 4 and stores "hammer1".
        int r = Random.Range(0, 6);
        rewardgifbox_image.sprite = BoostSprite[r];
        if (r == 0)
        {
            iditemclick = "V1";
        }
        else if (r == 1)
        {
            iditemclick = "H1";
        }
        else if (r == 2)
        {
            iditemclick = "B1";
        }
        else if (r == 3)
        {
            iditemclick = "C1";
        }
        else if (r == 4)
        {
            iditemclick = "hammer1";
        }
        else if (r == 5)
        {
            iditemclick = "pin1";
        }
        yield return null;
    }
    /// <summary>
    /// Grants one unit of whatever id iditemclick holds when called. It only recognises the
    /// single-item ids, so a pack id such as "V3" grants nothing. The gift box object is
    /// deactivated here, so it cannot be opened again from this panel.
    /// </summary>
    public void ClaimGiftBox()
    {
        SoundManager.PlaySound("click");
        blackgift.SetActive(false);
        ItemGift.SetActive(false);
        giftboxanimation.SetActive(false);
        if (iditemclick == "H1")
        {
            BoostHorizontal++;
        }
        else if (iditemclick == "V1")
        {
            BoostVertical++;
        }
        else if (iditemclick == "B1")
        {
            BoostBom++;
        }
        else if (iditemclick == "C1")
        {
            BoostColor++;
        }
        else if (iditemclick == "hammer1")
        {
            Hammer++;
        }
        else if (iditemclick == "pin1")
        {
            Pin++;
        }
    }
    /// <summary>
    /// All six item properties follow one rule. The setter always stores the value, but updates the
    /// label and PlayerPrefs only when the value is zero or more. A count of 0 shows "+" instead of
    /// a number: 3 shows "3" and 0 shows "+". A negative value is kept in memory but neither shown
    /// nor saved.
    /// </summary>
    public int BoostHorizontal
    {
        get
        {
            return boost_horizontal;
        }

        set
        {
            boost_horizontal = value;
            // Unlike Coin, the label is not null-checked here, so boostH_text must be assigned
            // whenever this setter runs. The same holds for the other item labels.
            if (boost_horizontal >= 0)
            {
                if (boost_horizontal > 0)
                {
                    boostH_text.text = boost_horizontal.ToString();
                }
                else
                {
                    boostH_text.text = "+";
                }
                PlayerPrefs.SetInt("boostH", boost_horizontal);
            }

        }
    }

    /// <summary>
    /// Same pattern as BoostHorizontal, saved under "boostV".
    /// </summary>
    public int BoostVertical
    {
        get
        {
            return boost_vertical;
        }

        set
        {
            boost_vertical = value;
            if (boost_vertical>=0)
            {
                if (boost_vertical > 0)
                {
                    boostV_text.text = boost_vertical.ToString();
                }
                else
                {
                    boostV_text.text = "+";
                }
                PlayerPrefs.SetInt("boostV", boost_vertical);
            }
            
        }
    }

    public int BoostBom
    {
        get
        {
            return boost_bom;
        }

        set
        {
            boost_bom = value;
            if (boost_bom>=0)
            {
                if (boost_bom > 0)
                {
                    boostB_text.text = boost_bom.ToString();
                }
                else
                {
                    boostB_text.text = "+";
                }
                PlayerPrefs.SetInt("boostB", boost_bom);
            }
            
        }
    }

    public int BoostColor
    {
        get
        {
            return boost_color;
        }

        set
        {
            boost_color = value;
            if (boost_color >= 0)
            {
                if (boost_color > 0)
                {
                    boostC_text.text = boost_color.ToString();
                }
                else
                {
                    boostC_text.text = "+";
                }
                PlayerPrefs.SetInt("boostC", boost_color);
            }
        }
    }

    /// <summary>
    /// Same pattern, saved under "boostPin"; Hammer below uses "boostHammer".
    /// </summary>
    public int Pin
    {
        get
        {
            return pin;
        }

        set
        {
            pin = value;
            if (pin>=0)
            {
                if (pin > 0)
                {
                    pin_text.text = pin.ToString();
                }
                else
                {
                    pin_text.text = "+";
                }
                PlayerPrefs.SetInt("boostPin", pin);
            }
           
        }
    }

    public int Hammer
    {
        get
        {
            return hammer;
        }

        set
        {
            hammer = value;
            if (hammer>=0)
            {
                if (hammer > 0)
                {
                    hammer_text.text = hammer.ToString();
                }
                else
                {
                    hammer_text.text = "+";
                }
                PlayerPrefs.SetInt("boostHammer", hammer);
            }
            
        }
    }

    /// <summary>
    /// Unlike the item counts, this setter saves every value, negative ones included. It writes
    /// each label only if that label is assigned, so a scene may wire one, both or neither.
    /// </summary>
    public int Coin
    {
        get
        {
            return coin;
        }

        set
        {
            coin = value;
            PlayerPrefs.SetInt("totalcoin", coin);
            if (CoinText1 != null)
            {
                CoinText1.text = coin.ToString();
            }
            if (CoinText2 != null)
            {
                CoinText2.text = coin.ToString();
            }
        }
    }

    /// <summary>
    /// Used when the balance is below the price: opens the coin shop panel together with its
    /// backdrop.
    /// </summary>
    void ShowMenuNotEnoughCoins()
    {
        ShowMenu(ShopCoin);
        blackcoin.SetActive(true);
    }

    /// <summary>
    /// First step of a purchase. It records the id in iditemclick, then compares Coin with that
    /// pack's price. If the balance is short it opens the coin shop; otherwise it fills the confirm
    /// panel with the price, sprite and pack size. A balance equal to the price is enough, so Coin
    /// 70 passes for "V1". An unlisted id only plays the click and overwrites iditemclick.
    /// </summary>
    public void BuyItemClick(string itemid)
    {
        SoundManager.PlaySound("click");
        iditemclick = itemid;
        // Prices per pack: vertical, horizontal and bomb cost 70, 200 and 600 for 1, 3 and 9
        // items. Color costs 150, 430 and 1300. Hammer costs 250 and 700 for 1 and 3, and pin 700
        // and 2000 for 1 and 3.
        if (itemid == "V1")
        {
            if (Coin < 70)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "70";
                itemImage.sprite = BoostSprite[0];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "V3")
        {
            if (Coin < 200)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "200";
                itemImage.sprite = BoostSprite[0];
                totalitem_text.text = "x3";
            }
        }
        else if (itemid == "V9")
        {
            if (Coin < 600)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "600";
                itemImage.sprite = BoostSprite[0];
                totalitem_text.text = "x9";
            }
        }
        else if (itemid == "H1")
        {
            if (Coin < 70)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "70";
                itemImage.sprite = BoostSprite[1];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "H3")
        {
            if (Coin < 200)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "200";
                itemImage.sprite = BoostSprite[1];
                totalitem_text.text = "x3";
            }
        }
        else if (itemid == "H9")
        {
            if (Coin < 600)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "600";
                itemImage.sprite = BoostSprite[1];
                totalitem_text.text = "x9";
            }
        }
        else if (itemid == "B1")
        {
            if (Coin < 70)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "70";
                itemImage.sprite = BoostSprite[2];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "B3")
        {
            if (Coin < 200)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "200";
                itemImage.sprite = BoostSprite[2];
                totalitem_text.text = "x3";
            }
        }
        else if (itemid == "B9")
        {
            if (Coin < 600)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "600";
                itemImage.sprite = BoostSprite[2];
                totalitem_text.text = "x9";
            }
        }
        else if (itemid == "C1")
        {
            if (Coin < 150)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "150";
                itemImage.sprite = BoostSprite[3];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "C3")
        {
            if (Coin < 430)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "430";
                itemImage.sprite = BoostSprite[3];
                totalitem_text.text = "x3";
            }
        }
        else if (itemid == "C9")
        {
            if (Coin < 1300)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "1300";
                itemImage.sprite = BoostSprite[3];
                totalitem_text.text = "x9";
            }
        }
        else if (itemid == "hammer1")
        {
            if (Coin < 250)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "250";
                itemImage.sprite = BoostSprite[4];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "hammer3")
        {
            if (Coin < 700)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "700";
                itemImage.sprite = BoostSprite[4];
                totalitem_text.text = "x3";
            }
        }
        else if (itemid == "pin1")
        {
            if (Coin < 700)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "700";
                itemImage.sprite = BoostSprite[5];
                totalitem_text.text = "x1";
            }
        }
        else if (itemid == "pin3")
        {
            if (Coin < 2000)
            {
                ShowMenuNotEnoughCoins();
            }
            else
            {
                ShowMenu(ConfirmBuyItem);
                blackcoin.SetActive(true);
                requireCoin.text = "2000";
                itemImage.sprite = BoostSprite[5];
                totalitem_text.text = "x3";
            }
        }
    }

    /// <summary>
    /// Second step of a purchase, run by "okconfirm" with iditemclick. The balance is not checked
    /// again, so each price here must match the one BuyItemClick compared. For example, "C3"
    /// subtracts 430 and adds 3 through BoostColor, which saves and relabels it. Coin is changed
    /// before the item count for every id.
    /// </summary>
    public void ConfirmBuy(string itemid)
    {
        SoundManager.PlaySound("click");
        if (itemid == "V1")
        {
            Coin -= 70;
            BoostVertical++;
        }
        else if (itemid == "V3")
        {
            Coin -= 200;
            BoostVertical+=3;
        }
        else if (itemid == "V9")
        {
            Coin -= 600;
            BoostVertical += 9;
        }

        else if (itemid == "H1")
        {
            Coin -= 70;
            BoostHorizontal++;
        }
        else if (itemid == "H3")
        {
            Coin -= 200;
            BoostHorizontal+=3;
        }
        else if (itemid == "H9")
        {
            Coin -= 600;
            BoostHorizontal += 9;
        }

        else if (itemid == "B1")
        {
            Coin -= 70;
            BoostBom++;
        }
        else if (itemid == "B3")
        {
            Coin -= 200;
            BoostBom+=3;
        }
        else if (itemid == "B9")
        {
            Coin -= 600;
            BoostBom += 9;
        }

        else if (itemid == "C1")
        {
            Coin -= 150;
            BoostColor++;
        }
        else if (itemid == "C3")
        {
            Coin -= 430;
            BoostColor+=3;
        }
        else if (itemid == "C9")
        {
            Coin -= 1300;
            BoostColor += 9;
        }

        else if (itemid == "hammer1")
        {
            Coin -= 250;
            Hammer++;
        }
        else if (itemid == "hammer3")
        {
            Coin -= 700;
            Hammer += 3;
        }

        else if (itemid == "pin1")
        {
            Coin -= 700;
            Pin++;
        }
        else if (itemid == "pin3")
        {
            Coin -= 2000;
            Pin += 3;
        }
    }

    /// <summary>
    /// Maps UI button names to panel changes. Opening the item shop sets GameManager.isadding and
    /// opening the coin shop sets MapManager.menuis_showing; the matching close buttons clear them.
    /// blackitem backs the item shop, and blackcoin backs the coin shop, confirm and not-enough
    /// panels.
    /// </summary>
    public void ButtonClickEvent(string eventname)
    {
        SoundManager.PlaySound("click");
        if (eventname == "shopitem")
        {
            GameManager.isadding = true;
            ShowMenu(ShopItem);
            blackitem.SetActive(true);
        }
        else if (eventname == "shopcoin")
        {
            MapManager.menuis_showing = true;
            ShowMenu(ShopCoin);
            blackcoin.SetActive(true);
        }
        else if (eventname == "closeshopcoin")
        {
            MapManager.menuis_showing = false;
            HideMenu(ShopCoin);
            blackcoin.SetActive(false);
        }
        else if (eventname == "closeshopitem")
        {
            GameManager.isadding = false;
            HideMenu(ShopItem);
            blackitem.SetActive(false);
        }
        else if (eventname == "closeconfirm")
        {
            HideMenu(ConfirmBuyItem);
            blackcoin.SetActive(false);
        }
        else if (eventname == "okconfirm")
        {
            HideMenu(ConfirmBuyItem);
            blackcoin.SetActive(false);
            ConfirmBuy(iditemclick);
        }
        else if (eventname == "oknotenough")
        {
            HideMenu(NotEnounghCoins);
            blackcoin.SetActive(false);
        }
    }

    /// <summary>
    /// Does not deactivate the panel itself. It only sets the Animator integer "state" to 1, and
    /// only when the panel is active, so each panel passed here needs an Animator.
    /// </summary>
    void HideMenu(GameObject menugameobject)
    {
        if (menugameobject.activeSelf)
        {
            menugameobject.GetComponent<Animator>().SetInteger("state", 1);
        }
    }
    /// <summary>
    /// Only activates a hidden panel; an already visible one is left unchanged, with no Animator
    /// call.
    /// </summary>
    void ShowMenu(GameObject menugameobject)
    {
        if (!menugameobject.activeSelf)
        {
            menugameobject.SetActive(true);
        }
        
    }
    /// <summary>
    /// Pushes saved values through the properties, which also fills the labels. When map is true
    /// the item counts are not touched, so a scene without the item labels can still use this
    /// component for coins.
    /// </summary>
    void Start()
    {
        if (!map)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install reads
            // "bonusboost" as 0 and receives the starting gift.
            if (PlayerPrefs.GetInt("bonusboost") == 0)
            {
                // First-run grant of 5 for each of the four boosts. The flag is saved afterwards,
                // so later starts load the stored counts instead.
                int x = 5;
                BoostColor = x;
                BoostBom = x;
                BoostVertical = x;
                BoostHorizontal = x;
                PlayerPrefs.SetInt("bonusboost", 1);
            }
            else
            {
                BoostHorizontal = PlayerPrefs.GetInt("boostH");
                BoostVertical = PlayerPrefs.GetInt("boostV");
                BoostBom = PlayerPrefs.GetInt("boostB");
                BoostColor = PlayerPrefs.GetInt("boostC");
            }
            if (PlayerPrefs.GetInt("bonuspin") == 0)
            {
                // Pin and hammer use their own first-run flag and start at 1 each.
                int x = 1;
                Hammer = x;
                Pin = x;
                PlayerPrefs.SetInt("bonuspin", 1);
            }
            else
            {
                Pin = PlayerPrefs.GetInt("boostPin");
                Hammer = PlayerPrefs.GetInt("boostHammer");
            }
        }
        // Coin is loaded in every scene, map or not.
        Coin = PlayerPrefs.GetInt("totalcoin");
    }
    void Update()
    {

    }
}
