using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsMobManager : MonoBehaviour {
	
	public static BannerView bannerViewBottom;
	public static BannerView bannerViewTop;
	
	public InterstitialAd interstitial;

	public bool home;
	public bool free;
	public bool marathon;
	public static bool isShowBanner;
	public static bool isShowBannerTop;

	private float timeToStartRequestBannner=5f;
	private float timeToStartRequestInterstitial=10f;

	private bool isRequestInterstitial;

	public GameObject maincamera;
	public GameObject scoreAndTime;
	public GameObject optiontopleft;
	public GameObject optiontopright;

	public static bool bannerbottomloaded = false;
	public static bool bannertoploaded = false;

	void Start()
	{		
		if(PlayerPrefs.GetInt("removeads")==0&&home)
		{
			if(bannertoploaded) bannerViewTop.Hide();

			if(bannerbottomloaded) bannerViewBottom.Hide();
		}

		if(home)
		{
			FixedMultilScreenHome();
		}

		if(PlayerPrefs.GetInt("removeads")==0)
		{
			if(marathon)
			{
				if(bannertoploaded)
				{				
					bannerViewTop.Show();

					maincamera.transform.position = new Vector3(0, 0.5f, -10);

					optiontopleft.GetComponent<RectTransform>().anchoredPosition = new Vector2(169f, -340);

					optiontopright.GetComponent<RectTransform>().anchoredPosition = new Vector2(-169f, -340);	
				}
				else
				{
					maincamera.transform.position = new Vector3(0, 0f, -10);

					optiontopleft.GetComponent<RectTransform>().anchoredPosition = new Vector2(169f, -300);

					optiontopright.GetComponent<RectTransform>().anchoredPosition = new Vector2(-169f, -300);	
				}
				
				if(bannerViewBottom != null) bannerViewBottom.Hide();
				
				isRequestInterstitial = false;
				
				timeToStartRequestInterstitial=10f;
			}
			
			if(home)
			{
				if(bannerbottomloaded) bannerViewBottom.Hide();
				if(bannertoploaded) bannerViewTop.Hide();
			}
			
			if(free)
			{
				if(bannerbottomloaded)
				{
					bannerViewBottom.Show();
					if(bannerViewTop != null) bannerViewTop.Hide();
			
					maincamera.transform.position = new Vector3(0, 0, -10);
				}
			}		
		}

		if(marathon)
		{
			if(PlayerPrefs.GetInt("removeads")==1)
			{
				maincamera.transform.position = new Vector3(0, 0f, -10);

				optiontopleft.GetComponent<RectTransform>().anchoredPosition = new Vector2(169f, -300);

				optiontopright.GetComponent<RectTransform>().anchoredPosition = new Vector2(-169f, -300);

				if(bannertoploaded) bannerViewTop.Destroy();

				if(bannerbottomloaded) bannerViewBottom.Destroy();
			}
		}
	}

	void FixedUpdate()
	{
		timeToStartRequestBannner-=Time.deltaTime;

		if(timeToStartRequestBannner<=0)
		{
			if(free)
			{			
				if(PlayerPrefs.GetInt("removeads")==0 &&!isShowBanner&&Application.internetReachability != NetworkReachability.NotReachable) 
				{
					StartCoroutine(RequestBannerBottom());
					isShowBanner=true;
				}
			}

			timeToStartRequestBannner = 1f;
		}

		if(marathon)
		{
			if(PlayerPrefs.GetInt("removeads")==0)
			{
				timeToStartRequestInterstitial-=Time.deltaTime;

				if(timeToStartRequestInterstitial<=0&&!isRequestInterstitial&&Application.internetReachability != NetworkReachability.NotReachable)
				{
					RequestInterstitial();
					isRequestInterstitial = true;
				}
			}
		}
	}

	private AdRequest CreateAdRequest() {
		
		#if UNITY_EDITOR
		
		return new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
		#else

		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF").Build();
		#endif
	}

	IEnumerator RequestBannerBottom() {
	
		if(ILog.SHOW_BANNER)
		{
			// google adderess
			string adUnitId = "YOUR_AD_UNIT_ID";
		
			bannerViewBottom = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerViewBottom.OnAdLoaded += this.HandleAdLoaded;		
			bannerViewBottom.OnAdClosed += this.HandleAdClosed;
		
			// Load a banner ad
			bannerViewBottom.LoadAd(this.CreateAdRequest());

			yield return 0;
		}
		yield return 0;
	}
	
	IEnumerator RequestBannerTop() {

		if(ILog.SHOW_BANNER)
		{
			// google adderess
			string adUnitId = "YOUR_AD_UNIT_ID";
		
			// Create a 320x50 banner at the top of the screen.
			bannerViewTop = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
		
			// Register for ad events.
			bannerViewTop.OnAdLoaded     += this.HandleAdLoadedTop;
		
			// Load a banner ad
			bannerViewTop.LoadAd(this.CreateAdRequest());

			yield return 0;
		}
		yield return 0;
	}	
    
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		if(home||marathon)
		{		
			bannerViewBottom.Hide();
		}
		
		if(free)
		{
			bannerbottomloaded = true;
		}

	}	
	
	public void HandleAdLoadedTop(object sender, System.EventArgs args)
	{		
		if(marathon)
		{
			maincamera.transform.position = new Vector3(0, 0.5f, -10);
			
			optiontopleft.GetComponent<RectTransform>().anchoredPosition = new Vector2(169f, -340);
			
			optiontopright.GetComponent<RectTransform>().anchoredPosition = new Vector2(-169f, -340);
			
			bannertoploaded = true;
		}
		
		if(home||free)
		{
			bannerViewTop.Hide();
		}
	}
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{	
		
	}

	public void moveup()
	{
		maincamera.transform.position = new Vector3(0, -0.5f, -10);
		scoreAndTime.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 363f);
	}

	public void movedown()
	{
		maincamera.transform.position = new Vector3(0, 0f, -10);
		scoreAndTime.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 305f);
	}

    private void RequestInterstitial()
    {		
	}

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
		isRequestInterstitial=false;
		timeToStartRequestInterstitial=10f;
    }
	
	public void ShowInterstitial()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.velretro.comfo.Vistati");

		jc.CallStatic("newInter");
	}
	
	private void FixedMultilScreenHome()
	{
		float screenratio = (float)Screen.width / Screen.height;

		if(screenratio < 0.68f)
		{
			Camera.main.orthographicSize = 5.5f;
		}
		else 
		{
			Camera.main.orthographicSize = 5.0f;
		}
	}
}
