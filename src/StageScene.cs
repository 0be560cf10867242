/*
 * Runs the stage-select screen. It loads settings, places the player's and friends' portraits,
 * builds the horizontally scrolling stage map and picks a popup or ad to show. Start sets
 * everything up once, spreading the work over several frames. SetScene, ScrollToStage and OnScroll
 * keep the scroll position, background colour, three recycled stage button groups and portrait
 * layer in step. SetBannerAdsVisible moves the menu, the Ixrera button, the side panel and the
 * theme strip around the banner. The popup fields stay set while a popup is open, so Update's
 * Escape handling closes the topmost one.
 */
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using Ixrera;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Registers itself in Static.Instance while enabled so other code can reach the live stage screen,
/// and clears that reference on disable.
/// </summary>
public class StageScene : MonoBehaviour {
	public RectTransform canvas;
	public RectTransform adsBg;
	public AutoScreenOrientation autoScreenOrientation;
	public GameObject pfSoundPool;
	public RectTransform uiPanel;

	/// <summary>
	/// Starts at -1 so the first SetBackgroundColor call always applies a colour, because every
	/// clamped index (0..19) differs from it.
	/// </summary>
	private int bgColorIndex = -1;
	/// <summary>
	/// Starts at -1 so the first SetStageButtons call always assigns the three groups, because
	/// every clamped page (0..29) differs from it.
	/// </summary>
	private int buttonGroupIndex = -1;
	public GameObject indicator;

	// popups
	private SettingsPopup settingsPopup;
	public GameObject pfSettingsPopup;
	private StartPopup startPopup;
	public GameObject pfStartPopup;
	private StartPopupBlackhole blackholeStartPopup;
	private QuitGamePopup quitPopup;
	public GameObject pfQuitGamePopup;
	private SocialPopup socialPopup;
	public GameObject pfSocialPopup;
	private CommonPopup commonPopup;
	public GameObject pfCommonPopup;
	private CommonPopup fbConnectPopup;
	public GameObject pfFbConnectPopup;
	private RatingPopup ratingPopup;
	public GameObject pfRatingPopup;
	private HintShopPopup hintShopPopup;
	public GameObject pfHintShopPopup;
	private PromoListPanel promoListPopup;
	public GameObject pfPromoListPopup;

	// Ixrera
	public RectTransform btnIxrera;

	// side view
	public RectTransform panelSide;
	public GameObject panelSideDark;
	public RectTransform panelRoadmap;
	public ScrollRect roadmapScroll;
	public RoadMapTheme[] roadmapThemeArray;
	public GameObject pfFriendPortrait;
	public RectTransform panelMailbox;
	public Transform mailBoxContents;
	public GameObject pfMailElement;
	public GameObject inboxEmpty;
	public GameObject btnNoAds;

	// prefab - stage panel
	public ScrollRect stageScroll;
	public GameObject stagePanel;
	public ScrollRect themeScroll;
	public RectTransform themeContainer;
	/// <summary>
	/// Banner height converted to world units by SetBannerAdsVisible, and 0 while the banner is
	/// hidden.
	/// </summary>
	private float bannerHeight = 0f;
	public StageButtonGroup[] stageButtonGroups;

	public GradientBackground gradientBackground;
	public Sprite spButtonPicBorder;
	public GameObject pfStageButtonPortrait;
	public RectTransform picturesContainer;
	public RectTransform picturesGroup;
	/// <summary>
	/// Roadmap portraits of friends, kept so that an orientation change can reset their local z.
	/// </summary>
	private List<GameObject> roadmapFriends = new List<GameObject>();

	public SpriteRenderer th5Cloud;
	public SpriteRenderer th6LightHouse;

	/// <summary>
	/// Stage-button portraits of friends, keyed by the 1-based stage each friend will play next;
	/// Start caps each list at three.
	/// </summary>
	private Dictionary<int, List<GameObject>> portraitContainer = new Dictionary<int, List<GameObject>>();
	/// <summary>
	/// Set only when UserData exists, so UpdateMyPortrait checks both portraits for null before
	/// moving them.
	/// </summary>
	private GameObject buttonPortrait = null;
	private GameObject roadmapPortrait = null;

	public RectTransform btnMenu;

	public Text txtHintCount;
	public GameObject btnFbLike;
	public GameObject inboxMark;

	/// <summary>
	/// Unregistered again in OnDisable.
	/// </summary>
	void OnEnable() {
		Static.Instance.stageScene = this;
	}

	void OnDisable() {
		Static.Instance.stageScene = null;
	}

	// Use this for initialization
	IEnumerator Start () {
		// Creates the sound pool only if none is initialised yet, so the scene can be re-entered
		// without creating a second pool.
		if (!SoundPool.IsInit()) {
			Instantiate (pfSoundPool);
		}

		// Without no-ads, the purchase button is shown. On iPhone, a restore check may then switch
		// no-ads on and hide the button again.
		if (!Static.Instance.isNoAds) {
			btnNoAds.SetActive(true);

			// Check NoAds Owned
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				CheckNoAdsOwned();
			}
		}

		// Applies the saved language only if the localization manager still has it; on the first
		// run, the current language is saved instead.
		if (PlayerPrefs.HasKey("language")) {
			var lang = PlayerPrefs.GetString("language");
			if (LocalizationManager.HasLanguage(lang, true, true)) {
				LocalizationManager.CurrentLanguage = lang;
			}
		} else {
			PlayerPrefs.SetString("language", LocalizationManager.CurrentLanguage);
		}


		UpdateHintCount();
		// Waits one frame before subscribing to orientation events and building the portraits.
		yield return 0;

		autoScreenOrientation.orientationChanged += OnScreenOrientationChanged;

		// set pictures
		if (Static.Instance.UserData != null) {
			// The player's own portraits exist only when UserData is set. They are created before
			// SetScene, because SetScene calls UpdateMyPortrait.
			roadmapPortrait = Instantiate (pfFriendPortrait, Vector3.zero, Quaternion.identity);
			buttonPortrait = Instantiate (pfStageButtonPortrait);
			buttonPortrait.transform.SetParent (picturesGroup, false);
			buttonPortrait.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			UpdateMyPortrait ();
			roadmapPortrait.transform.localScale = Vector3.one * 0.8f;
			buttonPortrait.transform.GetChild (0).GetComponent<DGPicture> ().SetPicture (ImageType.UIImage, Static.Instance.UserData.fbPicture);
			roadmapPortrait.GetComponent<RoadMapFriend> ().socialPicture.SetPicture (ImageType.UIImage, Static.Instance.UserData.fbPicture);
			yield return new WaitForEndOfFrame ();
		}

		// make scene
		SetScene();

		// portrait
		for (int i = 0; i < Static.Instance.friends.Count; i++) {
			Friend friend = Static.Instance.friends [i];
			// Each friend is placed on the stage after the last one they cleared, capped at
			// STAGE_MAX - 1. Integer division by STAGE_PER_THEME picks the roadmap theme.
			int lastStage = Mathf.Min (friend.lastStage + 1, Define.STAGE_MAX - 1);
			int index = lastStage / Define.STAGE_PER_THEME;

			GameObject friendPortrait = Instantiate (pfFriendPortrait, Vector3.zero, Quaternion.identity);
			roadmapThemeArray[index].AddPortrait (friendPortrait.GetComponent<RectTransform> ());
			friendPortrait.transform.localScale = Vector3.one * 0.8f;

			friendPortrait.GetComponent<RoadMapFriend>().lastStage = lastStage;

			// Every friend gets a roadmap portrait. At most three friends per stage also get a
			// portrait over the stage button.
			if (!portraitContainer.ContainsKey(lastStage)) {
				portraitContainer.Add (lastStage, new List<GameObject>());
			}

			if (portraitContainer[lastStage].Count < 3) {
				var friendButtonPortrait = Instantiate (pfStageButtonPortrait);
				friendButtonPortrait.transform.SetParent (picturesGroup, false);
				portraitContainer [lastStage].Add (friendButtonPortrait);
				friendButtonPortrait.transform.localScale = new Vector3 (1.5f, 1.5f, 1);

				// Column within the theme from newPos, plus 1750 units per full theme and a
				// 46-unit lift. This is the same formula UpdateMyPortrait uses for the player.
				friendButtonPortrait.GetComponent<RectTransform> ().anchoredPosition = stageScroll.GetComponent<StageButtonPosition> ().newPos [(lastStage - 1) % Define.STAGE_PER_THEME] + new Vector2 ((lastStage - 1) / Define.STAGE_PER_THEME * 1750, 46f);

				friendButtonPortrait.transform.GetChild (0).GetComponent<DGPicture> ().SetPicture (ImageType.UIImage, friend.pictureUrl);
			}

			friendPortrait.GetComponent<RoadMapFriend>().socialPicture.SetPicture (ImageType.UIImage, friend.pictureUrl);

			roadmapFriends.Add (friendPortrait);
			// Waits one frame per friend, so a long friend list does not stall a single frame.
			yield return new WaitForEndOfFrame ();
		}

		// Scrolls the roadmap to the player's next stage as a fraction of STAGE_MAX. For example,
		// with 40 stages cleared and STAGE_MAX of 100, the value is 41 / 100 = 0.41.
		roadmapScroll.verticalNormalizedPosition = (DataController.Instance.GetLastClearedStage()+1) / (float)Define.STAGE_MAX;

		stageScroll.GetComponent<CanvasGroup> ().DOFade (1f, 0.5f);

		// On the first visit per run, only push registration happens. Later visits show one of
		// rating, invite or interstitial.
		if (Define.isFirstStageScene) {
			Define.isFirstStageScene = false;
			NotificationManager.RegisterForPushNotifications();
		} else {
			// rating popup
			if (DataController.Instance.GetLastClearedStage() > 20 && PlayerPrefs.GetInt("did_show_rate", 0) == 0) {
				// The rating prompt takes priority once more than 20 stages are cleared and the
				// did_show_rate flag is still 0.
				ratingPopup = DGPopup.Create <RatingPopup>(pfRatingPopup, uiPanel, true);
			} else {
				// The invite needs a Facebook login and more than 15 cleared stages, and is shown
				// at most once per run. If it is skipped, an interstitial is shown instead unless
				// no-ads is owned.
				if (!Define.didShowInvite && FB.IsLoggedIn && DataController.Instance.GetLastClearedStage() > 15) {
					// show invite
					long lastShowTimeTicks = long.Parse(PlayerPrefs.GetString("last_invite_show", "0"));
					// Stored as local-time ticks. The default "0" becomes year 1, so the first
					// check always counts as more than a day ago.
					System.DateTime lastShowTime = new System.DateTime(lastShowTimeTicks);
					if (lastShowTime < System.DateTime.Now.AddDays(-1d)) {
						ShowInvite();
						Define.didShowInvite = true;
						PlayerPrefs.SetString("last_invite_show", System.DateTime.Now.Ticks.ToString());
					} else {
						// show interstrial ads
						if (!Static.Instance.isNoAds) {
							InterstitialAdsAlways.Instance.Show();
						}
					}
				} else {
					// show interstrial ads
					if (!Static.Instance.isNoAds) {
						InterstitialAdsAlways.Instance.Show();
					}
				}
			}
		}

		// fb like
		long fbLikeTime = 0;
		long.TryParse(PlayerPrefs.GetString("like_facebook_time", "0"), out fbLikeTime);
		// The like button comes back once a day has passed since FacebookLike stored its UTC
		// ticks; a missing or unparsable value becomes 0 and shows it.
		if (new System.DateTime(fbLikeTime) < System.DateTime.UtcNow.AddDays(-1d)) {
			btnFbLike.SetActive(true);
		}

		GoogleAnalyticsV4.getInstance().LogScreen("StageScene");
	}

	/// <summary>
	/// Moves the player's portraits to the stage after the last cleared one. The roadmap uses
	/// myStage / STAGE_PER_THEME, while the button layer uses (myStage - 1) split into a column and
	/// a 1750-unit page offset.
	/// </summary>
	public void UpdateMyPortrait() {
		// change my portrait position
		int myStage = DataController.Instance.GetLastClearedStage() + 1;
		int index = myStage / Define.STAGE_PER_THEME;

		if (roadmapPortrait != null) {
			roadmapThemeArray[index].AddPortrait (roadmapPortrait.GetComponent<RectTransform> ());
			roadmapPortrait.GetComponent<RoadMapFriend> ().lastStage = myStage;
		}

		if (buttonPortrait != null) {
			buttonPortrait.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			buttonPortrait.GetComponent<RectTransform> ().anchoredPosition = stageScroll.GetComponent<StageButtonPosition> ().newPos [(myStage - 1) % Define.STAGE_PER_THEME] + new Vector2 ((myStage - 1) / Define.STAGE_PER_THEME * 1750, 46f);
		}
	}

	/// <summary>
	/// Relays the new orientation to open popups, resets friend portrait depth and relays out the
	/// banner area for the new screen shape.
	/// </summary>
	void OnScreenOrientationChanged(ScreenOrientation orientation) {
		if (socialPopup != null) {
			socialPopup.SetOrientation(orientation);
		}
		if (startPopup != null) {
			startPopup.SetOrientation(orientation);
		}
		for (int i = 0; i < roadmapFriends.Count; i++) {
			roadmapFriends [i].transform.DOLocalMoveZ (0f, 0f);
		}

		// Called from SetScene too, so the banner layout is applied on entry as well as on every
		// rotation.
		SetBannerAdsVisible(!Static.Instance.isNoAds);

	}

	/// <summary>
	/// Showing the banner works after a 0.25 s delay so the ad can settle. Hiding it resets the
	/// layout at once to the base offsets of 90 for the buttons and 0 for the side panel and theme
	/// strip.
	/// </summary>
	public void SetBannerAdsVisible(bool isVisible) {
		if (isVisible == true) {
			DOVirtual.DelayedCall(0.25f, () => {
				// The banner is not shown while the quit popup is open, but its height is still
				// measured and the layout still moved.
				if (quitPopup == null) {
					AdmobBanner.Instance.Show();
				}
				AdmobBanner.Instance.ResetAd();
				bannerHeight = AdmobBanner.Instance.GetBannerHeight();

				float screenHeight = 0;
				// In LandscapeRight the shorter screen side is the height, otherwise the longer
				// one.
				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight) {
					screenHeight = Mathf.Min(Screen.height, Screen.width);
				} else {
					screenHeight = Mathf.Max(Screen.height, Screen.width);
				}

				// Converts the banner's pixel height into a world y by projecting a point that far
				// above the screen centre.
				bannerHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, screenHeight * 0.5f + bannerHeight, 0)).y;

				// Landscape uses two thirds of the banner height and a 50-unit base instead of 90.
				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight) {
					btnMenu.anchoredPosition = new Vector2(50f, 50f + bannerHeight * 0.6666667f);
					btnIxrera.anchoredPosition = new Vector2(-50f, 50f + bannerHeight * 0.6666667f);
					panelSide.offsetMin = new Vector2 (panelSide.offsetMin.x, bannerHeight * 0.6666667f);
				} else {
					btnMenu.anchoredPosition = new Vector2(50f, 90f + bannerHeight);
					btnIxrera.anchoredPosition = new Vector2(-50f, 90f + bannerHeight);
					panelSide.offsetMin = new Vector2 (panelSide.offsetMin.x, bannerHeight);
				}

				adsBg.gameObject.SetActive (true);
				adsBg.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, bannerHeight);
				themeContainer.anchoredPosition = new Vector2 (themeContainer.anchoredPosition.x, bannerHeight);
			});

		}
		else {
			AdmobBanner.Instance.Hide();
			bannerHeight = 0f;

			btnMenu.anchoredPosition = new Vector2(50f, 90f);
			btnIxrera.anchoredPosition = new Vector2(-50f, 90f);

			adsBg.gameObject.SetActive (false);
			themeContainer.anchoredPosition = new Vector2 (themeContainer.anchoredPosition.x, bannerHeight);

			panelSide.offsetMin = new Vector2 (panelSide.offsetMin.x, 0f);
		}
	}

	// Update is called once per frame
	void Update () {
		// Closes only one thing per Escape press, in this order: common, quit, settings, rating,
		// promo list, Facebook connect, social, start, blackhole and hint shop popups, then the
		// side view. With none open, the quit popup is shown.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (commonPopup != null) {
				commonPopup.Close();
			} else if (quitPopup != null) {
				quitPopup.Close ();
			} else if (settingsPopup != null) {
				settingsPopup.Close ();
			} else if (ratingPopup != null) {
				ratingPopup.Close();
			} else if (promoListPopup != null) {
				promoListPopup.Close();
			} else if (fbConnectPopup != null) {
				fbConnectPopup.Close();
			} else if (socialPopup != null) {
				socialPopup.Close ();
			} else if (startPopup != null) {
				startPopup.Close ();
			} else if (blackholeStartPopup != null) {
				blackholeStartPopup.Close();
			} else if (hintShopPopup != null) {
				hintShopPopup.Close();
			} else if (panelRoadmap.gameObject.activeSelf || panelMailbox.gameObject.activeSelf) {
				CloseSideView();
			} else {
				ShowExitPopup();
			}
		}
	}

	/// <summary>
	/// Starts background music if it is enabled and not already playing, relays out for the current
	/// orientation, then jumps to the next stage.
	/// </summary>
	public void SetScene(){

		if (Static.Instance.backgroundMusic) {
			if (SoundPool.Instance.backgroundMusic.isPlaying == false) {
				SoundPool.Instance.backgroundMusic.Play ();
			}
		}

		OnScreenOrientationChanged(autoScreenOrientation.lastOrientation);
		ScrollToStage(DataController.Instance.GetLastClearedStage() + 1, true);
		UpdateMyPortrait ();
	}

	/// <summary>
	/// Takes a 1-based stage, converts it to 0-based and clamps it, then tweens the stage scroll so
	/// that stage's button is centred on screen.
	/// </summary>
	public void ScrollToStage(int stage, bool immediate = false) {
		stage -= 1;
		if (stage < 0) {
			stage = 0;
		}
		else if (stage > Define.STAGE_MAX) {
			stage = Define.STAGE_MAX;
		}

		float screenWidth;
		screenWidth = stageScroll.GetComponent<RectTransform>().rect.width;

		float scrollValue = stageScroll.GetComponent<StageButtonPosition> ().newPos [stage % Define.STAGE_PER_THEME].x;
		// Adds half a page (875) and 1750 per full theme, then subtracts half the screen width to
		// centre the button. For example, stage 0 with newPos x 0 and a 1000-wide view gives 875 -
		// 500 = 375.
		scrollValue = scrollValue + 875f + ((stage/Define.STAGE_PER_THEME) * 1750f) - screenWidth/2;
		// 52500 is the scrollable content width, 30 pages of 1750. Continuing the example, 375 /
		// (52500 - 1000) ≈ 0.0073, then clamped to 0..1.
		scrollValue = scrollValue / (52500f - screenWidth);
		scrollValue = Mathf.Max (scrollValue, 0);
		scrollValue = Mathf.Min (scrollValue, 1);

		// Even the immediate path is a short 0.1 s tween rather than a direct assignment.
		if (immediate) {
			stageScroll.DOHorizontalNormalizedPos (scrollValue, 0.1f);
		} else {
			stageScroll.DOHorizontalNormalizedPos (scrollValue, 0.8f).SetEase (Ease.OutQuart);
		}

		// Called directly so the background and button groups update right away, without waiting
		// for the ScrollRect event.
		OnScroll (new Vector2 (scrollValue, 0f));
	}

	/// <summary>
	/// Scroll handler. It keeps the theme strip and picture layer aligned with the stage scroll,
	/// then picks the button page and background colour.
	/// </summary>
	public void OnScroll(Vector2 offset) {
		// Maps the 0..1 scroll onto 20 colour bands of 1536 each (30720 = 20 × 1536). For example,
		// offset.x 0.5 gives -15360 / 1536 = -10, so colour 10.
		float scrollValue = -30720f * offset.x;

		// gray back
		themeScroll.horizontalNormalizedPosition = stageScroll.horizontalNormalizedPosition;

		// button pictures
		picturesContainer.localPosition = stagePanel.transform.localPosition;

		// The syncing above still runs during elastic overscroll, but button and colour changes
		// are skipped outside 0..1.
		if (offset.x < 0f || offset.x > 1f) {
			return;
		}

		// Content moves left as it scrolls, so x is negative. For example, x = -3600 truncates to
		// page -2, and Abs gives page 2.
		var page = (int)(stagePanel.transform.localPosition.x/1750);

		StartCoroutine (SetStageButtons (Mathf.Abs (page)));
		StartCoroutine (SetBackgroundColor (Mathf.Abs((int)(scrollValue/1536f))));
	}

	/// <summary>
	/// Clamps to the 20 colour indices and does nothing when the index is unchanged, so repeated
	/// scroll events in one band cost nothing.
	/// </summary>
	IEnumerator SetBackgroundColor(int index) {
		if (index < 0) {
			index = 0;
		} else if (index > 19) {
			index = 19;
		}

		if (index != bgColorIndex) {
			bgColorIndex = index;

			ThemeContainer tc = themeContainer.GetComponent<ThemeContainer>();
			if (tc != null) {
				tc.SetIndex (index);
			}

			gradientBackground.SetColor (bgColorIndex);
			yield return 0;
		}
	}

	/// <summary>
	/// Three StageButtonGroup slots are reused across 30 pages. Slot k always shows a page whose
	/// number leaves remainder k when divided by 3, so together they cover the previous, current
	/// and next page.
	/// </summary>
	IEnumerator SetStageButtons(int index) {
		if (index < 0) {
			index = 0;
		} else if (index > 29) {
			index = 29;
		}

		// Groups are reassigned only when the page changes.
		if (index != buttonGroupIndex) {
			buttonGroupIndex = index;

			int[] buttonGroupPos;
			// For example, page 2 gives {3, 1, 2}, meaning pages 1, 2 and 3. At the ends, pages 0
			// and 29 reuse the nearest three pages, {0, 1, 2} and {27, 28, 29}.
			switch (index) {
			case 0:
				buttonGroupPos = new int[] { 0, 1, 2 };
				break;
			case 1:
				buttonGroupPos = new int[] { 0, 1, 2 };
				break;
			case 2:
				buttonGroupPos = new int[] { 3, 1, 2 };
				break;
			case 3:
				buttonGroupPos = new int[] { 3, 4, 2 };
				break;
			case 4:
				buttonGroupPos = new int[] { 3, 4, 5 };
				break;
			case 5:
				buttonGroupPos = new int[] { 6, 4, 5 };
				break;
			case 6:
				buttonGroupPos = new int[] { 6, 7, 5 };
				break;
			case 7:
				buttonGroupPos = new int[] { 6, 7, 8 };
				break;
			case 8:
				buttonGroupPos = new int[] { 9, 7, 8 };
				break;
			case 9:
				buttonGroupPos = new int[] { 9, 10, 8 };
				break;
			case 10:
				buttonGroupPos = new int[] { 9, 10, 11 };
				break;
			case 11:
				buttonGroupPos = new int[] { 12, 10, 11 };
				break;
			case 12:
				buttonGroupPos = new int[] { 12, 13, 11 };
				break;
			case 13:
				buttonGroupPos = new int[] { 12, 13, 14 };
				break;
			case 14:
				buttonGroupPos = new int[] { 15, 13, 14 };
				break;
			case 15:
				buttonGroupPos = new int[] { 15, 16, 14 };
				break;
			case 16:
				buttonGroupPos = new int[] { 15, 16, 17 };
				break;
			case 17:
				buttonGroupPos = new int[] { 18, 16, 17 };
				break;
			case 18:
				buttonGroupPos = new int[] { 18, 19, 17 };
				break;
			case 19:
				buttonGroupPos = new int[] { 18, 19, 20 };
				break;
			case 20:
				buttonGroupPos = new int[] { 21, 19, 20 };
				break;
			case 21:
				buttonGroupPos = new int[] { 21, 22, 20 };
				break;
			case 22:
				buttonGroupPos = new int[] { 21, 22, 23 };
				break;
			case 23:
				buttonGroupPos = new int[] { 24, 22, 23 };
				break;
			case 24:
				buttonGroupPos = new int[] { 24, 25, 23 };
				break;
			case 25:
				buttonGroupPos = new int[] { 24, 25, 26 };
				break;
			case 26:
				buttonGroupPos = new int[] { 27, 25, 26 };
				break;
			case 27:
				buttonGroupPos = new int[] { 27, 28, 26 };
				break;
			case 28:
				buttonGroupPos = new int[] { 27, 28, 29 };
				break;
			case 29:
			default:
				buttonGroupPos = new int[] { 27, 28, 29 };
				break;
			}

			stageButtonGroups[0].SetGroupIndex(buttonGroupPos[0]);
			stageButtonGroups[1].SetGroupIndex(buttonGroupPos[1]);
			stageButtonGroups[2].SetGroupIndex(buttonGroupPos[2]);

			yield return 0;
		}
	}

	/// <summary>
	/// Keeps the popup reference so that Escape and orientation changes can reach it.
	/// </summary>
	public void ShowStartPopup (int stage) {
		startPopup = DGPopup.Create <StartPopup>(pfStartPopup, uiPanel.transform, true);
		startPopup.Show (stage);
	}

	/// <summary>
	/// The blackhole popup prefab comes from Resources by path rather than from an inspector field.
	/// </summary>
	public void ShowBlackhole() {
		blackholeStartPopup = DGPopup.Create<StartPopupBlackhole>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Start Blackhole"), uiPanel, true);
	}

	public void ShowMenu() {
		settingsPopup = DGPopup.Create <SettingsPopup>(pfSettingsPopup, uiPanel.transform, true);
		settingsPopup.Show(SceneType.STAGE);
	}

	public void ShowConnectPopup() {
		// Closes an active connect popup before making a new one, because the field can only track
		// one.
		if (fbConnectPopup != null && fbConnectPopup.gameObject.activeSelf) {
			fbConnectPopup.Close();
		}
		fbConnectPopup = DGPopup.Create<CommonPopup>(pfFbConnectPopup, uiPanel.transform, true);
		fbConnectPopup.Show(() => {
			FacebookLogin();
		});
	}

	/// <summary>
	/// Toggles the Facebook session. Logging out, or a successful login, reloads the Intro scene. A
	/// cancelled or failed login only writes a log line.
	/// </summary>
	public void FacebookLogin() {
		if (FB.IsLoggedIn) {
			FB.LogOut ();
			Debug.Log ("FB Logout");

			SceneManager.LoadScene ("Intro");
		} else {
			// The permissions are passed as one comma-joined string in a single list entry.
			var permissions = new List<string>();
			permissions.Add("public_profile,user_friends,email");
			FB.LogInWithReadPermissions(permissions, (result) => {
				if (!result.Cancelled && FB.IsLoggedIn) {
					Debug.Log("Facebook login success => " + AccessToken.CurrentAccessToken.UserId);

					SceneManager.LoadScene("Intro");
				}
				else {
					Debug.Log("Facebook login failed");
				}
			});
		}
	}

	/// <summary>
	/// Without a Facebook login, every tab except Invite opens the connect popup. The Invite tab
	/// then does nothing, so ShowInvite has no effect when logged out.
	/// </summary>
	public void ShowSocial(SocialPopup.Tab tab) {
		if (FB.IsLoggedIn) {
			socialPopup = DGPopup.Create <SocialPopup>(pfSocialPopup, uiPanel.transform, true);
			socialPopup.Show(tab);
			socialPopup.SetOrientation(autoScreenOrientation.lastOrientation);
		} else {
			if (tab != SocialPopup.Tab.Invite) {
				ShowConnectPopup();
			}
		}
	}

	public void ShowInvite() {
		ShowSocial (SocialPopup.Tab.Invite);
	}


	/// <summary>
	/// The activity indicator is stopped in the callback whatever the result. Only a success stores
	/// no-ads, hides the banner and removes the purchase button.
	/// </summary>
	public void BuyNoAds() {
		Handheld.StartActivityIndicator ();
		DGSingleton<IAPController>.Instance.BuyNoAds((isOk, productId) => {
			Handheld.StopActivityIndicator();
			if (isOk) {
				DataController.Instance.SetNoAds();
				SetBannerAdsVisible(false);
				btnNoAds.SetActive(false);
			}
		});
	}

	/// <summary>
	/// Restore path used on iPhone at Start; on success it has the same effect as a purchase.
	/// </summary>
	private void CheckNoAdsOwned() {
		DGSingleton<IAPController>.Instance.RestoreNoAds((isOk, productId) => {
			Handheld.StopActivityIndicator();
			if (isOk) {
				DataController.Instance.SetNoAds();
				SetBannerAdsVisible(false);
				btnNoAds.SetActive(false);
			}
		});
	}

	/// <summary>
	/// Toggle: pressing again while the roadmap is open closes the side view. Otherwise the mailbox
	/// is swapped out and the panel slides in to x = 222.
	/// </summary>
	public void ShowRoadMap() {
		if (!panelRoadmap.gameObject.activeSelf) {
			panelMailbox.gameObject.SetActive(false);
			panelRoadmap.gameObject.SetActive(true);
			panelSideDark.SetActive(true);

			panelSide.DOAnchorPosX(222f, 0.3f);
		} else {
			CloseSideView();
		}
	}

	/// <summary>
	/// Toggle like ShowRoadMap. On opening with UserData present, it also posts the encrypted user
	/// id to get_inbox and rebuilds the mail list from the reply.
	/// </summary>
	public void ShowMailBox() {
		if (!panelMailbox.gameObject.activeSelf) {
			panelRoadmap.gameObject.SetActive(false);
			panelMailbox.gameObject.SetActive(true);
			panelSideDark.SetActive(true);

			panelSide.DOAnchorPosX(222f, 0.3f);

			if (Static.Instance.UserData != null) {
				var request = new JSONObject(JSONObject.Type.OBJECT);
				request.AddField("userId", Static.Instance.UserData.userId);
				var form = new WWWForm();
				form.AddField("social_packet", DGCipher.EncryptParam(request.Print()));
				DGSingleton<DGWWW>.Instance.POST(Define.ServerUrl + "/social/get_inbox", form, (response) => {
					if (response != null) {
						JSONObject responseObj = new JSONObject(response.text);
						// 결과에 대한 정보를 포함하는지 체크
						if (responseObj != null && responseObj.HasField("result_packet")) {
							JSONObject resultPacket = responseObj["result_packet"];
							// The list is rebuilt only when the status is 0 and the inbox packet
							// is present. Any other reply leaves the old mail elements in place.
							if (resultPacket["status"].n == 0) {
								if (responseObj.HasField("inbox_packet")) {
									// Removes old mail elements from the end, so child indices
									// stay valid while deleting.
									for (int i = mailBoxContents.childCount - 1; i >= 0; i--) {
										DestroyImmediate(mailBoxContents.GetChild(i).gameObject);
									}

									// Entries are sorted by type so that the display order is
									// fixed: GM gifts first, then life requests, then lives sent.
									Queue<Inbox> LifeInboxs = new Queue<Inbox>();
									Queue<Inbox> LifeRequestInboxs = new Queue<Inbox>();
									Queue<Inbox> GmGiftInboxs = new Queue<Inbox>();

									JSONObject dataList = responseObj["inbox_packet"];
									for (int i = 0; i < dataList.Count; i++) {
										Inbox inbox = new Inbox(dataList[i]);

										if (inbox.type == Inbox.Type.AskLife) {
											LifeRequestInboxs.Enqueue(inbox);
										} else if (inbox.type == Inbox.Type.SendLife) {
											LifeInboxs.Enqueue(inbox);
										} else if (inbox.type == Inbox.Type.GmGift) {
											GmGiftInboxs.Enqueue(inbox);
										}
									}

									// Counts every entry, including types none of the three queues
									// take, although only those three types get a mail element.
									Static.Instance.inboxCount = dataList.Count;

									if (Static.Instance.inboxCount == 0) {
										inboxEmpty.SetActive(true);
									} else {
										inboxEmpty.SetActive(false);
									}

									// Each element is parented, then its local position is reset
									// to zero and its scale to one.
									while (GmGiftInboxs.Count > 0) {
										GameObject go = Instantiate (pfMailElement);
										go.transform.SetParent (mailBoxContents);
										go.transform.localPosition = Vector3.zero;
										go.transform.localScale = Vector3.one;

										var inbox = GmGiftInboxs.Dequeue();
										MailElement me = go.GetComponent<MailElement>();
										me.SetData(MailElement.MailType.GmGift, inbox);
									}

									while (LifeRequestInboxs.Count > 0) {
										GameObject go = Instantiate (pfMailElement);
										go.transform.SetParent (mailBoxContents);
										go.transform.localPosition = Vector3.zero;
										go.transform.localScale = Vector3.one;

										var inbox = LifeRequestInboxs.Dequeue();
										MailElement me = go.GetComponent<MailElement>();
										me.SetData(MailElement.MailType.HintAsk, inbox);
									}

									while (LifeInboxs.Count > 0) {
										GameObject go = Instantiate (pfMailElement);
										go.transform.SetParent (mailBoxContents);
										go.transform.localPosition = Vector3.zero;
										go.transform.localScale = Vector3.one;

										var inbox = LifeInboxs.Dequeue();
										MailElement me = go.GetComponent<MailElement>();
										me.SetData(MailElement.MailType.HintGift, inbox);
									}
								}
							}
						}
					}
				}, 10f);
			}
		} else {
			CloseSideView();
		}
	}

	public void ShowGift() {
		ShowSocial(SocialPopup.Tab.Send);
	}

	public void FacebookLike() {
		// Opens the page in the Facebook app if it is installed, otherwise in the browser. Then it
		// stores UTC ticks, so Start hides the button for one day.
		if (DGNative.IsFacebookAppInstalled()) {
			Application.OpenURL("fb://page/000000000000000");
		} else {
			Application.OpenURL("https://www.facebook.com/examplestudio/");
		}
		PlayerPrefs.SetString("like_facebook_time", System.DateTime.UtcNow.Ticks.ToString());
		btnFbLike.SetActive(false);

		GoogleAnalyticsV4.getInstance().LogEvent ("user_action", "ClickFbLike", "ClickFbLike", 1);
	}

	/// <summary>
	/// Refreshes the hint label as "X n  +". It also sets the inbox badge and the empty-inbox
	/// placeholder from Static.Instance.inboxCount, the value ShowMailBox last stored.
	/// </summary>
	public void UpdateHintCount() {
		txtHintCount.text = string.Format("X {0}  +", DataController.Instance.GetHintCount());

		if (Static.Instance.inboxCount > 0) {
			inboxMark.SetActive(true);
			inboxEmpty.SetActive(false);
		} else {
			inboxMark.SetActive(false);
			inboxEmpty.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the gift tab when logged in, otherwise the Facebook connect prompt.
	/// </summary>
	public void OnClickInboxEmpty() {
		if (FB.IsLoggedIn) {
			ShowGift();
		} else {
			ShowConnectPopup();
		}
	}

	/// <summary>
	/// Hides the dark overlay at once, slides the panel out to x = -231, and deactivates both
	/// panels only when the tween completes.
	/// </summary>
	public void CloseSideView() {
		panelSideDark.SetActive(false);

		panelSide.DOAnchorPosX(-231f, 0.3f).OnComplete(() => {
			panelRoadmap.gameObject.SetActive(false);
			panelMailbox.gameObject.SetActive(false);
		});

		UpdateHintCount();
	}

	public void ShowHintPopup() {
		hintShopPopup = DGPopup.Create<HintShopPopup>(pfHintShopPopup, uiPanel.transform, true);
		hintShopPopup.Show();
	}

	public void ShowIndicator() {
		indicator.SetActive(true);
		// Moves the indicator to the last sibling, so it draws above siblings added after it.
		indicator.GetComponent<RectTransform>().SetAsLastSibling();
	}

	public void HideIndicator() {
		indicator.SetActive(false);
	}

	public void PlayClickSound(){
		if (Static.Instance.soundEffect) {
			SoundPool.Instance.clickSound.Play ();
		}
	}

	public void ShowExitPopup() {
		quitPopup = DGPopup.Create <QuitGamePopup>(pfQuitGamePopup, uiPanel.transform, true);
		quitPopup.Show ();

	}

	/// <summary>
	/// Instantiated directly rather than through DGPopup.Create, but still stored so that Escape
	/// can close it.
	/// </summary>
	public void OnClickIxrera() {
		GameObject go = Instantiate(pfPromoListPopup);
		go.GetComponent<RectTransform>().SetParent(uiPanel, false);
		promoListPopup = go.GetComponent<PromoListPanel>();
	}
}
