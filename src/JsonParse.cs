/*
 * Chooses a game to promote from a remote JSON list: when home is set the list is downloaded,
 * wrapped, parsed and sorted by priority, and the first entry whose package is not installed goes
 * into the static package_name. The static flags and paths are shared by all instances;
 * loadimagefrompath later shows the image at pathimagecache on the othergame button and swaps the
 * loading indicator for the install button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class JsonData
{
    public int prio;
    public string title;
    public string id;
    public string app_icon;
    public string pro_img;
}
[System.Serializable]
public class ListJsonData
{
    public System.Collections.Generic.List<JsonData> listjsondata;
}

public class JsonParse :MonoBehaviour 
{
    public bool home = false;
    private ListJsonData listdata;
    public static bool startreload = true;
    public Button othergame;
    private Sprite sprite;
    public static bool loaded_image = false;
    public static bool nonewapp =false;
    public static string package_name;
    public GameObject circle_loading;
    public GameObject install_button;
    public static string pathimagecache;
    public static Sprite spritemoregame;
    private void Awake()
    {
    }
    private void Start()
    {
    }

    public void ClickLoadMoregame()
    {
        // Calls a static Java method through JNI, which needs an Android player.
        AndroidJavaClass _class = new AndroidJavaClass("com.velretro.comfo.Vistati");
        _class.CallStatic("newMore");
    }

    private IEnumerator loadfromserver()
    {
        if (home)
        {
            string url = "http://games.example/data/games.txt";
            WWW page = new WWW(url);
            yield return page;
            if (page.error == null)
            {
                string data = page.text;
                // JsonUtility cannot parse a top-level array, so the array text is wrapped as the
                // listjsondata field of ListJsonData.
                yield return StartCoroutine(ProcessData("{\"listjsondata\":" + data + "}"));
            }
        }
        yield return null;
    }


    private IEnumerator ProcessData(string jsonstring)
    {
        listdata = JsonUtility.FromJson<ListJsonData>(jsonstring);

        yield return StartCoroutine(loadimage());
        yield return null;
    }
    private IEnumerator loadimage()
    {
        // "1" marks that no candidate was found; it stays so when every listed app is installed or
        // the list is empty.
        string imageurl = "1";
       
        listdata.listjsondata.Sort(delegate (JsonData x, JsonData y)
        {
            // The reversed comparison sorts by prio descending, so prios 1, 5, 3 become 5, 3, 1.
            return y.prio.CompareTo(x.prio);
        });
        foreach (JsonData item in listdata.listjsondata)
        {
            if (IsAppInstalled(item.id))
                continue;
            package_name = item.id;
            imageurl = item.pro_img;
            break;
        }
        if (imageurl == "1")
        {
            nonewapp = true;
        }
        yield return null;
    }
    IEnumerator loadimagefrompath()
    {
        yield return new WaitForSeconds(0.7f);
        WWW wwwimage = new WWW(pathimagecache);
        yield return wwwimage;
        if (wwwimage.error == null)
        {
            // The sprite spans the whole downloaded texture with a centered pivot.
            othergame.GetComponent<Image>().sprite = Sprite.Create(wwwimage.texture,
                new Rect(0, 0, wwwimage.texture.width, wwwimage.texture.height), new Vector2(0.5f, 0.5f));
            loaded_image = true;
            circle_loading.SetActive(false);
            install_button.SetActive(true);
            startreload = false;
        }
        yield return null;
    }
    private bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        // A failing JNI call is swallowed and counts as not installed, just like a null launch
        // intent.
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception)
        {
        }
        if (launchIntent == null)
            return false;
        return true;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
