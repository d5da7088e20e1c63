// Stand-in for the sign-in service (GooglePlayGames, GooglePlayGames.BasicApi). Activate makes
// the platform Social.Active; sign-in answers false; scores and achievements are printed and
// answered false; the leaderboard UI prints.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		public static void InitializeInstance(PlayGamesClientConfiguration config) => Instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Activate()
		{
			Engine.Print("sign-in: platform activated");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback)
		{
			Engine.Print("sign-in: authenticate answered false");
			callback(false);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("sign-in: report score " + score + " to " + board + " answered false");
			callback(false);
		}
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Print("sign-in: report progress " + achievementID + " " + progress + " answered false");
			callback(false);
		}
		public void ShowLeaderboardUI() => Engine.Print("sign-in: leaderboard UI");
		public void ShowLeaderboardUI(string id) => Engine.Print("sign-in: leaderboard UI " + id);
		public void SignOut() => Engine.Print("sign-in: sign out");
	}
}
