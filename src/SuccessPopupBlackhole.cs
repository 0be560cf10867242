/*
 * Shows the results popup for the Blackhole scene with a Google Play Games leaderboard. Start
 * slides the panel in, and for a signed-in player it loads the top 20 all-time public scores. The
 * reply adds the player's own row first, then one row per listed score. Each row gets its meter
 * and flag from the score value. Signed-out players get no list, hidden titles and a grey
 * background.
 */
using System;
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class SuccessPopupBlackhole : DGPopup
{
	public RectTransform rtPopup;
	public Transform gridRank;
	public GameObject titles;
	public Image blackholeBG;
	public GameObject indicator;

	public void Start()
	{
		rtPopup.localPosition = new Vector3(0, 1000, 0);
		// The slide down from 1000 units above waits one second, then takes 0.7 seconds.
		rtPopup.DOAnchorPos(Vector2.zero, 0.7f).SetEase(Ease.OutBack).SetDelay(1f);

		if (Social.localUser != null && Social.localUser.authenticated)
		{
			// The indicator stays on until the score request answers.
			indicator.SetActive(true);

			PlayGamesPlatform.Instance.LoadScores(
			    Define.blackScoreBoardId,
			    LeaderboardStart.TopScores,
			    20,
			    LeaderboardCollection.Public,
			    LeaderboardTimeSpan.AllTime,
			    scoreData => {
				    indicator.SetActive(false);
				    // A null PlayerScore adds no row for the player.
				    if (scoreData.PlayerScore != null)
					{
						AddLocalUserScore(scoreData.PlayerScore);
					}
				    AddGlobalUserScores(scoreData.Scores);
			    });
		}
		else
		{
			titles.SetActive(false);
			blackholeBG.color = new Color32(100, 100, 100, 255);
		}

	}

	private void AddLocalUserScore(IScore scoreData)
	{
		if (gridRank != null)
		{
			// Each row is a prefab loaded from Resources and parented under the grid. Scale and
			// position are reset so the grid lays it out.
			var rankRowObject = Instantiate(Resources.Load<GameObject>("Prefabs/Popup/Blackhole Rank User"),
			                                gridRank);
			rankRowObject.transform.localScale = Vector3.one;
			rankRowObject.transform.localPosition = Vector3.zero;

			var rankRow = rankRowObject.GetComponent<RankUserBlackhole>();

			// The score's last three digits hold the flag and the digits before them the meters;
			// 1234056 gives meter 1234 and flag 56. Shorter values are read as four digits, so 7 is
			// meter 0 and flag 7.
			string strMeterWithFlag = scoreData.value.ToString("0000");

			int meter = int.Parse(strMeterWithFlag.Substring(0, strMeterWithFlag.Length - 3));
			int flag = int.Parse(strMeterWithFlag.Substring(strMeterWithFlag.Length - 3, 3));

			rankRow.SetFlag(flag);
			rankRow.SetRank(scoreData.rank, meter, true);
			rankRow.SetName(Social.localUser.userName);
		}
	}

	private void AddGlobalUserScores(IScore[] scores)
	{
		if (gridRank != null)
		{
			// If the player is the only listed score, AddLocalUserScore has already made their
			// row, so the list adds nothing.
			if (scores.Length == 1 &&
			    scores[0].userID.CompareTo(Social.localUser.id) == 0)
			{
				return;
			}

			for (int i = 0; i < scores.Length; i++)
			{
				var scoreData = scores[i];

				var rankRowObject = Instantiate(Resources.Load<GameObject>("Prefabs/Popup/Blackhole Rank User"),
				                                gridRank);
				rankRowObject.transform.localScale = Vector3.one;
				rankRowObject.transform.localPosition = Vector3.zero;
				var rankRow = rankRowObject.GetComponent<RankUserBlackhole>();

				// Same digit split as the player's own row.
				string strMeterWithFlag = scoreData.value.ToString("0000");

				int meter = int.Parse(strMeterWithFlag.Substring(0, strMeterWithFlag.Length - 3));
				int flag = int.Parse(strMeterWithFlag.Substring(strMeterWithFlag.Length - 3, 3));

				rankRow.SetFlag(flag);
				// A matching user id marks the player's entry in the list as their own.
				rankRow.SetRank(scoreData.rank, meter,
				                scoreData.userID.CompareTo(Social.localUser.id) == 0);

				// Names arrive asynchronously through one LoadUsers call per row, so rows appear
				// first and get their names later. An empty reply leaves the name unset.
				Social.LoadUsers(new[] {
					                 scoreData.userID
				                 },
				                 profiles => {
					                 if (profiles.Length > 0)
					                 {
						                 rankRow.SetName(profiles[0].userName);
					                 }
				                 });
			}
		}
	}
	
	
	public void PlayAgain()
	{
		// Reloading the scene restarts the mode with no slide-out.
		SceneManager.LoadScene("Blackhole");
	}

	public void ExitToMap()
	{
		rtPopup.DOAnchorPos(new Vector2(0, 1000), 0.5f).SetEase(Ease.InBack).OnComplete(() => {

			SceneManager.LoadScene("Stage");
			base.Close();
		});
	}

	/// <summary>
	/// Closing goes to the map through the slide-out in ExitToMap.
	/// </summary>
	public override void Close()
	{
		ExitToMap();
	}
}
