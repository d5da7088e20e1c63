// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms). No
// sign-in service here: a platform answers sign-in, scores and achievements false.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Null until set in this stub, so every forwarding member throws; Unity supplies a default
	/// platform instead.
	/// </summary>
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
