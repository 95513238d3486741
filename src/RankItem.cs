/*
 * Shows one leaderboard entry, picked by RankIndex, as a score line. The player's cached profile
 * name is used when one is found, otherwise the raw user ID. The label is cleared when the
 * leaderboard is missing or has too few scores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;
using Rewired;





public class RankItem : MonoBehaviour {

	public int RankIndex;
	public UILabelWriter LblRankText;

	public void InitRankItem()
	{
		if(SocialStartup.leaderboard != null && SocialStartup.leaderboard.scores.Length > RankIndex)
		{
			IScore scoreData = SocialStartup.leaderboard.scores[RankIndex];

			string userName = scoreData.userID;
			bool isCached = false;
			foreach(KeyValuePair<string, IUserProfile> user in SocialStartup.users)
			{
				if(scoreData.userID == user.Key)
				{
					Debug.Log("Found");
					isCached = true;
					break;
				}
			}
			if(isCached)
			{
				userName = SocialStartup.users[scoreData.userID].userName;
			}



			// The score is divided by 1000, so a stored 1234567 prints as 1,234.567 under a
			// culture that groups digits with commas.
			LblRankText.setText(string.Format(Master.AppCulture, "{0:#,##0.000} nm/min. - {1}",scoreData.value/1000f, userName),true);


		}
		else
		{
			LblRankText.setText(string.Empty,false);
		}
	}


}
