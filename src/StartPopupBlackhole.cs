/*
 * Shows the Blackhole mode start panel with a top-20 all-time public leaderboard from Google Play
 * Games. Start slides the panel into place. If the player is signed in, Start loads the scores and
 * adds the player's row, then one row per top score; signed out, it hides the titles and greys the
 * background. Each row decodes the leaderboard value into a score and a flag, and the names of
 * top-score rows load afterward, one request each. Close and StartGame slide the panel out, and
 * StartGame loads the Blackhole scene.
 */
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
public class StartPopupBlackhole : DGPopup
{
	public RectTransform rtPopup;

	public Transform gridRank;

	public GameObject titles;

	public Image blackholeBG;

	public GameObject indicator;

	public void Start()
	{
		// Snaps the panel 1000 units up and tweens it to the anchor centre.
		this.rtPopup.transform.localPosition = new Vector3(0f, 1000f, 0f);
		this.rtPopup.DOAnchorPos(Vector2.zero, 0.7f, false).SetEase(Ease.OutBack);
		if (Social.localUser != null && Social.localUser.authenticated)
		{
			this.indicator.SetActive(true);
			PlayGamesPlatform.Instance.LoadScores(Define.blackScoreBoardId, LeaderboardStart.TopScores, 20, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, delegate(LeaderboardScoreData scoreData)
			{
				this.indicator.SetActive(false);
				// The player's own row, when they have a score, is added first, above the top
				// list.
				if (scoreData.PlayerScore != null)
				{
					this.AddLocalUserScore(scoreData.PlayerScore);
				}
				this.AddGlobalUserScores(scoreData.Scores);
			});
		}
		else
		{
			this.titles.SetActive(false);
			this.blackholeBG.color = new Color32(100, 100, 100, byte.MaxValue);
		}
	}

	private void AddLocalUserScore(IScore scoreData)
	{
		if (this.gridRank != null)
		{
			GameObject rankRowObject = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Popup/Blackhole Rank User"), this.gridRank);
			rankRowObject.transform.localScale = Vector3.one;
			rankRowObject.transform.localPosition = Vector3.zero;
			RankUserBlackhole rankRow = rankRowObject.GetComponent<RankUserBlackhole>();
			string scoreWithFlag = scoreData.value.ToString("0000");
			// Each leaderboard value packs a score and a three-digit flag: the last three digits
			// are the flag and the rest is the score, e.g. 123045 gives score 123 and flag 45.
			// Values under four digits are read as four, e.g. 7 gives score 0 and flag 7.
			int score = int.Parse(scoreWithFlag.Substring(0, scoreWithFlag.Length - 3));
			int flag = int.Parse(scoreWithFlag.Substring(scoreWithFlag.Length - 3, 3));
			rankRow.SetFlag(flag);
			// true marks the row as the local player's.
			rankRow.SetRank(scoreData.rank, score, true);
			rankRow.SetName(Social.localUser.userName);
		}
	}

	private void AddGlobalUserScores(IScore[] scores)
	{
		if (this.gridRank != null)
		{
			// A top list holding only the player would repeat the row AddLocalUserScore added, so
			// it is skipped; with more entries the player appears again, flagged by id.
			if (scores.Length == 1 && scores[0].userID.CompareTo(Social.localUser.id) == 0)
			{
				return;
			}
			for (int i = 0; i < scores.Length; i++)
			{
				IScore scoreData = scores[i];
				GameObject rankRowObject = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Popup/Blackhole Rank User"), this.gridRank);
				rankRowObject.transform.localScale = Vector3.one;
				rankRowObject.transform.localPosition = Vector3.zero;
				RankUserBlackhole rankRow = rankRowObject.GetComponent<RankUserBlackhole>();
				string scoreWithFlag = scoreData.value.ToString("0000");
				int score = int.Parse(scoreWithFlag.Substring(0, scoreWithFlag.Length - 3));
				int flag = int.Parse(scoreWithFlag.Substring(scoreWithFlag.Length - 3, 3));
				rankRow.SetFlag(flag);
				rankRow.SetRank(scoreData.rank, score, scoreData.userID.CompareTo(Social.localUser.id) == 0);
				// Names load asynchronously per row; rankRow is declared inside the loop, so each
				// callback fills its own row, and a row keeps no name if no profile returns.
				Social.LoadUsers(new string[]
				{
					scoreData.userID
				}, delegate(IUserProfile[] profiles)
				{
					if (profiles.Length > 0)
					{
						rankRow.SetName(profiles[0].userName);
					}
				});
			}
		}
	}

	public override void Close()
	{
		Vector2 pos = Vector2.zero;
		// Slides out left in landscape and up otherwise, though Start always slides in from above.
		if (Static.Instance.stageScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight)
		{
			pos = new Vector2(-1000f, 0f);
		}
		else
		{
			pos = new Vector2(0f, 1000f);
		}
		this.rtPopup.DOAnchorPos(pos, 0.5f, false).SetEase(Ease.InBack).OnComplete(delegate
		{
			base.Close();
		});
	}

    public void StartGame()
    {
        Vector2 pos = Vector2.zero;
        if (Static.Instance.stageScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight)
        {
            pos = new Vector2(-1000f, 0f);
        }
        else
        {
            pos = new Vector2(0f, 1000f);
        }
        this.rtPopup.DOAnchorPos(pos, 0.5f, false).SetEase(Ease.InBack).OnComplete(delegate
        {
            // The scene loads at the next frame, so base.Close still runs.
            SceneManager.LoadScene("Blackhole");
            base.Close();
        });
    }

	public void SetOrientation(ScreenOrientation orientation)
	{
		// Snaps the panel to its resting spot for the orientation; other orientations keep the
		// current position.
		if (orientation == ScreenOrientation.LandscapeRight)
		{
			this.rtPopup.anchoredPosition = new Vector2(-126f, 0f);
		}
		else if (orientation == ScreenOrientation.Portrait)
		{
			this.rtPopup.anchoredPosition = new Vector2(0f, 126f);
		}
	}
}
