/*
 * Sets up Google Play Games and wraps sign-in and one leaderboard. Awake configures and activates
 * the platform so later Social calls go through it. Start signs in only on the first instance in a
 * run, guarded by the static SignIn1Time, and the callback stores the result in SignInsucess.
 * Score posting, progress and the leaderboard UI all use the single leaderboardId.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class GooglePlayGameService : MonoBehaviour {
    public static bool SignIn1Time = false;

    public static bool SignInsucess = false;
    static string leaderboardId = "LEADERBOARD_ID_PLACEHOLDER";
    void Awake () {
        Config();
    }
	void Start () {
	    if (SignIn1Time==false)
        {
            SignIn();
            SignIn1Time = true;
        }
	}
    public void Config()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }
    public void SignIn()
    {
        Social.localUser.Authenticate((bool sucess) => {
            if (sucess)
            {
                SignInsucess = true;
            }
            else
            {
                SignInsucess = false;
            }
        });
    }
    public void Revealing()
    {
        Social.ReportProgress(leaderboardId, 100.0f, (bool sucess) => {
        });
    }
    public static void PostingScore(int myScore)
    {
        Social.ReportScore(myScore, leaderboardId, (bool sucess) => {
        });
    }
    public void ShowLeaderBoards()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
    }
    /// <summary>
    /// When not signed in, a tap only starts sign-in; the leaderboard appears on a later tap once
    /// authenticated.
    /// </summary>
    public void ShowSpecilyLeaderBoards()
    {
        SoundManager.PlaySound("click");
        if (!Social.localUser.authenticated)
        {
            SignIn();
        }
        else
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId);
        }
    }
    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
