/*
 * Runs three callbacks in order: sign-in, then score loading, then profile loading. The
 * leaderboard and the users map are published together in the last one, just before the rank rows
 * refresh.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Signs in, loads the leaderboard and its players' profiles, then refreshes the rank rows.
/// </summary>
public class SocialStartup : MonoBehaviour
{
	public static ILeaderboard leaderboard;
	public static Dictionary<string, IUserProfile> users = new Dictionary<string, IUserProfile>();
	public string LeaderboardID = "nm_per_minute";

	void Start()
	{
		Social.localUser.Authenticate(success => {
			if (!success)
				return;
			ILeaderboard board = Social.CreateLeaderboard();
			board.id = LeaderboardID;
			board.LoadScores(loaded => {
				// Distinct keeps one ID for each player, so each profile is asked for once.
				Social.LoadUsers(board.scores.Select(s => s.userID).Distinct().ToArray(), profiles => {
					leaderboard = board;
					users = profiles.ToDictionary(p => p.id);
					// Passing true also finds inactive RankItems, so hidden rows are refreshed
					// too.
					foreach (RankItem item in FindObjectsOfType<RankItem>(true))
						item.InitRankItem();
				});
			});
		});
	}
}
