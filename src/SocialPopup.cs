/*
 * Shows a friend picker that slides in and lists one row per friend, for asking friends for a
 * hint, sending them one, or inviting friends who don't play yet. Show clears the rows and
 * rebuilds them either from the shared Static.Instance.friends list (Ask, Send) or from an
 * invitable-friends list (Invite). That list comes from the Facebook Graph API and is cached in
 * PlayerPrefs for a day. OnClickSend sends a Facebook app request to the checked rows. Ask and
 * Send also report to the game server and, once it confirms, clear each friend's flag and close
 * the popup. An invite time stored per friend hides that friend from the invite list for a day.
 */
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SocialPopup : DGPopup
{
	public enum Tab
	{
		None,
		Ask,
		Send,
		Invite
	}

	/// <summary>
	/// Starts as None, the enum's default, so the first Show plays the slide-in; Show returns at
	/// once when asked for the tab already shown.
	/// </summary>
	private SocialPopup.Tab _tab;

	public RectTransform rtPopup;

	public GameObject pfFriend;

	public Transform contents;

	public Sprite spTabOn;

	public Sprite spTabOff;

	public Button tabAllFriend;

	public Button tabGameFriend;

	public Text txtTitle;

	public ScrollRect scrollRect;

	public GameObject indicator;

	public GridLayoutGroup grid;

	public Toggle toggleSelectAll;

	/// <summary>
	/// Rows currently shown, in build order; OnClickSend and OnValueChangedSelectAll work on this
	/// list, and Show empties it together with the row objects.
	/// </summary>
	public List<SocialFriend> friends = new List<SocialFriend>();

	/// <summary>
	/// Invite-tab friends, filled once by ParseInvitableFriends and kept for the popup's lifetime,
	/// so returning to Invite rebuilds rows without loading again.
	/// </summary>
	private List<Friend> allFriends = new List<Friend>();

	private void OnDestroy()
	{
		// Forces a full managed garbage collection every time the popup is destroyed.
		GC.Collect();
	}

	public void Show(SocialPopup.Tab tab)
	{
		if (this._tab == tab)
		{
			return;
		}
		// Ends a running slide-in first, so its callback builds no rows for the tab left behind.
		this.rtPopup.DOKill(true);
		// Destroy is deferred to the end of the frame, so the old rows still exist beside the new
		// ones until then.
		for (int i = this.contents.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.contents.GetChild(i).gameObject);
		}
		this.friends.Clear();
		// Only the first Show after creation slides the panel in; later tab switches rebuild rows
		// at once.
		bool firstShow = this._tab == SocialPopup.Tab.None;
		this._tab = tab;
		if (firstShow)
		{
			this.scrollRect.gameObject.SetActive(false);
			this.indicator.SetActive(true);
			// Puts the panel 1000 units above and tweens it to local y 25 over one second; rows
			// are built only when the tween ends, while the indicator shows.
			this.rtPopup.anchoredPosition = new Vector2(0f, 1000f);
			this.rtPopup.DOLocalMoveY(25f, 1f, false).SetEase(Ease.OutBack).OnComplete(delegate
			{
				this.indicator.SetActive(false);
				this.scrollRect.gameObject.SetActive(true);
				if (tab == SocialPopup.Tab.Invite)
				{
					this.LoadAllFriends();
				}
				else if (tab == SocialPopup.Tab.Ask)
				{
					this.AddAskFriends();
				}
				else if (tab == SocialPopup.Tab.Send)
				{
					this.AddSendFriends();
				}
				// After the slide-in every row is unchecked, overriding the builders' pre-check.
				// For Invite, AddAllFriends checks its own rows, so their final state depends on
				// whether loading finished before this line.
				this.OnValueChangedSelectAll(false);
				this.toggleSelectAll.isOn = false;
			});
		}
		else
		{
			if (tab == SocialPopup.Tab.Invite)
			{
				this.LoadAllFriends();
			}
			else if (tab == SocialPopup.Tab.Ask)
			{
				this.AddAskFriends();
			}
			else if (tab == SocialPopup.Tab.Send)
			{
				this.AddSendFriends();
			}
			// A tab switch checks the first 50 rows instead.
			this.OnValueChangedSelectAll(true);
			this.toggleSelectAll.isOn = true;
		}
		// Ask/Send buttons are hidden on Invite; otherwise the shown tab's button gets spTabOn and
		// the other spTabOff.
		this.tabAllFriend.gameObject.SetActive(tab != SocialPopup.Tab.Invite);
		this.tabGameFriend.gameObject.SetActive(tab != SocialPopup.Tab.Invite);
		this.tabAllFriend.image.sprite = ((tab != SocialPopup.Tab.Ask) ? this.spTabOff : this.spTabOn);
		this.tabGameFriend.image.sprite = ((tab != SocialPopup.Tab.Send) ? this.spTabOff : this.spTabOn);
		if (tab == SocialPopup.Tab.Invite)
		{
			this.txtTitle.GetComponent<Localize>().SetTerm("Invite friends", null);
		}
		else
		{
			this.txtTitle.GetComponent<Localize>().SetTerm("UI_Gift_Tab", null);
		}
	}

	public void SocialTabAll()
	{
		this.Show(SocialPopup.Tab.Ask);
	}

	public void SocialTabGame()
	{
		this.Show(SocialPopup.Tab.Send);
	}

	public void SetOrientation(ScreenOrientation orientation)
	{
		// LandscapeRight gets the wide layout with three grid columns; every other orientation
		// gets the tall layout with two.
		if (orientation == ScreenOrientation.LandscapeRight)
		{
			this.rtPopup.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 520f);
			this.rtPopup.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 820f);
			this.scrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 228f);
			this.scrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 744f);
			this.scrollRect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -4f);
			this.grid.constraintCount = 3;
		}
		else
		{
			this.rtPopup.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 820f);
			this.rtPopup.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 570f);
			this.scrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 526f);
			this.scrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 496f);
			this.scrollRect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -2f);
			this.grid.constraintCount = 2;
		}
	}

	private void AddAllFriends()
	{
		// row.index is the position in allFriends, not in friends; only invitable friends get
		// rows, so the two can differ.
		for (int i = 0; i < this.allFriends.Count; i++)
		{
			Friend friend = this.allFriends[i];
			if (friend.isInvitable)
			{
				GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.pfFriend);
				go.transform.SetParent(this.contents);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				SocialFriend row = go.GetComponent<SocialFriend>();
				row.index = i;
				// Pre-checks friends whose allFriends index is under 50, except in the macOS
				// editor; the select-all pass below then re-sets checks by row position.
				if (Application.platform != RuntimePlatform.OSXEditor && i < 50)
				{
					row.SetChecked(true);
				}
				this.friends.Add(row);
				row.fbId = friend.fbId;
				row.SetData(friend.name, friend.pictureUrl);
			}
		}
		this.indicator.SetActive(false);
		// Checks the first 50 rows and unchecks the rest, e.g. 70 rows gives rows 0–49 on and
		// 50–69 off.
		this.OnValueChangedSelectAll(true);
		this.toggleSelectAll.isOn = true;
	}

	private void ParseInvitableFriends(JSONObject json)
	{
		// Expects {data:[{id,name,picture:{data:{url}}}]}; a response without data, such as an
		// error body, adds no friends and builds no rows.
		if (json.HasField("data"))
		{
			json = json["data"];
			for (int i = 0; i < json.Count; i++)
			{
				// Missing fields fall back to id "0", empty name and picture, and not invitable.
				string fbId = "0";
				bool invitable = false;
				string pictureUrl = string.Empty;
				string friendName = string.Empty;
				if (json[i].HasField("id") && json[i]["id"].IsString)
				{
					fbId = json[i]["id"].str;
				}
				if (json[i].HasField("picture") && json[i]["picture"].HasField("data") && json[i]["picture"]["data"].HasField("url"))
				{
					// Every friend of the invitable list with picture data is invitable, photo or not.
					invitable = true;
					pictureUrl = json[i]["picture"]["data"]["url"].str;
				}
				if (json[i].HasField("name") && json[i]["name"].IsString)
				{
					friendName = json[i]["name"].str;
					if (friendName.Contains("\\u"))
					{
						friendName = DGMisc.DecodeEncodedNonAsciiCharacters(friendName);
					}
				}
				Friend item = new Friend(fbId, 0, invitable, pictureUrl, friendName);
				this.allFriends.Add(item);
				// A friend invited under a day ago, by the local-time ticks OnClickSend stores
				// under invite_time_<id>, is marked not invitable; a missing or unparsable value
				// reads as 0 and changes nothing.
				long inviteTicks = 0L;
				long.TryParse(PlayerPrefs.GetString(string.Format("invite_time_{0}", fbId), "0"), out inviteTicks);
				if (inviteTicks > 0L)
				{
					DateTime invitedAt = new DateTime(inviteTicks);
					if (invitedAt > DateTime.Now.AddDays(-1.0))
					{
						item.isInvitable = false;
					}
				}
			}
			this.AddAllFriends();
		}
	}

	private void LoadAllFriends()
	{
		this.indicator.SetActive(true);
		// allFriends is filled only once; when it already holds friends, rows are rebuilt from
		// memory with no cache read or request.
		if (this.allFriends.Count == 0)
		{
			bool isLoaded = false;
			// The cache is keyed by the current Facebook user id and used while its UTC timestamp
			// is under a day old; an unparsable timestamp reads as tick 0 and counts as stale.
			if (PlayerPrefs.HasKey(string.Format("InvitableFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId)))
			{
				long cacheTicks = 0L;
				long.TryParse(PlayerPrefs.GetString(string.Format("InvitableFriendsTimestamp_{0}", AccessToken.CurrentAccessToken.UserId), "0"), out cacheTicks);
				if (new DateTime(cacheTicks) > DateTime.UtcNow.AddDays(-1.0))
				{
					isLoaded = true;
					JSONObject json = new JSONObject(PlayerPrefs.GetString(string.Format("InvitableFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId)), -2, false, false);
					this.ParseInvitableFriends(json);
					UnityEngine.Debug.Log("local friends data loaded");
				}
			}
			if (!isLoaded)
			{
				// Requests up to 200 invitable friends with id, name and square picture.
				FB.API("me/invitable_friends?fields=id,name,picture.type(square)&limit=200", HttpMethod.GET, delegate(IGraphResult result)
				{
					// Unity's overloaded null check skips the work if the popup was destroyed
					// before the response arrived.
					if (this != null)
					{
						this.indicator.SetActive(false);
						JSONObject json = new JSONObject(result.RawResult, -2, false, false);
						// Parses even on error; an error body has no data field, so nothing is
						// added.
						this.ParseInvitableFriends(json);
						// Only a response without error is cached, so a failed load is fetched again.
						if (string.IsNullOrEmpty(result.Error))
						{
							PlayerPrefs.SetString(string.Format("InvitableFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId), result.RawResult);
							PlayerPrefs.SetString(string.Format("InvitableFriendsTimestamp_{0}", AccessToken.CurrentAccessToken.UserId), DateTime.UtcNow.Ticks.ToString());
							PlayerPrefs.Save();
						}
					}
				}, null);
			}
		}
		else
		{
			this.AddAllFriends();
		}
	}

	/// <summary>
	/// row.index is the friend's position in Static.Instance.friends; after a confirmed send
	/// OnClickSend clears isAskable on that entry by this index.
	/// </summary>
	private void AddAskFriends()
	{
		for (int i = 0; i < Static.Instance.friends.Count; i++)
		{
			Friend friend = Static.Instance.friends[i];
			if (friend.isAskable)
			{
				GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.pfFriend);
				go.transform.SetParent(this.contents);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				SocialFriend row = go.GetComponent<SocialFriend>();
				row.index = i;
				row.fbId = friend.fbId;
				if (i < 50)
				{
					row.SetChecked(true);
				}
				this.friends.Add(row);
				row.SetData(friend.name, friend.pictureUrl);
			}
		}
	}

	/// <summary>
	/// Same as AddAskFriends, filtered on isSendable for the Send tab.
	/// </summary>
	private void AddSendFriends()
	{
		for (int i = 0; i < Static.Instance.friends.Count; i++)
		{
			Friend friend = Static.Instance.friends[i];
			if (friend.isSendable)
			{
				GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.pfFriend);
				go.transform.SetParent(this.contents);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				SocialFriend row = go.GetComponent<SocialFriend>();
				row.index = i;
				row.fbId = friend.fbId;
				if (i < 50)
				{
					row.SetChecked(true);
				}
				this.friends.Add(row);
				row.SetData(friend.name, friend.pictureUrl);
			}
		}
	}

	public void OnClickSend()
	{
		// Invite sends one app request to every checked row, with a recipient cap of 1000.
		if (this._tab == SocialPopup.Tab.Invite)
		{
			List<string> inviteIds = new List<string>();
			for (int i = 0; i < this.friends.Count; i++)
			{
				SocialFriend socialFriend = this.friends[i];
				if (socialFriend.IsChecked())
				{
					inviteIds.Add(socialFriend.fbId);
				}
			}
			FB.AppRequest("Come to play Stars Link with me!", inviteIds, null, null, new int?(1000), string.Empty, "Invite Friends", delegate(IAppRequestResult result)
			{
				if (!result.Cancelled)
				{
					if (string.IsNullOrEmpty(result.Error))
					{
						// Reads the checks again when the dialog returns, stores a local-time
						// invite time for each checked row and removes it; walking back to front
						// keeps indexes valid while removing.
						for (int j = this.friends.Count - 1; j >= 0; j--)
						{
							SocialFriend socialFriend2 = this.friends[j];
							if (socialFriend2.IsChecked())
							{
								PlayerPrefs.SetString(string.Format("invite_time_{0}", socialFriend2.fbId), DateTime.Now.Ticks.ToString());
								UnityEngine.Object.Destroy(socialFriend2.gameObject);
								this.friends.Remove(socialFriend2);
							}
						}
						this.OnValueChangedSelectAll(true);
						this.toggleSelectAll.isOn = true;
					}
				}
			});
		}
		else
		{
			List<string> fbId = new List<string>();
			List<SocialFriend> sentFriends = new List<SocialFriend>();
			// Snapshots the tab and checked rows, since the server reply arrives later and the
			// user may switch tabs meanwhile.
			SocialPopup.Tab sentTab = this._tab;
			for (int j = 0; j < this.friends.Count; j++)
			{
				SocialFriend socialFriend2 = this.friends[j];
				if (socialFriend2.IsChecked())
				{
					fbId.Add(socialFriend2.fbId);
					sentFriends.Add(socialFriend2);
				}
			}
			string message;
			if (this._tab == SocialPopup.Tab.Ask)
			{
				// The localized term is a format string taking the player's Facebook name as {0}.
				message = string.Format(LocalizationManager.GetTermTranslation("Needs_to_get_hint"), Static.Instance.UserData.fb_name);
			}
			else
			{
				message = string.Format(LocalizationManager.GetTermTranslation("Sends_you_hint"), Static.Instance.UserData.fb_name);
			}
			// Any tab other than Ask is reported as Send.
			string requestType = (this._tab != SocialPopup.Tab.Ask) ? "Send Life" : "Ask Life";
			FB.AppRequest(message, fbId, null, null, new int?(1000), string.Empty, string.Empty, delegate(IAppRequestResult result)
			{
				if (!result.Cancelled)
				{
					if (string.IsNullOrEmpty(result.Error))
					{
						if (Static.Instance.UserData != null)
						{
							// The server report follows only a successful Facebook dialog with
							// user data present; target_id holds the ids joined by commas and the
							// whole packet is encrypted into one form field.
							JSONObject packet = new JSONObject(JSONObject.Type.OBJECT);
							packet.AddField("userId", Static.Instance.UserData.userId);
							packet.AddField("fb_id", AccessToken.CurrentAccessToken.UserId);
							packet.AddField("target_id", Utilities.ToCommaSeparateList(fbId));
							packet.AddField("type", requestType);
							WWWForm form = new WWWForm();
							form.AddField("social_packet", DGCipher.EncryptParam(packet.Print(false)));
							DGSingleton<DGWWW>.Instance.POST(Define.ServerUrl + "/social/send_app_request", form, delegate(WWW response)
							{
								if (response != null)
								{
									JSONObject json = new JSONObject(response.text, -2, false, false);
									if (json.HasField("result_packet"))
									{
										JSONObject resultPacket = json["result_packet"];
										// Only status 0 counts as success; any other status, a
										// missing result_packet or a null response leaves flags
										// unchanged and the popup open.
										if (resultPacket["status"].n == 0f)
										{
											// Marks the rows that were checked when the request
											// was sent, for the tab it was sent from.
											for (int j = 0; j < sentFriends.Count; j++)
											{
												SocialFriend socialFriend = sentFriends[j];
												if (sentTab == SocialPopup.Tab.Ask)
												{
													Static.Instance.friends[socialFriend.index].isAskable = false;
													PlayerPrefs.SetString(string.Format("ask_time_{0}", socialFriend.fbId), DateTime.Now.Ticks.ToString());
												}
												else if (sentTab == SocialPopup.Tab.Send)
												{
													Static.Instance.friends[socialFriend.index].isSendable = false;
													PlayerPrefs.SetString(string.Format("send_time_{0}", socialFriend.fbId), DateTime.Now.Ticks.ToString());
												}
											}
											this.Close();
										}
									}
								}
							}, 10f);
						}
					}
				}
			});
		}
	}

	public override void Close()
	{
		// Slides the panel 1000 units up over half a second and closes only when the tween ends.
		this.rtPopup.DOAnchorPos(new Vector2(0f, 1000f), 0.5f, false).SetEase(Ease.InBack).OnComplete(delegate
		{
			base.Close();
		});
	}

	public void OnValueChangedSelectAll(bool value)
	{
		// true checks only the first 50 rows and unchecks the rest; false unchecks all. A friend
		// checked past row 50 is cleared by any select-all.
		for (int i = 0; i < this.friends.Count; i++)
		{
			if (value && i >= 50)
			{
				this.friends[i].toggle.isOn = false;
			}
			else
			{
				this.friends[i].toggle.isOn = value;
			}
		}
	}

	public SocialPopup.Tab GetCurrentTab()
	{
		return this._tab;
	}
}
