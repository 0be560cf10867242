/*
 * Shows the stage-clear popup. It slides the panel in from off screen, works out stars and time,
 * and stores them only when they improve. New progress is reported to the platform leaderboard and
 * achievements, and the result is sent to the game server, whose reply fills a rank list. Each
 * Show creates a child rank popup that appears once the slide-in ends. The button handlers close
 * that rank popup first, slide the panel out and end the game. They then start the next stage,
 * restart the stage or load the map.
 */
using Facebook.Unity;
using System;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SuccessPopup : DGPopup {

    public RectTransform		rtPopup;
    private RankPopup			rankPopup;
    public GameObject			pfRankPopup;
    public Image[] successStars;
    public Image successStarBg;
    public Text txtSuccessStage;

    public Image successBlackholeBg;
    public GameObject buttonBlackholeComplete;

    public void Show(int stage) {
		int starCount = 0;
		float playTime = Static.Instance.gameScene.playtime;

		Vector2 rankPion = Vector2.zero;
		// The panel starts 1000 units off screen, to the left in landscape and above in portrait,
		// and comes to rest 126 units in from that edge.
		if (Static.Instance.gameScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft) {
			rtPopup.anchoredPosition = new Vector2(-1000, 0);
			rankPion = new Vector2(-126, 0);
		} else {
			rtPopup.anchoredPosition = new Vector2(0, 1000);
			rankPion = new Vector2(0, 126);
		}

		// The rank popup stays hidden and empty until the slide finishes. It is then shown for the
		// current orientation and login state.
		rankPopup = DGPopup.Create<RankPopup>(pfRankPopup, transform, false);
		rankPopup.ClearRankUser();
		rankPopup.gameObject.SetActive( false);
		rtPopup.DOAnchorPos(rankPion, 1.0f).SetEase(Ease.OutBack).OnComplete(() => {
			rankPopup.Show(transform, Static.Instance.gameScene.autoScreenOrientation.lastOrientation, FB.IsLoggedIn);
		});

        successStarBg.gameObject.SetActive(true);
        successBlackholeBg.gameObject.SetActive(false);
        txtSuccessStage.gameObject.SetActive(true);
        txtSuccessStage.text = string.Format("{0} {1}", I2.Loc.LocalizationManager.GetTermTranslation("Stage"), stage);
        buttonBlackholeComplete.SetActive(false);

		// calculate star count
		int beforeStar = DataController.Instance.GetStageStar(stage);
		// A moveCount of 0 gives 1 star and 1 gives 2; 2 or more is capped at 3. The stored star
		// count only rises.
		starCount = Mathf.Min(3, Static.Instance.gameScene.moveCount + 1);
		if (beforeStar < starCount) {
			DataController.Instance.UpdateStageStar(stage, starCount);
		}

		// calculate score
		float prevScore = DataController.Instance.GetStageScore(stage);
		// Rounds to hundredths, so 12.347 seconds becomes 12.35. A negative stored score means
		// there is none yet; otherwise only a faster time replaces it.
		playTime = Mathf.Round(playTime * 100f) / 100f;
		if (prevScore < 0 || playTime < prevScore) {
			DataController.Instance.UpdateStageScore(stage, playTime);
		}

		for (int i = 0; i < successStars.Length; i++) {
			GameObject star = successStars[i].gameObject;
			star.SetActive( false);
			if (i < starCount) {
				successStars[i].transform.localScale = new Vector3(2, 2, 1);
				successStars[i].transform.DOScale(1.0f, 0.8f).SetEase(Ease.OutBack).SetDelay( i * 0.35f + 1f).OnStart( () => {
					star.SetActive( true);
				});
			}
		}

		// stage progress update (and score update)
		if (DataController.Instance.GetLastClearedStage() + 1 <= stage && stage + 1 < Define.STAGE_MAX) {
			DataController.Instance.SetLastClearedStage(stage);

			// 스코어 리포팅
			if (Social.localUser.authenticated) {
				// report score
				try {
					// The value sent to the leaderboard is the stage number, not the play time.
					// The try/catch keeps a platform exception from stopping the popup.
					Social.ReportScore(stage, Define.scoreBoardId, (bool result) => {
						if (result) {
							Debug.Log("Report score success");
						} else {
							Debug.Log("Report score Fail");
						}
					});
				} catch {
					Debug.LogError("Social.ReportScore error");
				}

				// report achievement
				int achieveIndex = stage / Define.STAGE_PER_THEME;
				if ((stage % Define.STAGE_PER_THEME) == 0) {
					try {
						Social.ReportProgress(Define.AchievementTheme[achieveIndex - 1], 100.0, (bool result) => {
							if (result) {
								Debug.Log("Successfully reported achievement progress");
							} else {
								Debug.Log("Failed to report achievement");
							}
						});
					} catch {
						Debug.LogError("Social.ReportProgress error");
					}
				}
			}
		}

		// Load Score
		rankPopup.ClearRankUser();
	    // The server call needs a user record. With a Facebook login it also carries the token and
	    // id, and it always carries the rounded time, stars and stage.
	    if (Static.Instance.UserData != null) {
		    string url = String.Empty;

		    var paramData = new JSONObject(JSONObject.Type.OBJECT);
		    paramData.AddField("userId", Static.Instance.UserData.userId);
		    paramData.AddField("is_facebook", FB.IsLoggedIn);
		    if (FB.IsLoggedIn) {
			    paramData.AddField("fb_token", AccessToken.CurrentAccessToken.TokenString);
			    paramData.AddField("fb_id", AccessToken.CurrentAccessToken.UserId);
		    }

		    url = Define.ServerUrl + "/social/set_user_score";
		    paramData.AddField("star", starCount);
		    paramData.AddField("stageId", stage);
		    paramData.AddField("score", playTime);

		    var parameters = new WWWForm();
		    parameters.AddField("score_packet", DGCipher.EncryptParam(paramData.Print()));
		    DGWWW.Instance.POST(url, parameters, (response) => {
			    if (response != null && response.size > 0) {
				    JSONObject resultJSON = new JSONObject(response.text);
				    // Rows are added only for a zero status and an array rank_packet; any other
				    // reply leaves the list empty.
				    if (resultJSON != null && resultJSON.HasField("result_packet") &&
				        resultJSON["result_packet"]["status"].n == 0 && resultJSON.HasField("rank_packet") && resultJSON["rank_packet"].IsArray) {

					    var rankList = resultJSON.GetField("rank_packet");
					    for (int i = 0; i < rankList.Count; i++) {
						    var rankData = rankList[i];
						    string userName = rankData["fb_name"].str;
						    string fbId = rankData["fb_id"].str;
						    string fb_picture = rankData["fbPicture"].str;
						    float score = 0f;
						    // Invariant parsing reads '.' as the decimal point whatever the device
						    // locale; a value that fails to parse stays 0.
						    float.TryParse(rankData["score"].str, NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out score);
						    int rank = int.Parse(rankData["rank"].str);
						    // The row whose Facebook id matches the logged-in user is marked as
						    // the player's own.
						    bool me = fbId.CompareTo(AccessToken.CurrentAccessToken.UserId) == 0;
						    // Unity reports a destroyed popup as null, so a reply that arrives
						    // after it is gone adds no rows.
						    if (rankPopup != null) {
							    rankPopup.AddRankUser(rank, userName, fb_picture, score, me, true, Static.Instance.gameScene.autoScreenOrientation.lastOrientation);
						    }
					    }
				    }
			    }
		    }, 10f);
	    }
    }

    #region callback functions

    public void	PlayNextStage()
    {
		Vector2	pos;

		if (Static.Instance.gameScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft) {
			pos = new Vector2(-1000, 0);
		} else {
			pos = new Vector2( 0, 1000);
		}

		// The next stage loads only after both the rank popup and the panel have gone. EndGame
		// runs first, then stage + 1 is loaded into shared state before StartGame.
		rankPopup.Close(() => {
			rtPopup.DOAnchorPos( pos, 0.5f).SetEase(Ease.InBack).OnComplete( () => {
				Static.Instance.gameScene.EndGame();

				int curStage = Static.Instance.stageData.stage;
				Static.Instance.stageData = DataController.Instance.LoadNormalStage(curStage + 1);
				Static.Instance.gameScene.StartGame();

				base.Close();
			});

			// The interstitial starts while the panel slides out, unless ads were removed.
			if (Static.Instance.isNoAds == false) {
				InterstitialAds.Instance.Show();
			}
		});
	}

	public void	PlayAgain()
	{
		rankPopup.Close(() => {
			Vector2	pos;

			if (Static.Instance.gameScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft) {
				pos = new Vector2(-1000, 0);
			} else {
				pos = new Vector2( 0, 1000);
			}

			rtPopup.DOAnchorPos( pos, 0.5f).SetEase(Ease.InBack).OnComplete( () => {
				Static.Instance.gameScene.EndGame();
				Static.Instance.gameScene.StartGame();
				base.Close();
			});

			if (Static.Instance.isNoAds == false) {
				InterstitialAds.Instance.Show();
			}
		});
	}

	public void	ExitToMap()
	{
		// Leaving for the map shows no interstitial.
		rankPopup.Close(() => { 
			Vector2	pos;

			if (Static.Instance.gameScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft) {
				pos = new Vector2(-1000, 0);
			} else {
				pos = new Vector2( 0, 1000);
			}

			rtPopup.DOAnchorPos( pos, 0.5f).SetEase(Ease.InBack).OnComplete( () => {
				Static.Instance.gameScene.EndGame();
				SceneManager.LoadScene("Stage");
				base.Close();
			});
		});
	}

	#endregion

	public override void Close() {
		Vector2	pos = Vector2.zero;
		if (Static.Instance.gameScene.autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft) {
			pos = new Vector2(-1000, 0);
		} else {
			pos = new Vector2(0, 1000);
		}

		// Without a rank popup there is nothing to animate, so the base close happens at once.
		// Neither path ends the game.
		if (rankPopup != null) {
			rankPopup.Close(() => {
				rtPopup.DOAnchorPos(pos, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
					base.Close();
				});
			});
		} else {
			base.Close();
		}
	}

    public void SetOrientation (ScreenOrientation orientation) {
        // Puts the panel straight at its rest position. Orientations other than LandscapeLeft and
        // Portrait leave the panel where it is, but the rank popup still receives the new value.
        if (orientation == ScreenOrientation.LandscapeLeft) {
			rtPopup.anchoredPosition = new Vector2(-126, 0);
    	} else if (orientation == ScreenOrientation.Portrait) {
			rtPopup.anchoredPosition = new Vector2(0, 126);
	    }

		rankPopup.SetOrientation(orientation);
	}
}
