/*
 * Shows the pre-game panel for a normal stage: stage number, earned stars, board size and a
 * ranking of scores for that stage. Show loads the stage into Static.Instance.stageData and slides
 * the panel in from the side or the top, depending on the last orientation. It then creates a
 * RankPopup child and shows it when the slide ends. If the player is logged in to Facebook, Show
 * also fetches the stage ranking from the game server into that child. Close and StartGame close
 * the ranking first, then slide out, and StartGame loads the Game scene. Show must run before
 * Close, StartGame or SetOrientation, which use the RankPopup it creates.
 */
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class StartPopup : DGPopup
{
    public RectTransform rtPopup;

    public Text txtStage;

    public Text txtBoardSize;

    public Image starBg;

    public Image[] stars;

    private RankPopup rankPopup;

    public GameObject pfRankPopup;

	public void Show(int stage)
	{
		// Reuses stage data already loaded for this stage.
		if (Static.Instance.stageData == null || Static.Instance.stageData.stage != stage)
		{
			Static.Instance.stageData = DataController.Instance.LoadNormalStage(stage);
		}
		this.txtStage.text = string.Format("{0} {1}", LocalizationManager.GetTermTranslation("Stage"), stage);
		int stageStar = DataController.Instance.GetStageStar(stage);
		this.starBg.gameObject.SetActive(true);
		// Shows the first stageStar star images, e.g. 2 lights indices 0 and 1.
		for (int i = 0; i < this.stars.Length; i++)
		{
			GameObject star = this.stars[i].gameObject;
			star.SetActive(i < stageStar);
		}
		this.txtStage.font = (LocalizationManager.FindAsset(LocalizationManager.GetTermTranslation("Quicksand-Bold")) as Font);
		// Square boards only: 7 gives "7x7".
		this.txtBoardSize.text = string.Format("{0}x{0}", Static.Instance.stageData.boardSize);
		Vector2 targetPos = Vector2.zero;
		// Landscape slides in from 1000 units left to x -126, any other orientation from 1000 up
		// to y 126, the same spots SetOrientation uses.
		if (Static.Instance.stageScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight)
		{
			this.rtPopup.anchoredPosition = new Vector2(-1000f, 0f);
			targetPos = new Vector2(-126f, 0f);
		}
		else
		{
			this.rtPopup.anchoredPosition = new Vector2(0f, 1000f);
			targetPos = new Vector2(0f, 126f);
		}
		// The RankPopup starts empty and hidden and is shown when the slide-in ends, so ranking
		// rows may be added before it is visible.
		this.rankPopup = DGPopup.Create<RankPopup>(this.pfRankPopup, base.transform, false);
		this.rankPopup.ClearRankUser();
		this.rankPopup.gameObject.SetActive(false);
        this.rtPopup.DOAnchorPos(targetPos, 0.7f, false).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.rankPopup.Show(this.transform, Static.Instance.stageScene.autoScreenOrientation.lastOrientation, Facebook.Unity.FB.IsLoggedIn);
        });
        if (Static.Instance.UserData != null && Facebook.Unity.FB.IsLoggedIn)
		{
			JSONObject paramData = new JSONObject(JSONObject.Type.OBJECT);
			paramData.AddField("userId", Static.Instance.UserData.userId);
			paramData.AddField("stageId", stage);
			paramData.AddField("fb_token", AccessToken.CurrentAccessToken.TokenString);
			paramData.AddField("fb_id", AccessToken.CurrentAccessToken.UserId);
			WWWForm form = new WWWForm();
			form.AddField("score_packet", DGCipher.EncryptParam(paramData.Print(false)));
			string url = Define.ServerUrl + "/social/get_stage_rank";
			DGSingleton<DGWWW>.Instance.POST(url, form, delegate(WWW response)
			{
				if (response != null)
				{
					JSONObject json = new JSONObject(response.text, -2, false, false);
					if (json.HasField("result_packet"))
					{
						JSONObject resultPacket = json["result_packet"];
						// Rows are added only for status 0 with an array rank_packet; a rank that
						// isn't an integer string makes int.Parse throw, ending the loop.
						if (resultPacket["status"].n == 0f && json.HasField("rank_packet") && json["rank_packet"].IsArray)
						{
							JSONObject rankList = json.GetField("rank_packet");
							for (int i = 0; i < rankList.Count; i++)
							{
								JSONObject row = rankList[i];
								string userName = row["fb_name"].str;
								string fbId = row["fb_id"].str;
								string pictureUrl = row["fbPicture"].str;
								float score = 0f;
								// A score that fails to parse shows as 0. The server sends a dot
								// as decimal separator, whatever the device's locale.
								float.TryParse(row["score"].str, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out score);
								int rank = int.Parse(row["rank"].str);
								// The row whose fb_id equals the logged-in user's id is flagged as
								// the player's own.
								bool isMe = fbId.CompareTo(AccessToken.CurrentAccessToken.UserId) == 0;
								this.rankPopup.AddRankUser(rank, userName, pictureUrl, score, isMe, true, Static.Instance.stageScene.autoScreenOrientation.lastOrientation);
							}
						}
					}
				}
			}, 10f);
		}
	}

	public override void Close()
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
		// Slides out only after the RankPopup reports it has closed, leaving in the direction it
		// came from.
		this.rankPopup.Close(delegate
		{
			this.rtPopup.DOAnchorPos(pos, 0.5f, false).SetEase(Ease.InBack).OnComplete(delegate
			{
				base.Close();
			});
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
		this.rankPopup.Close(delegate
		{
			this.rtPopup.DOAnchorPos(pos, 0.5f, false).SetEase(Ease.InBack).OnComplete(delegate
			{
				// LoadScene takes effect at the next frame, so base.Close still runs on this
				// popup.
				SceneManager.LoadScene("Game");
				base.Close();
			});
		});
	}

	public void SetOrientation(ScreenOrientation orientation)
	{
		if (orientation == ScreenOrientation.LandscapeRight)
		{
			this.rtPopup.anchoredPosition = new Vector2(-126f, 0f);
		}
		else if (orientation == ScreenOrientation.Portrait)
		{
			this.rtPopup.anchoredPosition = new Vector2(0f, 126f);
		}
		// Orientations other than LandscapeRight and Portrait keep the panel where it is but are
		// still passed on to the ranking.
		this.rankPopup.SetOrientation(orientation);
	}
}
