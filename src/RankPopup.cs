/*
 * Leaderboard panel that reparents itself under a given transform and lays out for landscape or
 * portrait. SetOrientation resizes the background, scroll view, grid and fitters, slides the panel
 * aside, re-lays every row, and stores currentOrientation. SetScrollNormalizedPosition reads that
 * field to pick the scroll axis, so the layout must be set before scrolling. Rows come from the
 * pfRankUser prefab; they are added one at a time under the scroll content and removed together by
 * ClearRankUser.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class RankPopup : DGPopup
{
	public GameObject pfRankUser;
	public Sprite spBgLandscape;
	public Sprite spBgPortrait;
	public Image popupBg;
	public RectTransform btnInvite;
	public RectTransform btnFbConnect;
	public ScrollRect scrollRect;
	public Image imgInvite;
	public Sprite spInvitePlus;

	private ScreenOrientation currentOrientation;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		// Resets the position that the SetOrientation slide moved, so the next show starts from
		// the origin.
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}

	public void Show(Transform parent, ScreenOrientation orientation, bool isFbLoggedIn)
	{
		gameObject.SetActive(true);
		// Logged-in users see the invite button and others the Facebook connect button; both sit
		// in one spot.
		if (isFbLoggedIn) {
			btnFbConnect.gameObject.SetActive(false);
			btnInvite.gameObject.SetActive(true);
		} else {
			btnFbConnect.gameObject.SetActive(true);
			btnInvite.gameObject.SetActive(false);
		}

		transform.SetParent(parent);
		// The first sibling draws first, so the parent's other children render over this panel.
		transform.SetAsFirstSibling();
		SetOrientation(orientation);
		// SetOrientation must run first, as it sets the field this call uses to pick the axis.
		SetScrollNormalizedPosition(0.0f);
	}

	public void Close(System.Action callback)
	{
		// Slides back to the origin over 0.25 s before hiding, then runs callback if one was
		// given.
		gameObject.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.25f).OnComplete(()=> {
			gameObject.SetActive(false);

			if (callback != null) {
				callback();
			}
		});
	}

	public void AddRankUser(int rank, string name, string pictureUrl, float score, bool isMe, bool isFloat, ScreenOrientation orientation)
	{
		// Data goes in before SetOrientation, which uses the row's rank for the picture offset and
		// resets the scale and position that reparenting may have changed.
		GameObject ru = Instantiate(pfRankUser);
		ru.transform.SetParent(scrollRect.content.transform);
		ru.GetComponent<RankUser>().setRankData(rank, name, pictureUrl, score, isMe, isFloat);
		ru.GetComponent<RankUser>().SetOrientation(orientation);

		// Each added row scrolls back to the start, which is the top in landscape or the left in
		// portrait.
		SetScrollNormalizedPosition(0);
	}

	public void ClearRankUser()
	{
		// Destroy only takes effect after the current frame, so the rows still count as children
		// until then.
		for (int i = scrollRect.content.childCount - 1; i >= 0; i--) {
			Destroy(scrollRect.content.GetChild(i).gameObject);
		}
	}

	public void SetScrollNormalizedPosition(float value)
	{
		// Updating the canvases before and after lets the scroll rect see the current content size
		// and apply the new position at once.
		Canvas.ForceUpdateCanvases();
		if (currentOrientation == ScreenOrientation.LandscapeLeft || currentOrientation == ScreenOrientation.LandscapeRight) {
			// Vertical position 1 is the top, so a value of 0 gives 1 and shows the first row; in
			// portrait, 0 is the left edge. Other orientations change nothing.
			scrollRect.verticalNormalizedPosition = 1 - value;
		} else if (currentOrientation == ScreenOrientation.Portrait) {
			scrollRect.horizontalNormalizedPosition = value;
		}
		Canvas.ForceUpdateCanvases();
	}

	/// <summary>
	/// Both landscape sides (the map turns right, the game left) take the landscape layout; any other
	/// orientation than those and Portrait changes nothing but still becomes currentOrientation.
	/// </summary>
	public void SetOrientation(ScreenOrientation orientation)
	{
		// Snaps to the origin, then tweens to (238, 0) in landscape or (0, -225) in portrait over
		// 0.2 s.
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

		if (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight) {
			popupBg.sprite = spBgLandscape;
			popupBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 287);
			popupBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 427);

			gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(238, 0), 0.2f);

			btnInvite.anchoredPosition = new Vector2(13, -163);
			btnFbConnect.anchoredPosition = new Vector2(13, -163);
			scrollRect.vertical = true;				scrollRect.horizontal = false;

			RectTransform rt = scrollRect.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 218);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 329.2f);
			rt.anchoredPosition = new Vector2(15, 34);

			GridLayoutGroup grid = scrollRect.content.GetComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(218.0f, 90.0f);
			grid.childAlignment = TextAnchor.UpperCenter;
			grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 218);
			grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 329.2f);

			ContentSizeFitter csf = scrollRect.content.GetComponent<ContentSizeFitter>();
			csf.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
			csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

			LayoutElement le = scrollRect.content.GetComponent<LayoutElement>();
			// Read after cellSize and constraint are set, so the preferred width matches the
			// landscape grid; portrait does the same with the height.
			le.preferredWidth = grid.preferredWidth;
			le.preferredHeight = 331.5f;
		} else if (orientation == ScreenOrientation.Portrait) {
			popupBg.sprite = spBgPortrait;
			popupBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 476);
			popupBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 285);

            gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -225), 0.2f);                    	

			btnInvite.anchoredPosition = new Vector2(0, -103);
			btnFbConnect.anchoredPosition = new Vector2(0, -103);
			scrollRect.vertical = false;
			scrollRect.horizontal = true;

			RectTransform rt = scrollRect.GetComponent<RectTransform>();
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 447);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 168.8f);
			rt.anchoredPosition = new Vector2(0, 26);

			GridLayoutGroup grid = scrollRect.content.GetComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(100.0f, 135.0f);
			grid.childAlignment = TextAnchor.MiddleLeft;
			grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
			grid.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 447);
			grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 168.8f);

			ContentSizeFitter csf = scrollRect.content.GetComponent<ContentSizeFitter>();
			csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			csf.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

			LayoutElement le = scrollRect.content.GetComponent<LayoutElement>();
			le.preferredWidth = 447;
			le.preferredHeight = grid.preferredHeight;
		}

		// Rows added earlier are re-laid to match; children without a RankUser are skipped.
		for (int i = 0; i < scrollRect.content.childCount; i++) {
			RankUser ru = scrollRect.content.transform.GetChild(i).GetComponent<RankUser>();
			if (ru != null) {
				ru.SetOrientation(orientation);
			}
		}

		currentOrientation = orientation;

		System.GC.Collect();
	}

	public void ShowInvite()
	{
		if (Static.Instance.stageScene != null) {
			Static.Instance.stageScene.ShowInvite();
		} else if (Static.Instance.gameScene != null) {
			Static.Instance.gameScene.ShowInvite();
		}
	}

	public void FacebookLogin()
	{
		// When logged in, the button logs out and reloads the Intro scene. Otherwise it asks for
		// login and reloads Intro only if the login was not cancelled and succeeded.
		if (FB.IsLoggedIn) {
			FB.LogOut();
			Debug.Log("FB Logout");
			SceneManager.LoadScene("Intro");
		} else {
			List<string> perms = new List<string>();
			perms.Add("public_profile,user_friends,email");

			FB.LogInWithReadPermissions(perms, delegate (ILoginResult result) {
				if (!result.Cancelled && FB.IsLoggedIn) {
					Debug.Log("Facebook login success => " + AccessToken.CurrentAccessToken.UserId);
					SceneManager.LoadScene("Intro");
				} else {
					Debug.Log("Facebook login failed");
				}
			});
		}
	}
}
