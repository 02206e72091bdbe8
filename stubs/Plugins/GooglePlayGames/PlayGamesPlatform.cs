// Stand-in for the Play Games SDK: sign-in succeeds for the player that the environment variables
// PLAYGAMES_ID and PLAYGAMES_NAME name, and fails where none is set. Scores and achievements are
// recorded and answered back; the leaderboard and achievement screens only log that they were asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string id { get; set; } = string.Empty;
			public string userName { get; set; } = string.Empty;

			/// <summary>
			/// Sign-in reads the environment and answers inside this call, with no sign-in screen
			/// or network; the Play Games SDK signs in through Google Play services and answers
			/// later.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				string playerId = Environment.GetEnvironmentVariable("PLAYGAMES_ID");
				authenticated = !string.IsNullOrEmpty(playerId);
				id = authenticated ? playerId : string.Empty;
				userName = authenticated ? Environment.GetEnvironmentVariable("PLAYGAMES_NAME") ?? string.Empty : string.Empty;
				callback(authenticated);
			}
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
		}

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		readonly LocalUser user = new LocalUser();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.authenticated = false;
			user.id = string.Empty;
			user.userName = string.Empty;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) Scores[board] = score;
			callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
			callback(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
		}

		public void ShowAchievementsUI() { Debug.Log("[Play Games] achievements screen asked for"); }
		public void ShowLeaderboardUI() { Debug.Log("[Play Games] leaderboard screen asked for"); }
		public void ShowLeaderboardUI(string board) { Debug.Log("[Play Games] leaderboard screen asked for: " + board); }
	}
}
