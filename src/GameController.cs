/*
 * Runs one stage of a grid puzzle in which the player drags paths between pairs of endpoint cells,
 * and the stage is cleared only when every pair is linked and no cell is left empty. EasyTouch
 * events drive OnTouchStart, OnSwipe and OnSwipeEnd, which edit the per-pair path lists in
 * pairList and the cells' Pair and roadFill values. The redraw helpers recompute road directions
 * from row-major grid indices. Start builds the board through StartGame and ArrangeCells from
 * Static.Instance.stageData, and EndGame must tear the board down before StartGame runs again.
 * Hints, tutorials, banner-ad layout, orientation and popups hang off the same shared state.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Analytics;
using I2.Loc;

using HedgehogTeam.EasyTouch;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Exponential moving average of the frame time: each frame it moves 10% of the way toward the
	/// latest Time.deltaTime.
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// isIdle is set when the timer starts or a drag ends and cleared on touch start. While it is
	/// set, idleTime accumulates, and after 5 seconds the hint highlight is shown.
	/// </summary>
	private bool isIdle;
	private float idleTime;

	public RectTransform canvas;
	public RectTransform adsBg;
	public AutoScreenOrientation autoScreenOrientation;
	public GameObject pfSoundPool;

	public GameObject hintHighlighter;
	public GameObject hintLight;

	public GameObject pfCell;
	public GameObject pfStarsTrail;
	public GameObject board;

	public Sprite spGridDia;
	public List<SpriteRenderer> listDia = new List<SpriteRenderer>();

 #region Line Related
	public LineRenderer fingerLine;
	public SpriteRenderer fingerCircle;
	public GameObject pfParticleLinked;

	public GameObject pfParticleHintStart;
	public GameObject pfParticleHintTwincle;

 #endregion

  #region Game Logics
	List<HintEffect> hintEffectList = new List<HintEffect>();
	/// <summary>
	/// Every board cell in row-major order, so a cell's position in this list equals h * boardSize
	/// + w. The adjacency checks rely on this through IndexOf.
	/// </summary>
	List<Cell> cells = new List<Cell>();
	/// <summary>
	/// One path per stage line: entry k holds the cells of pair k + 1 in drag order, beginning with
	/// an endpoint.
	/// </summary>
	List<List<Cell>> pairList = new List<List<Cell>>();
	/// <summary>
	/// The pairList entry currently being dragged (the same list object, not a copy); it is null
	/// between drags.
	/// </summary>
	List<Cell> activePairList;
	/// <summary>
	/// Cells cut from other pairs' paths during the current drag, in cut order, each backed up so
	/// it can be restored if the drag backs off again.
	/// </summary>
	List<Cell> restoreList = new List<Cell>();
	List<Cell> effectCells = new List<Cell>();
	/// <summary>
	/// Pairs touched in order; it is used only to tell whether a new touch repeats the previous
	/// pair.
	/// </summary>
	List<int> activePairOrder = new List<int>(); 
	/// <summary>
	/// One-based number of the pair being dragged; 0 means no drag is active.
	/// </summary>
	int activePair = 0;
	bool continuousPair = false;
	public int moveCount = 0;
	/// <summary>
	/// Number of completed pairs, recounted at each drag end and added to the path length when
	/// picking a link sound.
	/// </summary>
	int flowCount = 0;
	Cell moveBeganCell;
	/// <summary>
	/// Set when a touch or drag removes cells from an existing path; it forces the move counter to
	/// advance at drag end.
	/// </summary>
	bool didCut;
	bool isGameFinish = false;
  #endregion

	public float playtime = 0f;
	bool isRecordingTime = false;
	public Text playTimeTitle;
	public Text playTimeText;
	public bool isHeartFilled;

	public RectTransform uiPanel;

	public GameObject indicator;

	SettingsPopup settingsPopup;
	public GameObject pfSettingsPopup;

	CommonPopup fbConnectPopup;
	public GameObject pfFbConnectPopup;

	SocialPopup socialPopup;
	public GameObject pfSocialPopup;

	HintShopPopup hintShopPopup;
	public GameObject pfHintShopPopup;

  SuccessPopup successPopup;
	public GameObject pfSuccessPopup;

  CommonPopup commonPopup;
  public GameObject pfCommonPopup;

	public GameObject stagePopup;
	public Text stageText;
	public Text moveText;
	public Text moveCountText;
	public Text flowText;
	public Text flowCountText;
	public Text flowCountMaxText;
	public Text hintCountText;
	public Text hintFreeText;

  public Text txtCurrentStage;

  float bannerHeight = 0.0f;

	public ScrollRect themeScroll;
	public RectTransform themeContainer;
	public GradientBackground gradientBackground;

	public SpriteRenderer th5Cloud;
	public SpriteRenderer th6LightHouse;
	public ParticleSystem starSnow;
	public ParticleSystem starBoom;

	public RectTransform btnMenu;
	public RectTransform btnHint;
	public Transform tutorialFinger1;
	public Transform tutorialFinger2;

	bool isTutorial = false;
	int tutorialIndex = 0;

	bool backgroundInited;

	public GameObject pfWarning;
	List<GameObject> warningObjs = new List<GameObject>();

	/// <summary>
	/// Starts at -1 so the first SetBackgroundColor call always applies a colour.
	/// </summary>
	private int bgColorIndex = -1;

	/// <summary>
	/// Registers this object as the global game scene and subscribes to touch events. Drag and
	/// Swipe share OnSwipe, and DragEnd and SwipeEnd share OnSwipeEnd. OnDisable must remove
	/// exactly these handlers.
	/// </summary>
	void OnEnable()
	{
		Static.Instance.gameScene = this;

		EasyTouch.On_TouchStart += OnTouchStart;
    EasyTouch.On_TouchUp += OnTouchEnd;
		EasyTouch.On_Drag += OnSwipe;
		EasyTouch.On_Swipe += OnSwipe;
		EasyTouch.On_DragEnd += OnSwipeEnd;
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
	}

	void OnDisable()
	{
		Static.Instance.gameScene = null;

		EasyTouch.On_TouchStart -= OnTouchStart;
		EasyTouch.On_TouchUp -= OnTouchEnd;
		EasyTouch.On_Drag -= OnSwipe;
		EasyTouch.On_Swipe -= OnSwipe;
		EasyTouch.On_DragEnd -= OnSwipeEnd;
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
	}

	/// <summary>
	/// Creates the sound pool if none exists, then yields one frame so other objects' Start methods
	/// run before the orientation layout is applied and the board is built.
	/// </summary>
	IEnumerator Start()
	{
		if (!SoundPool.IsInit())
		{
			Instantiate(pfSoundPool);
		}
		yield return 0;
		autoScreenOrientation.orientationChanged += OnScreenOrientationChanged;
		OnScreenOrientationChanged(autoScreenOrientation.lastOrientation);

		StartGame();

		GoogleAnalyticsV4.getInstance().LogScreen("GameScene");
	}

	/// <summary>
	/// Only LandscapeLeft and Portrait move the board and labels; for any other orientation the
	/// previous layout stays. The popup, hint-effect and banner refreshes below still run for every
	/// orientation.
	/// </summary>
	private void OnScreenOrientationChanged(ScreenOrientation orientation)
	{
		if (orientation == ScreenOrientation.LandscapeLeft)
		{
			// Landscape enlarges the board 1.6 times and lifts it 50 units. The burst effect is
			// moved with it so it stays centred on the board.
			board.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
			board.transform.localPosition = new Vector3(0f, 50f, 1f);
			starBoom.transform.localPosition = new Vector3(0f, 50f, 480f);
			// In landscape both labels are anchored to the top-left corner and stacked 100 units
			// apart.
			moveText.rectTransform.anchorMax = flowText.rectTransform.anchorMax = moveText.rectTransform.anchorMin = flowText.rectTransform.anchorMin = new Vector2(0f, 1f);
			moveText.rectTransform.anchoredPosition = new Vector2(80f, -140f);
			flowText.rectTransform.anchoredPosition = new Vector2(80f, -240f);
		}
		else if (orientation == ScreenOrientation.Portrait)
		{
			board.transform.localScale = Vector3.one;
			board.transform.localPosition = new Vector3(0f, 0f, 1f);
			starBoom.transform.localPosition = new Vector3(0f, 0f, 480f);
			moveText.rectTransform.anchorMax = moveText.rectTransform.anchorMin = new Vector2(0.5f, 1f);
			moveText.rectTransform.anchoredPosition = new Vector2(0f, -40f);
			flowText.rectTransform.anchorMax = flowText.rectTransform.anchorMin = new Vector2(1f, 1f);
			flowText.rectTransform.anchoredPosition = new Vector2(-140f, -40f);
		}

		if (successPopup != null)
		{
			successPopup.SetOrientation(orientation);
		}

		// Reset Tween Effect!
		if (hintEffectList.Count > 0)
		{
			// After a 1 second delay, each hint trail is rebuilt from the current world positions
			// of its cells, since the board has been rescaled and moved. Each loop lasts 0.2 s per
			// cell; for example, a 6-cell path loops every 1.2 s.
			DOVirtual.DelayedCall(1.0f, delegate () {
				for (int i = 0; i < hintEffectList.Count; i++)
				{
					var effect = hintEffectList[i]._effectObject;
					Vector3[] path = new Vector3[hintEffectList[i]._path.Count];
					for (int j = 0; j < hintEffectList[i]._path.Count; j++)
					{
						path[j] = hintEffectList[i]._path[j].position;
					}
					var particle = effect.GetComponent<ParticleSystem>();
					float duration = path.Length * 0.2f;

					// Kills the old path tween first so two tweens never drive the same trail.
					effect.transform.DOKill();
					effect.transform.position = path[0];
					effect.transform.DOPath(path, duration).SetLoops(-1)
						.OnStepComplete(delegate () {
							particle.Stop();
							effect.transform.position = path[0];
							particle.Play();
						});
				}
			});
		}

		// The banner is refreshed on every orientation change because its world height depends on
		// which screen side is vertical.
		this.SetBannerAdsVisible(!Static.Instance.isNoAds);

		GoogleAnalyticsV4.getInstance().LogEvent("ScreenOrientation", orientation.ToString(), orientation.ToString(), 1);
	}

	/// <summary>
	/// Shows or hides the banner and moves the bottom UI clear of it. The show path waits 0.25 s
	/// before reading the banner height. The hide path resets the fixed 90-unit offsets at once.
	/// </summary>
	public void SetBannerAdsVisible(bool isVisible)
	{
    if (isVisible)
		{
			DOVirtual.DelayedCall(0.25f, delegate ()
			{
				AdmobBanner.Instance.Show();
				AdmobBanner.Instance.ResetAd();
				this.bannerHeight = AdmobBanner.Instance.GetBannerHeight();
				float screenHeight = 0f;
				// The vertical screen size is the short side in landscape and the long side
				// otherwise. For example, a 1080x1920 screen gives 1080 in landscape and 1920 in
				// portrait.
				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft)
				{
					screenHeight = Mathf.Min(Screen.height, Screen.width);
				}
				else
				{
					screenHeight = Mathf.Max(Screen.height, Screen.width);
				}

				// Converts the banner's pixel height to world space by taking the world y of a
				// point that many pixels above the vertical middle of the screen. For example,
				// 1920 px and a 150 px banner gives the screen point y = 1110.
				this.bannerHeight = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, screenHeight * 0.5f + this.bannerHeight, 0.0f)).y;

				this.adsBg.gameObject.SetActive(true);
				this.adsBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.bannerHeight);

				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft)
				{
					// In landscape the banner offset is applied at two thirds. Portrait adds the
					// full offset on top of the 90-unit base.
					btnMenu.anchoredPosition = new Vector2(50f, 50f + this.bannerHeight * 0.66666666f);
					txtCurrentStage.rectTransform.anchoredPosition = new Vector2(270f, 30f + this.bannerHeight * 0.66666666f);
					btnHint.anchoredPosition = new Vector2(-50f, 50f + this.bannerHeight * 0.66666666f);
				}
				else
				{
					btnMenu.anchoredPosition = new Vector2(50f, 90f + this.bannerHeight);
					txtCurrentStage.rectTransform.anchoredPosition = new Vector2(270f, 90f + this.bannerHeight);
					btnHint.anchoredPosition = new Vector2(-50f, 90f + this.bannerHeight);
				}
				this.themeContainer.anchoredPosition = new Vector2(this.themeContainer.anchoredPosition.x, this.bannerHeight);
			});
		}
    else
		{
			AdmobBanner.Instance.Hide();

			this.bannerHeight = 0.0f;
			this.adsBg.gameObject.SetActive(false);
			this.btnMenu.anchoredPosition = new Vector2(50f, 90f);
			this.txtCurrentStage.rectTransform.anchoredPosition = new Vector2(270f, 90f);
			this.btnHint.anchoredPosition = new Vector2(-50f, 90f);
			this.themeContainer.anchoredPosition = new Vector2(this.themeContainer.anchoredPosition.x, this.bannerHeight);
		}
	}

  /// <summary>
  /// Play time advances only while isRecordingTime is set: from one second after StartGame until
  /// the stage is cleared. The label is refreshed every fifth frame to limit text rebuilds.
  /// </summary>
  void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		if (isRecordingTime)
		{
			playtime += Time.deltaTime;
			if (Time.frameCount % 5 == 0)
				playTimeText.text = string.Format("{0:F2}", playtime);

			if (isIdle)
			{
				idleTime += Time.deltaTime;
				if (idleTime > 5f)
				{
					hintHighlighter.SetActive(true);
					hintLight.SetActive(true);
				}
			}
		}

		// Escape closes the topmost open popup in fixed priority order. On the success popup it
		// leaves to the map, and with no popup it asks to exit unless the stage is already
		// finished.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (this.socialPopup != null)
				this.socialPopup.Close();
			else if (this.commonPopup != null)
				this.commonPopup.Close();
			else if (settingsPopup != null)
				settingsPopup.Close();
			else if (successPopup != null)
				successPopup.ExitToMap();
			else if (hintShopPopup != null)
				hintShopPopup.Close();
			else if (!isGameFinish)
			{
				ExitToMap();
			}
		}
	}

	/// <summary>
	/// Starts or resumes a drag on a cell that already belongs to a pair. Touching an endpoint
	/// clears that pair's whole path and restarts it there. Touching a cell inside the path trims
	/// the path back to that cell. Any other paired cell is appended.
	/// </summary>
	private void OnTouchStart(Gesture gesture)
	{
		if (isGameFinish)
			return;

		isIdle = false;
		hintHighlighter.SetActive(false);
		hintLight.SetActive(false);

		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		// The mask 1 << 8 limits the ray to colliders on physics layer 8.
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, 1 << 8);
		if (hit.collider != null)
		{
			for (int i=0; i < warningObjs.Count; i++)
			{
				Destroy(warningObjs[i]);
			}
			var cell = hit.transform.gameObject.GetComponent<Cell>();
			if (cell && cell.Pair > 0)
			{
				this.activePair = cell.Pair;

				// Touching the same pair as the previous drag marks the drag as continuous, which
				// stops it from counting as a move unless something is cut.
				if (this.activePairOrder.Count > 0 && this.activePairOrder[this.activePairOrder.Count - 1] == this.activePair)
					this.continuousPair = true;
				else
					this.continuousPair = false;

				this.activePairOrder.Add(this.activePair);
				this.activePairList = this.pairList[this.activePair - 1];
				if (cell.CellType == Cell.Type.Point)
				{
					// Walks backward so RemoveAt does not shift unvisited entries. Road cells are
					// released to Pair 0, while endpoints keep their pair number. didCut is set
					// only if at least one road cell was released.
					for (int i = this.activePairList.Count - 1; i >= 0; i--)
					{
						if (this.activePairList[i].CellType == Cell.Type.Road)
						{
							this.activePairList[i].Pair = 0;
							this.didCut = true;
						}
						this.activePairList[i].roadFill = Cell.Road.None;
						this.activePairList.RemoveAt(i);
					}
					this.activePairList.Add(cell);
				}
				else if (this.activePairList.Contains(cell))
				{
					// Removes every cell after the touched one. The touched cell stays in the
					// list, so IndexOf returns the same bound on every pass.
					for (int i = this.activePairList.Count - 1; i > this.activePairList.IndexOf(cell); i--)
					{
						if (this.activePairList[i].CellType == Cell.Type.Road)
						{
							this.activePairList[i].Pair = 0;
						}
						this.activePairList[i].roadFill = Cell.Road.None;
						this.activePairList.RemoveAt(i);
						this.didCut = true;
					}
					// The new tail may still carry a direction flag toward a removed cell, so its
					// roadFill is recomputed from its predecessor alone.
					ReDrawLastFlow();
				}
				else
				{
					this.activePairList.Add(cell);
				}

				if (Static.Instance.soundEffect)
				{
					// The sound rises with path length plus completed flows, capped at the last
					// clip. For example, a 3-cell path with 2 flows done plays clip 4.
					SoundPool.Instance.linkSounds[Math.Min(this.activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
				}

				if (cell.CellType == Cell.Type.Road)
				{
					cell.PlayTouchEffect();
				}
				// Starts the looping touch effect on both endpoints of the active pair and records
				// them so OnTouchEnd can stop the loops.
				for (int i = 0; i < this.cells.Count; i++)
				{
					if (this.cells[i].Pair == this.activePair && this.cells[i].CellType == Cell.Type.Point)
					{
						this.cells[i].PlayTouchEffectLoop();
						this.effectCells.Add(this.cells[i]);
					}
				}

				// pairColors is indexed by pair number minus one, matching pairList.
				this.fingerLine.SetColors(cell.pairColors[cell.Pair - 1], cell.pairColors[cell.Pair - 1]);
				this.fingerLine.gameObject.SetActive(true);
				this.fingerLine.SetPosition(0, new Vector3(cell.transform.position.x, cell.transform.position.y, 0f));
				this.fingerLine.SetPosition(1, new Vector3(cell.transform.position.x, cell.transform.position.y, 0f));

				this.fingerCircle.color = new Color(cell.pairColors[cell.Pair - 1].r, cell.pairColors[cell.Pair - 1].g, cell.pairColors[cell.Pair - 1].b, .5f);
				this.fingerCircle.gameObject.SetActive(true);
				this.fingerCircle.transform.position = new Vector3(ray.origin.x, ray.origin.y, 0f);

				moveBeganCell = cell;
			}
		}
	}

	/// <summary>
	/// Runs even after the stage is finished so the finger line and endpoint loops are always
	/// turned off.
	/// </summary>
	private void OnTouchEnd(Gesture gesture)
	{
    this.fingerLine.gameObject.SetActive(false);
    this.fingerCircle.gameObject.SetActive(false);
		for (int i = 0; i < this.effectCells.Count; i++)
		{
			this.effectCells[i].StopTouchEffectLoop();
		}
		this.effectCells.Clear();
	}

	/// <summary>
	/// Extends or trims the active path as the finger moves. The finger line's free end follows the
	/// pointer even between cells, but the path changes only when the pointer is over a cell.
	/// </summary>
	public void OnSwipe(Gesture gesture)
	{
		if (isGameFinish)
			return;

		if (this.activePair == 0 || this.activePairList == null || this.activePairList.Count == 0)
		{
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, 1 << 8);

		this.fingerLine.SetPosition(1, new Vector3(ray.origin.x, ray.origin.y, 0f));
		this.fingerCircle.transform.position = new Vector3(ray.origin.x, ray.origin.y, 0f);


		if (hit.collider == null)
		{
			return;
		}

		var cell = hit.transform.gameObject.GetComponent<Cell>();

		if (cell == null)
		{
			return;
		}

		var lastCell = this.activePairList[this.activePairList.Count - 1];
		// Extension is allowed while the path has fewer than two cells or ends on a road. Once it
		// ends on an endpoint, only cells of its own pair pass, which leaves backtracking as the
		// only way on.
		if (this.activePairList.Count < 2
		    || lastCell.CellType == Cell.Type.Road
		    || (lastCell.CellType == Cell.Type.Point && cell.Pair == this.activePair))
		{
			if (!this.activePairList.Contains(cell))
			{
				// The target must be a road or an endpoint of the active pair; endpoints of other
				// pairs can never be entered.
				if(cell.CellType == Cell.Type.Road
		    	   || (cell.CellType == Cell.Type.Point && cell.Pair == this.activePair))
				{
					int index = this.cells.IndexOf(cell);
					int lastIndex = this.cells.IndexOf(lastCell);
					Cell.Road road = Cell.Road.None;
					// The target is left of the last cell. The modulo test rejects wrapping from
					// column 0 to the previous row's last column: with size 5, last 10 and target
					// 9, (9 + 1) % 5 == 0, so the step is refused.
					if (index == lastIndex - 1 && (index + 1) % Static.Instance.stageData.boardSize != 0)
					{
						road = Cell.Road.Right;
					}
					else if (index == lastIndex + 1 && index % Static.Instance.stageData.boardSize != 0)
					{
						road = Cell.Road.Left;
					}
					else if (index == lastIndex - Static.Instance.stageData.boardSize)
					{
						road = Cell.Road.Bottom;
					}
					else if (index == lastIndex + Static.Instance.stageData.boardSize)
					{
						road = Cell.Road.Top;
					}
					else
					{
						return;
					}
					// Entering another pair's path cuts that path from the entered cell to its
					// tail. Each removed cell is backed up into restoreList, tail first. The loop
					// stops at a cell already cut earlier in this drag.
					if (cell.Pair > 0 && cell.Pair != this.activePair)
					{
						var pair = this.pairList[cell.Pair-1];
						int cellIndex = pair.IndexOf(cell);
						for (int i = pair.Count - 1; i >= cellIndex; i--)
						{
							if (this.restoreList.Contains(pair[i]))
								break;

							this.restoreList.Add(pair[i]);
							pair[i].DoBackup();
							if (pair[i].CellType == Cell.Type.Road)
							{
								pair[i].Pair = 0;
							}
							pair[i].roadFill = Cell.Road.None;
							pair.RemoveAt(i);
						}
					}

					this.activePairList.Add(cell);

					if (Static.Instance.soundEffect)
					{
						SoundPool.Instance.linkSounds[Math.Min(this.activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
					}

					// roadFill names the side where the neighbour sits: a target left of the last
					// cell gets Right, pointing back toward the cell it came from.
					cell.roadFill = road;
					cell.Pair = this.activePair;

					if (cell.CellType == Cell.Type.Road)
						cell.PlayTouchEffect();

					this.fingerLine.SetPosition(0, new Vector3(cell.transform.position.x, cell.transform.position.y, 0f));
					// Adds to the previous tail a flag toward the new cell, kept alongside the
					// flag it already has toward its own predecessor.
					if (this.activePairList.Count > 1)
					{
						if (lastIndex == index - 1)
						{
							lastCell.roadFill |= Cell.Road.Right;
						}
						else if (lastIndex == index + 1)
						{
							lastCell.roadFill |= Cell.Road.Left;
						}
						else if (lastIndex == index - Static.Instance.stageData.boardSize)
						{
							lastCell.roadFill |= Cell.Road.Bottom;
						}
						else if (lastIndex == index + Static.Instance.stageData.boardSize)
						{
							lastCell.roadFill |= Cell.Road.Top;
						}
					}
					// Every pair's tail is recomputed because a path cut above may end on a cell
					// that still points at a removed one.
					ReDrawAllLastFlows();
				}
			}
			else if (cell != this.activePairList[this.activePairList.Count - 1])
			{
				for (int i = this.activePairList.Count - 1; i > this.activePairList.IndexOf(cell); i--)
				{
					if (this.activePairList[i].CellType == Cell.Type.Road)
					{
						this.activePairList[i].Pair = 0;
					}
					this.activePairList[i].roadFill = Cell.Road.None;
					this.activePairList.RemoveAt(i);
				}

				// restoreList is read from its end, so the cell nearest each cut pair's remaining
				// path comes back first. A cell is restored only while it is free (Pair 0) or an
				// endpoint. The first still-occupied cell stops the loop, so restored paths stay
				// contiguous.
				for (int i = this.restoreList.Count - 1; i >= 0; i--)
				{
					if (this.restoreList[i].Pair == 0 || this.restoreList[i].CellType == Cell.Type.Point)
					{
						this.restoreList[i].RestoreBackup();
						// The Pair value read after RestoreBackup picks which path list the cell
						// rejoins.
						this.pairList[this.restoreList[i].Pair - 1].Add(this.restoreList[i]);
						ReDrawFlow(this.restoreList[i].Pair);
						this.restoreList.Remove(this.restoreList[i]);
					}
					else
						break;
				}
				ReDrawLastFlow();
				ReDrawAllLastFlows();

				if (cell.CellType == Cell.Type.Road)
					cell.PlayTouchEffect();

				if (Static.Instance.soundEffect)
				{
					SoundPool.Instance.linkSounds[Math.Min(this.activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
				}

				this.fingerLine.SetColors(cell.pairColors[cell.Pair - 1], cell.pairColors[cell.Pair - 1]);
				this.fingerLine.gameObject.SetActive(true);
				this.fingerLine.SetPosition(0, new Vector3(cell.transform.position.x, cell.transform.position.y, 0f));
				this.fingerLine.SetPosition(1, new Vector3(cell.transform.position.x, cell.transform.position.y, 0f));
			}
		}
	}

	/// <summary>
	/// Finishes a drag: counts a move if needed, recounts completed flows, clears drag state and
	/// checks for a win.
	/// </summary>
	private void OnSwipeEnd(Gesture gesture)
	{
		if (isGameFinish)
			return;

		if (this.activePair > 0)
		{
			this.idleTime = 0f;
			this.isIdle = true;

			if (isTutorial)
				ShowTutorial();

			// Without parentheses, && binds before ||. A move counts when the drag ended on a
			// different cell than it began and did not repeat the previous pair, or whenever any
			// path was cut.
			if (moveBeganCell != null && moveBeganCell != this.activePairList[this.activePairList.Count - 1] && !continuousPair || didCut)
			{
				this.moveCount++;
				this.moveCountText.text = this.moveCount.ToString();
			}

			this.flowCount = 0;
			for (int i = 0; i < this.pairList.Count; i++)
			{
				// Paths begin at an endpoint, so a path of more than one cell that also ends on an
				// endpoint has reached its partner. Re-entering its own start would trim the path
				// instead.
				if (this.pairList[i].Count > 1 && this.pairList[i][0].CellType == this.pairList[i][this.pairList[i].Count - 1].CellType)
				{
					this.flowCount++;

					if (this.pairList[i] == this.activePairList)
					{
						var endParticle = Instantiate(this.pfParticleLinked);
						endParticle.transform.position = this.pairList[i][this.pairList[i].Count - 1].transform.position;

						var startParticle = Instantiate(this.pfParticleLinked);
						startParticle.transform.position = this.pairList[i][0].transform.position;
					}

					// A completed path that shows a hint and uses exactly the solution's cells
					// (same count, every index present) has its hint trail removed. The cells'
					// showingHint flags stay set.
					if (this.pairList[i][0].showingHint)
					{
						bool isPathMatched = true;
						var hintline = Static.Instance.stageData.lines[this.pairList[i][0].Pair - 1];
						if (this.pairList[i].Count == hintline.Count)
						{
							for (int j = 0; j < this.pairList[i].Count; j++)
							{
								int index = this.pairList[i][j].index;
								if (!hintline.Contains(index))
								{
									isPathMatched = false;
									break;
								}
							}
							if (isPathMatched)
							{
								for (int j = 0; j < hintEffectList.Count; j++)
								{
									if (hintEffectList[j]._pair == this.pairList[i][0].Pair)
									{
										var hintEffect = hintEffectList[j];
										hintEffectList.Remove(hintEffect);
										Destroy(hintEffect._effectObject);
										break;
									}
								}
							}
						}
					}
				}
			}
			this.flowCountText.text = this.flowCount.ToString();


			this.activePair = 0;
			this.activePairList = null;
			this.moveBeganCell = null;
			this.didCut = false;
			continuousPair = false;

			// All pairs being linked is not enough: the stage is cleared only if no cell has Pair
			// 0. Otherwise the empty cells are marked.
			if (this.flowCount == Static.Instance.stageData.lines.Count)
			{
				bool isAllFill = true;
				foreach (var cell in this.cells)
				{
					if (cell.Pair == 0)
					{
						ShowAllFillWarning();
						Debug.Log("Please fill the entire space to complete the stage.");
						isAllFill = false;
						break;
					}
				}
				if (isAllFill)
				{
					isGameFinish = true;
					isRecordingTime = false;
					playTimeText.text = string.Format("{0:F2}", playtime);

					if (Static.Instance.soundEffect)
					{
						SoundPool.Instance.clearSound.Play();
					}

					// Finish timeline: after 0.25 s endpoints fade and grid dots vanish; 0.8 s
					// later all cells collapse to the board centre while the board turns 180
					// degrees; 0.9 s later the stars play; 1 s later the success popup opens.
					var s = DOTween.Sequence();
					s.AppendInterval(.25f);
					s.AppendCallback(delegate () {
						foreach (var cell in cells)
						{
							if (cell.CellType == Cell.Type.Point)
							{
								cell.pointFlag.DOFade(0f, .5f);
								cell.pointFlag.transform.DOScale(6f, .7f);
								cell.StartFinishEffect();
							}
						}
						for (int i = listDia.Count-1; i >= 0; i--)
						{
							listDia[i].DOFade(0f, .3f);
						}
						listDia.Clear();
					});
					s.AppendInterval(.8f);
					s.AppendCallback(delegate () {
						foreach (var cell in cells)
						{
							cell.roadFill = Cell.Road.None;
							cell.CellType = Cell.Type.Road;
							cell.pivot.DOKill();
							cell.pivot.DOColor(new Color(1, 1, 1, 0f), .2f).SetDelay(.5f);
							cell.transform.DOLocalMove(Vector3.zero, 1.35f).SetEase(Ease.OutExpo);
						}
						board.transform.DOLocalRotate(new Vector3(0f, 0f, -180f), 1.2f).SetRelative(true).SetEase(Ease.OutExpo);
					});
					s.AppendInterval(.9f);
					s.AppendCallback(delegate () {
						starBoom.Play();
						starSnow.Play();
						SoundPool.Instance.linkSounds[34].Play();
					});
					s.AppendInterval(1f);
					s.AppendCallback(delegate () {
						ShowSuccessPopup();
					});
					s.Play();

					for (int i = hintEffectList.Count - 1; i >= 0; i--)
					{
						Destroy(hintEffectList[i]._effectObject);
					}
					hintEffectList.Clear();

					for (int i = 0; i < warningObjs.Count; i++)
					{
						Destroy(warningObjs[i]);
					}
				}
			}
		}
		// Cleared after every drag end, including ones with no active pair, so backups from one
		// drag are never restored in a later one.
		this.restoreList.Clear();
		GC.Collect();
	}

	/// <summary>
	/// Scrolls the theme map so a one-based stage's button is centred. The index is clamped to [0,
	/// STAGE_MAX]. The button's x inside its theme is offset by 876 (36.5 * 24) plus 1752 per
	/// theme, minus half the viewport width, then divided by the scrollable width (3504 minus
	/// viewport). For example, index 0 with button x 0 and a 700 wide viewport gives 526 / 2804,
	/// about 0.19.
	/// </summary>
	public void ScrollToStage(int stage, bool immediate = false)
	{
		stage--;
		if (stage < 0)
		{
			stage = 0;
		}
		else if (stage > Define.STAGE_MAX)
		{
			stage = Define.STAGE_MAX;
		}
		float myWidth = this.themeScroll.GetComponent<RectTransform>().rect.width;
		float pos = this.themeScroll.GetComponent<StageButtonPosition>().newPos[stage % Define.STAGE_PER_THEME].x;
		pos = (pos + 36.5f * 24f) + (stage / Define.STAGE_PER_THEME) * (36.5f * 24f * 2) - myWidth / 2;
		pos = pos / ((36.5f * 24f * 4) - myWidth);
		pos = Mathf.Max(pos, 0f);
		pos = Mathf.Min(pos, 1f);

		if (immediate)
		{
			themeScroll.horizontalNormalizedPosition = pos;
		}
		else
		{
			themeScroll.DOHorizontalNormalizedPos(pos, !immediate ? .8f : .8f).SetEase(Ease.OutCubic);
		}

		// Background index is the container's x offset divided by 1533 (36.5 * 42), taken as an
		// absolute value.
		StartCoroutine(SetBackgroundColor(Mathf.Abs((int)(themeContainer.localPosition.x / (36.5f * 42f)))));
		backgroundInited = true;
	}

	/// <summary>
	/// Clamps the index to 0..19 and applies the theme and gradient colour only when it differs
	/// from the last applied index. All work happens before the single yield.
	/// </summary>
	IEnumerator SetBackgroundColor(int index)
	{
		if (index < 0)
			index = 0;

		if (index > 19)
			index = 19;

		if (index != this.bgColorIndex)
		{
			this.bgColorIndex = index;
			var tc = this.themeContainer.GetComponent<ThemeContainer>();
			if (tc != null)
			{
				tc.SetIndex(this.bgColorIndex);
			}
			gradientBackground.SetColor(this.bgColorIndex);

			yield return 0;
		}
	}

	/// <summary>
	/// Resets all per-stage state and builds a new board from Static.Instance.stageData. It does
	/// not destroy existing cells, so EndGame must run first when restarting.
	/// </summary>
	public void StartGame()
	{
		Static.Instance.playCount++;

		starSnow.Stop();
		cells.Clear();
		pairList.Clear();
		restoreList.Clear();
		effectCells.Clear();
		this.activePairList = null;
		this.activePairOrder.Clear();
		this.moveBeganCell = null;
		this.didCut = false;
		isGameFinish = false;
		Static.Instance.didWatchMoveoutAds = false;
		DGPopup.ClosePopupSafety(settingsPopup);

		uiPanel.anchoredPosition = Vector2.zero;

		activePair = 0;
		this.flowCount = 0;
		this.moveCount = 0;
		continuousPair = false;



		// One empty path list per stage line, so pair k maps to pairList[k - 1].
		for (int i = 0; i < Static.Instance.stageData.lines.Count; i++)
		{
			this.pairList.Add(new List<Cell>());
		}

		ArrangeCells(Static.Instance.stageData.boardSize);

		GoogleAnalyticsV4.getInstance().LogEvent("GamePlay", "Start", Static.Instance.stageData.stage.ToString(), Static.Instance.stageData.stage);
		Analytics.CustomEvent("StageStart", new Dictionary<string, object>
		{
			{ "stage", Static.Instance.stageData.stage }
		});

		// The first call jumps straight to the stage; later calls animate the scroll.
		ScrollToStage(Static.Instance.stageData.stage, !this.backgroundInited);

		stageText.text = string.Format("{0} {1}", LocalizationManager.GetTermTranslation("Stage"), Static.Instance.stageData.stage);
    txtCurrentStage.text = stageText.text;

    playTimeTitle.gameObject.SetActive(true);
		stageText.font = LocalizationManager.FindAsset(LocalizationManager.GetTermTranslation("Quicksand-Light")) as Font;
		txtCurrentStage.font = LocalizationManager.FindAsset(LocalizationManager.GetTermTranslation("Quicksand-Light")) as Font;

		moveCountText.text = moveCount.ToString();
		flowCountText.text = "0";
		flowCountMaxText.text = Static.Instance.stageData.lines.Count.ToString();

		SetHintCountText(DataController.Instance.GetHintCount());
		// Switching the popup off and on re-runs its enable-time behaviour even if it was already
		// active.
		stagePopup.SetActive(false);
		stagePopup.SetActive(true);

		// The timer and idle tracking start one second after the board appears.
		var timerStart = DOTween.Sequence();
		timerStart.AppendInterval(1f);
		timerStart.AppendCallback(delegate ()
		{
			playtime = 0f;
			isRecordingTime = true;
			isIdle = true;
			idleTime = 0f;
		});
		timerStart.Play();

		board.transform.localRotation = Quaternion.identity;

		isTutorial = false;
		if (tutorialFinger1.gameObject.activeSelf)
			tutorialFinger1.gameObject.SetActive(false);
		if (tutorialFinger2.gameObject.activeSelf)
			tutorialFinger2.gameObject.SetActive(false);
		if (Static.Instance.stageData.stage <= 2) // tutorial stage 1, 2
		{
			isTutorial = true;
			ShowTutorial();
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();
  }

	/// <summary>
	/// On stage 1, the finger points at the first endpoint of the first unsolved line and hides
	/// when none are left. A line counts as solved when its pair's path has the same length and
	/// every cell of the line carries that pair. On stage 2, only the second line is checked.
	/// </summary>
	private void ShowTutorial()
	{
		if (Static.Instance.stageData.stage == 1)
		{
			var hints = new List<List<int>>(Static.Instance.stageData.lines);
			bool foundUnsolved = false;
			foreach (var line in hints)
			{
				int pairNum = cells[line[0]].Pair;
				if (line.Count == pairList[pairNum - 1].Count)
				{
					bool same = true;
					for (int i = 0; i < line.Count; i++)
					{
						if (cells[line[i]].Pair != pairNum)
						{
							same = false;
							break;
						}
					}
					if (same)
						continue;
				}
				tutorialFinger1.gameObject.SetActive(true);
				tutorialFinger1.localPosition = cells[line[0]].transform.localPosition;
				foundUnsolved = true;
				break;
			}
			if (!foundUnsolved)
				tutorialFinger1.gameObject.SetActive(false);
		}
		else if (Static.Instance.stageData.stage == 2)
		{
			var hints = new List<List<int>>(Static.Instance.stageData.lines);
			var line = hints[1];
			int pairNum = cells[line[0]].Pair;
			bool same = true;
			for (int i = 0; i < line.Count; i++)
			{
				if (cells[line[i]].Pair != pairNum)
				{
					same = false;
					break;
				}
			}
			if (same)
				tutorialFinger2.gameObject.SetActive(false);
			else
				tutorialFinger2.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Replaces any earlier markers with one marker per empty cell, placed at the cell's local
	/// position on the board.
	/// </summary>
	private void ShowAllFillWarning()
	{
		for (int i = 0; i < this.warningObjs.Count; i++)
		{
			Destroy(this.warningObjs[i]);
		}
		this.warningObjs.Clear();

		for (int i = 0; i < cells.Count; i++)
		{
			if (cells[i].Pair == 0)
			{
				var wObj = Instantiate(pfWarning);
				wObj.transform.SetParent(this.board.transform, true);
				wObj.transform.localPosition = cells[i].transform.localPosition;
				wObj.transform.localScale = Vector3.one;
				wObj.transform.localRotation = Quaternion.identity;

				warningObjs.Add(wObj);
			}
		}
	}

	/// <summary>
	/// Tears down the board and hint effects. Cells go through DestroyImmediate so they are gone
	/// before StartGame builds a new board in the same frame, as RestartGame does. The grid dots
	/// are children of cells and go with them.
	/// </summary>
	public void EndGame()
	{
		// Destroy Cells
		for (int i = cells.Count - 1; i >= 0; i--)
		{
			DestroyImmediate(cells[i].gameObject);
		}
		cells.Clear();
		listDia.Clear();

		// Destroy Hint Effects
		for (int i = hintEffectList.Count - 1; i >= 0; i--)
		{
			Destroy(hintEffectList[i]._effectObject);
		}
		hintEffectList.Clear();

		// Destroy Warning Objs
		for (int i = 0; i < warningObjs.Count; i++)
		{
			Destroy(warningObjs[i]);
		}
	}

	/// <summary>
	/// Builds a size x size grid spanning 500 local units, with row 0 at the top. The prefab is 200
	/// units wide, so each cell is scaled by unitSize / 200. For example, size 5 gives unitSize
	/// 100, scale 0.5, and cell 0 at (-200, 200).
	/// </summary>
	public void ArrangeCells(int size)
	{
		var boardScale = this.board.transform.localScale;
		// The board scale is set to one while cells are built; SetBoardScale puts the saved scale
		// back after the frame ends.
		this.board.transform.localScale = Vector3.one;
		float unitSize = 500f / size;
		float scale = unitSize / 200f;
		for (int h = 0; h < size; h++)
		{
			for (int w = 0; w < size; w++)
			{
				var cellObject = Instantiate (pfCell);
				cellObject.transform.SetParent (board.transform);
				cellObject.name = string.Format("Cell {0}", h * size + w);
				cellObject.transform.localPosition = new Vector2 (-250 + unitSize * 0.5f + unitSize * w, 250 - unitSize * 0.5f - unitSize * h);
				cellObject.transform.localScale = new Vector3(scale, scale, 1f);
				cellObject.transform.localRotation = Quaternion.identity;

				var cell = cellObject.GetComponent<Cell>();
				cell.index = h * size + w;

				Vector2 boxColliderSize = new Vector2(200f,200f);
				Vector2 boxColliderOffset = new Vector2(0, 0);
				// Colliders are 200x200 in the cell's local units. Edge cells are widened to 400
				// and shifted 100 outward, so touches just outside the board still hit the edge
				// cell; corner cells widen on both axes.
				if (h == 0)	
				{
					boxColliderSize = new Vector2(boxColliderSize.x, 400);
					boxColliderOffset = new Vector2(boxColliderOffset.x, 100);
				}
				else if (h == size - 1)	
				{
					boxColliderSize = new Vector2(boxColliderSize.x, 400);
					boxColliderOffset = new Vector2(boxColliderOffset.x, -100);
				}
				if (w == 0)
				{
					boxColliderSize = new Vector2(400, boxColliderSize.y);
					boxColliderOffset = new Vector2(-100, boxColliderOffset.y);
				}
				else if (w == size - 1)
				{
					boxColliderSize = new Vector2(400, boxColliderSize.y);
					boxColliderOffset = new Vector2(100, boxColliderOffset.y);
				}

      
				// Three faint dots are placed toward the right neighbour at quarter steps of
				// unitSize. Dividing by scale converts to the cell's scaled space: with size 5
				// they sit at local x 50, 100 and 150. The 1/scale local scale cancels the cell's
				// scaling.
				if (w != size-1)
				{
					for (int i=1; i<4; i++) {
						var dia = new GameObject("Dia");
						var renderer = dia.AddComponent<SpriteRenderer>();
						renderer.color = new Color(1, 1, 1, .120f);
						listDia.Add(renderer);
						var diaTransform = dia.transform;
						diaTransform.SetParent(cellObject.transform);
						renderer.sprite = spGridDia;
						diaTransform.localPosition = new Vector3(unitSize/4f*i*(1/scale), 0f, 0f);
						diaTransform.localScale = Vector3.one/scale;
					}
				}
				// The same three dots are placed toward the cell above, skipped on the top row.
				if (h != 0)
				{
					for (int i=1; i<4; i++) {
						var dia = new GameObject("Dia");
						var renderer = dia.AddComponent<SpriteRenderer>();
						renderer.color = new Color(1, 1, 1, .120f);
						listDia.Add(renderer);
						var diaTransform = dia.transform;
						diaTransform.SetParent(cellObject.transform);
						renderer.sprite = spGridDia;
						diaTransform.localPosition = new Vector3(0f, unitSize/4f*i*(1/scale), 0f);
						diaTransform.localScale = Vector3.one/scale;
					}
				}

				var boxCollider = cellObject.GetComponent<BoxCollider2D>();
				boxCollider.size = boxColliderSize;
				boxCollider.offset = boxColliderOffset;

				cells.Add(cell);
			}
		}

		// Each stage line is a list of cell indices. Its first and last cells become the endpoints
		// of pair i + 1.
		for (int i = 0; i < Static.Instance.stageData.lines.Count; i++)
		{
			var line = Static.Instance.stageData.lines[i];
			var cell0 = cells[line[0]];
			var cell1 = cells[line[line.Count - 1]];

			cell0.CellType = Cell.Type.Point;
			cell0.Pair = i + 1;
			cell0.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));

			cell1.CellType = Cell.Type.Point;
			cell1.Pair = i + 1;
			cell1.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
		}
		
		StartCoroutine(SetBoardScale(boardScale));
  }
	
	IEnumerator SetBoardScale(Vector3 scale)
	{
		yield return new WaitForEndOfFrame();
		board.transform.localScale = scale;
	}

	/// <summary>
	/// Sets the active path's tail to point only at its predecessor, dropping any flag toward cells
	/// that were removed. A single-cell path gets no flags.
	/// </summary>
	void ReDrawLastFlow()
	{
		if (this.activePairList.Count > 1)
		{
			var lastCell = this.activePairList[this.activePairList.Count - 1];
			var lastLastCell = this.activePairList[this.activePairList.Count - 2];
			var index = this.cells.IndexOf(lastCell);
			var lastIndex = this.cells.IndexOf(lastLastCell);
			lastCell.roadFill = Cell.Road.None;
			if (index == lastIndex - 1 && (index + 1) % Static.Instance.stageData.boardSize != 0)
			{
				lastCell.roadFill = Cell.Road.Right;
			}
			else if (index == lastIndex + 1 && index % Static.Instance.stageData.boardSize != 0)
			{
				lastCell.roadFill = Cell.Road.Left;
			}
			else if (index == lastIndex - Static.Instance.stageData.boardSize)
			{
				lastCell.roadFill = Cell.Road.Bottom;
			}
			else if (index == lastIndex + Static.Instance.stageData.boardSize)
			{
				lastCell.roadFill = Cell.Road.Top;
			}
		}
		else if (activePairList.Count > 0)
		{
			var lastCell = this.activePairList[this.activePairList.Count - 1];
			lastCell.roadFill = Cell.Road.None;
		}
	}

	/// <summary>
	/// Applies the same tail reset to every pair's path.
	/// </summary>
	void ReDrawAllLastFlows()
	{
		for (int i = 0; i < this.pairList.Count; i++)
		{
			var pair = this.pairList[i];
			if (pair.Count > 1)
			{
				var lastCell = pair[pair.Count - 1];
				var lastLastCell = pair[pair.Count - 2];
				var index = this.cells.IndexOf(lastCell);
				var lastIndex = this.cells.IndexOf(lastLastCell);
				lastCell.roadFill = Cell.Road.None;
				if (index == lastIndex - 1 && (index + 1) % Static.Instance.stageData.boardSize != 0)
				{
					lastCell.roadFill = Cell.Road.Right;
				}
				else if (index == lastIndex + 1 && index % Static.Instance.stageData.boardSize != 0)
				{
					lastCell.roadFill = Cell.Road.Left;
				}
				else if (index == lastIndex - Static.Instance.stageData.boardSize)
				{
					lastCell.roadFill = Cell.Road.Bottom;
				}
				else if (index == lastIndex + Static.Instance.stageData.boardSize)
				{
					lastCell.roadFill = Cell.Road.Top;
				}
			}
			else if (pair.Count > 0)
			{
				var lastCell = pair[pair.Count - 1];
				lastCell.roadFill = Cell.Road.None;
			}
		}
	}

	/// <summary>
	/// Rebuilds the flags of a whole path from tail to start. Each step resets the earlier cell to
	/// point at the later one, then adds to the later cell a flag back. For a path a, b, c: b first
	/// points at c, c gains b, then a points at b and b gains a, so b ends with both flags. The
	/// tail keeps its existing flags plus the new one.
	/// </summary>
	void ReDrawFlow(int pair)
	{
		var flow = this.pairList[pair - 1];
		if (flow.Count > 1)
		{
			for (int i = flow.Count - 1; i > 0; i--)
			{
				var lastCell = flow[i - 1];
				var lastLastCell = flow[i];
				var index = this.cells.IndexOf(lastCell);
				var lastIndex = this.cells.IndexOf(lastLastCell);
				lastCell.roadFill = Cell.Road.None;
				if (index == lastIndex - 1 && (index + 1) % Static.Instance.stageData.boardSize != 0)
				{
					lastCell.roadFill = Cell.Road.Right;
				}
				else if (index == lastIndex + 1 && index % Static.Instance.stageData.boardSize != 0)
				{
					lastCell.roadFill = Cell.Road.Left;
				}
				else if (index == lastIndex - Static.Instance.stageData.boardSize)
				{
					lastCell.roadFill = Cell.Road.Bottom;
				}
				else if (index == lastIndex + Static.Instance.stageData.boardSize)
				{
					lastCell.roadFill = Cell.Road.Top;
				}

				if (lastIndex == index - 1)
				{
					lastLastCell.roadFill |= Cell.Road.Right;
				}
				else if (lastIndex == index + 1)
				{
					lastLastCell.roadFill |= Cell.Road.Left;
				}
				else if (lastIndex == index - Static.Instance.stageData.boardSize)
				{
					lastLastCell.roadFill |= Cell.Road.Bottom;
				}
				else if (lastIndex == index + Static.Instance.stageData.boardSize)
				{
					lastLastCell.roadFill |= Cell.Road.Top;
				}
			}
		}
		else if (flow.Count > 0)
		{
			var lastCell = flow[flow.Count - 1];
			lastCell.roadFill = Cell.Road.None;
		}
	}

	

	/// <summary>
	/// Spends one hint on a random line that is neither already hinted nor already solved, using
	/// the same solved test as the tutorial. If every line is skipped, no hint is consumed, but the
	/// button pulse and analytics event still run. With no hints left, the shop opens instead.
	/// </summary>
	public void UseHint()
	{
		if (DataController.Instance.GetHintCount() > 0)
		{
			var hints = new List<List<int>>(Static.Instance.stageData.lines);
			hints = Static.ShuffleList(hints);
			foreach (var line in hints)
			{
				if (cells[line[0]].showingHint)
					continue;
				int pairNum = cells[line[0]].Pair;
				if (line.Count == pairList[pairNum - 1].Count)
				{
					bool same = true;
					for (int i = 0; i < line.Count; i++)
					{
						if (cells[line[i]].Pair != pairNum)
						{
							same = false;
							break;
						}
					}
					if (same)
						continue;
				}

				List<Vector3> path = new List<Vector3>();
				List<Transform> listHintObj = new List<Transform>();
				Color color = Color.white;
				for (int i = 0; i < line.Count; i++)
				{
					cells[line[i]].showingHint = true;
					path.Add(cells[line[i]].transform.position);
					listHintObj.Add(cells[line[i]].transform);
					// Overwritten on each pass, so the trail takes the roadTop colour of the
					// line's last cell.
					color = cells[line[i]].roadTop.color;
				}

				var effect = Instantiate(pfStarsTrail);
				effect.transform.SetParent(this.transform);
				effect.transform.localScale = Vector3.one;
				effect.transform.position = path[0];
				effect.transform.localRotation = Quaternion.identity;
				var particle = effect.GetComponent<ParticleSystem>();
				particle.startColor = color;
				// Loops at 0.3 s per cell, with particle lifetime twice the loop. For example, a
				// 5-cell line loops every 1.5 s and particles live 3 s.
				float duration = line.Count * 0.3f;
				particle.startLifetime = duration * 2;
				// Cell transforms are stored, not positions, so the trail can be rebuilt after the
				// board moves.
				this.hintEffectList.Add(new HintEffect(effect, listHintObj, pairNum));

				effect.transform.DOPath(path.ToArray(), duration).SetLoops(-1)
					.OnStepComplete(delegate () {
						particle.Stop();
						effect.transform.position = path[0];
						particle.Play();
					});

				int value = DataController.Instance.UpdateHintCount(-1);
				SetHintCountText(value);

				var objHintStart = Instantiate(pfParticleHintStart);
				var objHintStartTr = objHintStart.transform;
				objHintStartTr.position = btnHint.position;
				// The flying particle's travel time grows with distance at 0.0015 s per unit; 400
				// units takes 0.6 s.
				objHintStartTr.DOMove(path[0], Vector3.Distance(btnHint.position, path[0]) * 0.0015f).OnComplete(delegate {
					Destroy(objHintStart, .2f);
					var particleHintTwincle = Instantiate(this.pfParticleHintTwincle);
					particleHintTwincle.transform.position = path[0];
				});

				break;
			}
			btnHint.localScale = Vector3.one;
			btnHint.DOPunchScale(Vector3.one * 0.2f, 0.5f, 5, 1);

			GoogleAnalyticsV4.getInstance().LogEvent("user_action", "UseHint", "UseHint", 1);
		}
		else
		{
			ShowHintPopup();
		}
	}

	/// <summary>
	/// A count of zero or less shows the free label instead of the number.
	/// </summary>
	public void SetHintCountText(int value)
	{
		hintCountText.text = value.ToString();
		if (value <= 0)
		{
			hintCountText.gameObject.SetActive(false);
			hintFreeText.gameObject.SetActive(true);
		}
		else
		{
			hintCountText.gameObject.SetActive(true);
			hintFreeText.gameObject.SetActive(false);
		}
	}

	public void ShowMenu()
	{
    this.settingsPopup = DGPopup.Create<SettingsPopup>(this.pfSettingsPopup, this.uiPanel.transform);
		this.settingsPopup.Show(SceneType.GAME);
	}

	/// <summary>
	/// Asks for confirmation and, on OK, runs EndGame then StartGame. Any open common popup is
	/// closed first so the field tracks a single instance.
	/// </summary>
	public void RestartGame()
	{
    DGPopup.ClosePopupSafety(settingsPopup);

    if (this.commonPopup != null && this.commonPopup.gameObject.activeSelf)
      this.commonPopup.Close();
    this.commonPopup = DGPopup.Create<CommonPopup>(this.pfCommonPopup, this.uiPanel.transform);
    this.commonPopup.ShowWithActions(
      LocalizationManager.GetTermTranslation("RestartWarningTitle"),
      LocalizationManager.GetTermTranslation("RestartWarningTitle"),
      LocalizationManager.GetTermTranslation("OK"),
      0.0f,
      () => {
        this.EndGame();
        this.StartGame();
      }
    );
	}

	/// <summary>
	/// Asks for confirmation and, on OK, tears down the board and loads the Stage scene.
	/// </summary>
	public void ExitToMap()
	{
    DGPopup.ClosePopupSafety(settingsPopup);

    if (this.commonPopup != null && this.commonPopup.gameObject.activeSelf)
      this.commonPopup.Close();
    this.commonPopup = DGPopup.Create<CommonPopup>(this.pfCommonPopup, this.uiPanel.transform);
    this.commonPopup.ShowWithActions(
      LocalizationManager.GetTermTranslation("TomapWarningTitle"),
      LocalizationManager.GetTermTranslation("TomapWarningTitle"),
      LocalizationManager.GetTermTranslation("OK"),
      0.0f,
      () => {
        this.EndGame();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Stage");
      }
    );
	}

	/// <summary>
	/// On confirm, a logged-in user is logged out, and otherwise read permissions are requested.
	/// The Intro scene reloads after logout or after a successful, uncancelled login.
	/// </summary>
	public void ShowConnectPopup()
	{
		if (this.fbConnectPopup != null && this.fbConnectPopup.gameObject.activeSelf)
			this.fbConnectPopup.Close();

		this.fbConnectPopup = DGPopup.Create<CommonPopup> (this.pfFbConnectPopup, this.uiPanel.transform);
		this.fbConnectPopup.Show(delegate
			{
				if (Facebook.Unity.FB.IsLoggedIn)
				{
					Facebook.Unity.FB.LogOut();
					Debug.Log("FB Logout");
					UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
				}
				else
				{
					var perms = new List<string>(){"public_profile,user_friends,email"};
					Facebook.Unity.FB.LogInWithReadPermissions(perms, (Facebook.Unity.ILoginResult result) =>
						{
							if(!result.Cancelled && Facebook.Unity.FB.IsLoggedIn)
							{
								Debug.Log("Facebook login success => " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
								UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
							}
							else
							{
								Debug.Log("Facebook login failed");
							}
						});
				}
			});
	}

	/// <summary>
	/// When not logged in, the Invite tab does nothing, while other tabs offer the connect popup.
	/// </summary>
	public void ShowSocial(SocialPopup.Tab tab)
	{
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			this.socialPopup = DGPopup.Create<SocialPopup>(this.pfSocialPopup, this.uiPanel.transform);
			this.socialPopup.Show(tab);
			this.socialPopup.SetOrientation(autoScreenOrientation.lastOrientation);
		}
		else if (tab != SocialPopup.Tab.Invite)
		{
			ShowConnectPopup();
		}
	}

	public void ShowInvite()
	{
		ShowSocial (SocialPopup.Tab.Invite);
	}

	public void ShowGift()
	{
		ShowSocial (SocialPopup.Tab.Send);
	}

	/// <summary>
	/// Kept in a field so orientation changes and the Escape key can reach the open popup.
	/// </summary>
	public void ShowSuccessPopup()
	{
		int stage = Static.Instance.stageData.stage;

	    this.successPopup = DGPopup.Create<SuccessPopup>(this.pfSuccessPopup, this.uiPanel.transform);
		this.successPopup.Show(stage);

		GoogleAnalyticsV4.getInstance().LogEvent("GamePlay", "Clear", stage.ToString(), stage);
		Analytics.CustomEvent("StageClear", new Dictionary<string, object>
		{
			{ "stage", Static.Instance.stageData.stage }
		});
	}

	public void ShowHintPopup()
	{
		this.hintShopPopup = DGPopup.Create<HintShopPopup>(this.pfHintShopPopup, this.uiPanel.transform);
		this.hintShopPopup.Show();
	}

	public void ShowIndicator()
	{
		this.indicator.SetActive(true);
		// Moves the indicator last among its siblings so it draws above them.
		this.indicator.GetComponent<RectTransform>().SetAsLastSibling();
	}

	public void HideIndicator()
	{
		this.indicator.SetActive(false);
	}

	public void PlayClickSound()
	{
		if (Static.Instance.soundEffect)
		{
			SoundPool.Instance.clickSound.Play();
		}
	}

	/// <summary>
	/// Rebuilds every hint trail from its cells' current positions at 0.2 s per cell, like the
	/// delayed rebuild after an orientation change, but without the delay.
	/// </summary>
	void ResetHintEffects()
	{
		for (int i = 0; i < hintEffectList.Count; i++)
		{
			var effect = hintEffectList[i]._effectObject;
			Vector3[] path = new Vector3[hintEffectList[i]._path.Count];
			for (int j = 0; j < hintEffectList[i]._path.Count; j++)
			{
				path[j] = hintEffectList[i]._path[j].position;
			}
			var particle = effect.GetComponent<ParticleSystem>();
			float duration = path.Length * 0.2f;

			effect.transform.DOKill();
			effect.transform.position = path[0];
			effect.transform.DOPath(path, duration).SetLoops(-1)
				.OnStepComplete(delegate () {
					particle.Stop();
					effect.transform.position = path[0];
					particle.Play();
				});
		}
	}
}
