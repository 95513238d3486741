// Stand-in for the platform's sign-in and leaderboards behind Unity's Social API (not this project's): the local player always signs in, and the scores reported here are what leaderboards load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		class Score : IScore { public string userID { get; set; } public long value { get; set; } public string leaderboardID { get; set; } }
		class User : ILocalUser
		{
			public string id { get { return "local"; } }
			public string userName { get { return Environment.UserName; } }
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}
		class Board : ILeaderboard
		{
			public string id { get; set; }
			public IScore[] scores { get; private set; }
			public void LoadScores(Action<bool> callback)
			{
				scores = reported.Where(s => s.leaderboardID == id).OrderByDescending(s => s.value).ToArray();
				callback(true);
			}
		}

		static readonly List<IScore> reported = new List<IScore>();
		static readonly User user = new User();
		public static ILocalUser localUser { get { return user; } }
		public static ILeaderboard CreateLeaderboard() { return new Board(); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) reported.Add(new Score { userID = user.id, value = score, leaderboardID = board });
			callback(ok);
		}

		/// <summary>Only the local player's profile is known here.</summary>
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unity's IUserProfile also has isFriend, state and image, and Unity's IScore and ILeaderboard
	/// carry more members than these.
	/// </summary>
	public interface IUserProfile { string id { get; } string userName { get; } }
	public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface IScore { string userID { get; } long value { get; } string leaderboardID { get; } }
	public interface ILeaderboard { string id { get; set; } IScore[] scores { get; } void LoadScores(Action<bool> callback); }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform { }
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Empty here; Unity's UI Text derives from MaskableGraphic and has a text property.
	/// </summary>
	public class Text : MonoBehaviour { }
}
