/*
 * Runs an endless grid puzzle in which the player drags a path between the two endpoints of each
 * coloured pair until every pair is linked and every cell is filled, within a limited number of
 * moves. Start loads the first stage into Static.Instance.stageData, and StartGame builds the
 * board from it; StartGame needs stageData to be set first, and EndGame must run before the board
 * is rebuilt. EasyTouch events drive play in this order: OnTouchStart picks the active pair and
 * its path list, OnSwipe grows, trims or cuts paths, and OnSwipeEnd charges moves, counts linked
 * pairs and decides between clear and failure. The shared state is the row-major cells list, the
 * per-pair path lists in pairList, and restoreList, which holds cells cut from other pairs during
 * one drag. A clear adds to blackScore and loads the next stage; running out of moves collapses
 * the board and opens the result popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using Facebook.Unity;
using HedgehogTeam.EasyTouch;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Stores;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

/// <summary>
/// Scene controller for the mode; it registers itself in Static.Instance.blackScene while enabled.
/// </summary>
public class BlackholeScene : MonoBehaviour {
	/// <summary>
	/// Exponential moving average of frame time: each frame moves it 10% of the way toward the
	/// latest Time.deltaTime.
	/// </summary>
	float deltaTime;
	#region 인스펙터
	/// <summary>
	/// Score carried across cleared stages; each clear adds boardSize * 10, and the total is passed
	/// to LoadBlackStage to pick the next stage.
	/// </summary>
	public int blackScore;
	public RectTransform canvas;
	public RectTransform adsBg;
	public AutoScreenOrientation autoScreenOrientation;
	public GameObject pfSoundPool;
	public GameObject hintHighlighter;
	public GameObject hintLight;
	public GameObject board;
	public Sprite spGridDia;
	/// <summary>
	/// Dotted grid markers made by ArrangeCells; they are faded out and forgotten when a stage is
	/// cleared.
	/// </summary>
	public List<SpriteRenderer> listDia = new List<SpriteRenderer>();
	public LineRenderer fingerLine;
	public SpriteRenderer fingerCircle;
	#endregion
	#region private 성분
	/// <summary>
	/// Live hint particles, each looping along one solution path; they are re-laid after an
	/// orientation change and removed once the player draws that path.
	/// </summary>
	List<HintEffect> hintEffectList = new List<HintEffect>();
	/// <summary>
	/// isIdle and idleTime drive the idle hint: after more than 5 seconds with no touch while
	/// timing is on, the hint highlighter turns on.
	/// </summary>
	bool isIdle;
	float idleTime;
	/// <summary>
	/// Grid cells in row-major order, so the position in this list equals row * boardSize + column,
	/// equals Cell.index, and matches the indices in stageData.lines.
	/// </summary>
	List<Cell> cells = new List<Cell>();
	/// <summary>
	/// One list per stage line; pairList[p - 1] is the ordered path currently drawn for pair p,
	/// beginning at the endpoint where it was started.
	/// </summary>
	List<List<Cell>> pairList = new List<List<Cell>>();
	/// <summary>
	/// Cells taken from other pairs during the current drag, backed up so they can be handed back
	/// if the active path retreats; cleared at the end of every swipe.
	/// </summary>
	List<Cell> restoreList = new List<Cell>();
	/// <summary>
	/// Endpoint cells whose looping touch effect is running; OnTouchEnd stops them.
	/// </summary>
	List<Cell> effectCells = new List<Cell>();
	/// <summary>
	/// During a drag this refers to the same list object as pairList[activePair - 1], so edits go
	/// straight into pairList; it is null between drags.
	/// </summary>
	List<Cell> activePairList;
	/// <summary>
	/// History of every pair touched, used only to see whether the new touch repeats the previous
	/// pair.
	/// </summary>
	List<int> activePairOrder = new List<int>();
	List<GameObject> warningObjs = new List<GameObject>();
	/// <summary>
	/// Pair id of the drag in progress (1-based), or 0 when no drag is active.
	/// </summary>
	int activePair;
	/// <summary>
	/// True when this touch is on the same pair as the previous touch; then the drag costs a move
	/// only if it cut something.
	/// </summary>
	bool continuousPair;
	/// <summary>
	/// Moves left; each stage starts with one more move than it has lines, so 5 lines give 6 moves.
	/// </summary>
	public int moveCount;
	/// <summary>
	/// Number of pairs whose path currently joins both ends; it is also added to the link-sound
	/// index so the pitch steps up as pairs are linked.
	/// </summary>
	int flowCount;
	Cell moveBeganCell;
	/// <summary>
	/// Set when a touch shortened an existing path; it forces a move to be charged at swipe end.
	/// </summary>
	bool didCut;
	/// <summary>
	/// Once set by a clear or a failure, touch and swipe handlers ignore input.
	/// </summary>
	bool isGameFinish;
	/// <summary>
	/// Turned on one second after StartGame; the idle hint timer only runs while it is set.
	/// </summary>
	bool isRecordingTime;
	#region UI
	public Text blackScoreTxt;

	public RectTransform uiPanel;
	public GameObject indicator;
	SettingsPopup settingsPopup;
	CommonPopup fbConnectPopup;
	SocialPopup socialPopup;
	HintShopPopup hintShopPopup;
	CommonPopup commonPopup;
	SuccessPopupBlackhole successPopup;
	public Text blackScoreTitle;
	public Text moveText;
	public Text moveCountText;
	public Text flowText;
	public Text flowCountText;
	public Text flowCountMaxText;
	public Text hintCountText;
	public Text hintFreeText;
	/// <summary>
	/// Banner height as reported by the ad plugin, then replaced by a world-space y from
	/// ScreenToWorldPoint that sizes the ad background and lifts the buttons.
	/// </summary>
	float bannerHeight;

	public ParticleSystem starSnow;
	public ParticleSystem starBoom;
	public RectTransform btnMenu;
	public RectTransform btnHint;
	#endregion
	#endregion


	/// <summary>
	/// Drag and swipe both feed the same handlers, so either gesture type extends a path and either
	/// end gesture finishes it.
	/// </summary>
	void OnEnable() {
		Static.Instance.blackScene = this;
		EasyTouch.On_TouchStart += OnTouchStart;
		EasyTouch.On_TouchUp += OnTouchEnd;
		EasyTouch.On_Drag += OnSwipe;
		EasyTouch.On_Swipe += OnSwipe;
		EasyTouch.On_DragEnd += OnSwipeEnd;
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
	}

	/// <summary>
	/// Mirrors OnEnable so static EasyTouch events stop calling into a disabled scene.
	/// </summary>
	void OnDisable() {
		Static.Instance.blackScene = null;
		EasyTouch.On_TouchStart -= OnTouchStart;
		EasyTouch.On_TouchUp -= OnTouchEnd;
		EasyTouch.On_Drag -= OnSwipe;
		EasyTouch.On_Swipe -= OnSwipe;
		EasyTouch.On_DragEnd -= OnSwipeEnd;
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
	}

	/// <summary>
	/// Coroutine: makes a SoundPool if none exists, loads the stage for score 0, waits one frame,
	/// then hooks orientation changes and applies the current orientation at once before starting
	/// the game.
	/// </summary>
	IEnumerator Start() {
		if (!SoundPool.IsInit()) {
			GameObject.Instantiate(pfSoundPool);
		}
		Static.Instance.stageData = DataController.Instance.LoadBlackStage(0);
		yield return 0;
		autoScreenOrientation.orientationChanged += this.OnScreenOrientationChanged;
		this.OnScreenOrientationChanged(autoScreenOrientation.lastOrientation);
		moveCount = Static.Instance.stageData.lines.Count + 1;
		StartGame();
		GoogleAnalyticsV4.getInstance().LogScreen("BlackHole");
	}

	/// <summary>
	/// Landscape enlarges the board 1.6 times and stacks the score, move and flow labels in a left
	/// column; portrait restores scale 1 and spreads them across the top. Other orientations change
	/// no layout but still refresh hints, the banner and analytics.
	/// </summary>
	private void OnScreenOrientationChanged(ScreenOrientation orientation) {
		if (orientation == ScreenOrientation.LandscapeLeft ||
			orientation == ScreenOrientation.LandscapeRight) {
			this.board.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
			this.board.transform.localPosition = new Vector3(0f, 50f, 1f);
			this.starBoom.transform.localPosition = new Vector3(0f, 50f, 480f);

			this.blackScoreTitle.rectTransform.anchoredPosition = new Vector2(80f, -40f);

			//moveText
			this.moveText.rectTransform.anchorMin = this.moveText.rectTransform.anchorMax = new Vector2(0f, 1f);
			this.flowText.rectTransform.anchorMin = this.flowText.rectTransform.anchorMax = new Vector2(0f, 1f);
			this.moveText.rectTransform.anchoredPosition = new Vector2(80f, -140f);
			this.flowText.rectTransform.anchoredPosition = new Vector2(80f, -240f);
		}
		else if (orientation == ScreenOrientation.Portrait) {
			this.board.transform.localScale = Vector3.one;
			this.board.transform.localPosition = new Vector3(0f, 0f, 1f);
			this.starBoom.transform.localPosition = new Vector3(0f, 0f, 480f);

			this.blackScoreTitle.rectTransform.anchoredPosition = new Vector2(140f, -40f);

			//moveText
			this.moveText.rectTransform.anchorMin = this.moveText.rectTransform.anchorMax = new Vector2(.5f, 1f);
			this.moveText.rectTransform.anchoredPosition = new Vector2(0, -40);

			//flowText
			this.flowText.rectTransform.anchorMin = this.flowText.rectTransform.anchorMax = new Vector2(1f, 1f);
			this.flowText.rectTransform.anchoredPosition = new Vector2(-140f, -40f);
		}

		// The board has just moved, so each hint loop is rebuilt after one second from the current
		// world positions of its cell transforms.
		if (hintEffectList.Count > 0) {
			DOVirtual.DelayedCall(1f, () => {
				for (int i = 0; i < hintEffectList.Count; i++) {
					GameObject effect = hintEffectList[i]._effectObject;
					Vector3[] path = new Vector3[hintEffectList[i]._path.Count];
					for (int j = 0; j < hintEffectList[i]._path.Count; j++) {
						path[j] = hintEffectList[i]._path[j].position;
					}
					ParticleSystem particle = effect.GetComponent<ParticleSystem>();
					// Loop time is 0.2 seconds per cell here, so a 6-cell path loops every 1.2
					// seconds.
					float particleLength = path.Length * 0.2f;
					effect.transform.DOKill();
					effect.transform.position = path[0];
					// SetLoops(-1) repeats forever; on each loop the particle is stopped, snapped
					// back to the start and replayed so no trail is drawn across the jump.
					effect.transform.DOPath(path, particleLength, PathType.Linear, PathMode.Sidescroller2D).SetLoops(-1).OnStepComplete(() => {
						particle.Stop();
						effect.transform.position = path[0];
						particle.Play();
					});
				}
			});
		}

		this.SetBannerAdsVisible(!Static.Instance.isNoAds);

		GoogleAnalyticsV4.getInstance().LogEvent("ScreenOrientation", orientation.ToString(), orientation.ToString(), 1);
	}

	/// <summary>
	/// Showing waits 0.25 seconds and then lays out around the banner; hiding takes effect at once
	/// and puts both buttons at a fixed height of 90.
	/// </summary>
	public void SetBannerAdsVisible(bool isVisible) {
		if (isVisible) {
			DOVirtual.DelayedCall(0.25f, () => {
				AdmobBanner.Instance.Show();
				AdmobBanner.Instance.ResetAd();
				this.bannerHeight = AdmobBanner.Instance.GetBannerHeight();
				float screenHeight = 0;
				// The screen height is the shorter side in landscape and the longer side in
				// portrait, so it is the vertical extent for the current orientation even if
				// Screen has not swapped its values yet.
				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft || autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight) {
					screenHeight = Mathf.Min(Screen.height, Screen.width);
				}
				else {
					screenHeight = Mathf.Max(Screen.height, Screen.width);
				}

				this.bannerHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, screenHeight * .5f + this.bannerHeight, 0)).y;
				this.adsBg.gameObject.SetActive(true);
				this.adsBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.bannerHeight);
				if (autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeLeft || autoScreenOrientation.lastOrientation == ScreenOrientation.LandscapeRight) {
					// In landscape the buttons rise by two thirds of the banner height plus 50; in
					// portrait by the full height plus 60.
					btnMenu.anchoredPosition = new Vector2(50f, 50f + this.bannerHeight * (2f / 3f));
					btnHint.anchoredPosition = new Vector2(-50f, 50f + this.bannerHeight * (2f / 3f));
				}
				else {
					btnMenu.anchoredPosition = new Vector2(50f, 60f + this.bannerHeight);
					btnHint.anchoredPosition = new Vector2(-50f, 60f + this.bannerHeight);
				}
			});
		}
		else {
			AdmobBanner.Instance.Hide();
			this.bannerHeight = 0;
			this.adsBg.gameObject.SetActive(false);
			btnMenu.anchoredPosition = new Vector2(50f, 90);
			btnHint.anchoredPosition = new Vector2(-50f, 90);
		}
	}

	/// <summary>
	/// Besides the idle hint timer, Escape closes the first open popup in a fixed priority order;
	/// only when none is open and the stage is still running does it ask to exit to the map.
	/// </summary>
	void Update() {
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

		if (isRecordingTime && isIdle) {
			this.idleTime += Time.deltaTime;

			if (this.idleTime > 5) {
				this.hintHighlighter.SetActive(true);
				this.hintLight.SetActive(true);
			}
		}

		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (this.socialPopup != null) {
				this.socialPopup.Close();
			}
			else if (this.commonPopup != null) {
				this.commonPopup.Close();
			}
			else if (this.settingsPopup != null) {
				this.settingsPopup.Close();
			}
			else if (this.hintShopPopup != null) {
				this.hintShopPopup.Close();
			}
			else if (this.successPopup != null) {
				this.successPopup.Close();
			}
			else if (!isGameFinish) {
				ExitToMap();
			}
		}
	}

	/// <summary>
	/// Layer mask 1 &lt;&lt; 8 limits the raycast to layer 8. A drag starts only on a cell with
	/// Pair &gt; 0, meaning an endpoint or a cell already on a path.
	/// </summary>
	void OnTouchStart(Gesture gesture) {
		if (isGameFinish) {
			return;
		}

		this.isIdle = false;
		this.hintHighlighter.SetActive(false);
		this.hintLight.SetActive(false);
		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit2D res = Physics2D.GetRayIntersection(ray, float.PositiveInfinity, 1 << 8);

		if (res.collider != null) {
			// Any touch on a cell clears the "fill everything" warnings; the list still holds the
			// destroyed objects.
			for (int i = 0; i < warningObjs.Count; i++) {
				GameObject.Destroy(warningObjs[i]);
			}
			Cell touchCell = res.transform.gameObject.GetComponent<Cell>();
			if (touchCell && touchCell.Pair > 0) {
				this.activePair = touchCell.Pair;
				// A repeat touch on the previous pair is marked so OnSwipeEnd does not charge a
				// move for merely continuing it.
				if (this.activePairOrder.Count > 0 && this.activePairOrder[this.activePairOrder.Count - 1] == this.activePair) {
					this.continuousPair = true;
				}
				else {
					this.continuousPair = false;
				}

				this.activePairOrder.Add(this.activePair);
				this.activePairList = this.pairList[this.activePair - 1];

				// Touching an endpoint restarts that pair's path from this endpoint, and touching
				// a cell inside the path trims everything after it; otherwise the cell is
				// appended.
				if (touchCell.CellType == Cell.Type.Point) {
					// CUT
					for (int i = (activePairList.Count - 1); i >= 0; i--) {
						if (activePairList[i].CellType == Cell.Type.Road) {
							activePairList[i].Pair = 0;
							didCut = true;
						}
						activePairList[i].roadFill = Cell.Road.None;
						activePairList.RemoveAt(i);
					}
					activePairList.Add(touchCell);
				}
				else if (activePairList.Contains(touchCell)) {
					// IndexOf is re-evaluated on each pass, and it stays fixed because only
					// entries after the touched cell are removed.
					for (int i = activePairList.Count - 1; i > activePairList.IndexOf(touchCell); i--) {
						if (activePairList[i].CellType == Cell.Type.Road) {
							activePairList[i].Pair = 0;
						}
						activePairList[i].roadFill = Cell.Road.None;
						activePairList.RemoveAt(i);
						didCut = true;
					}
					ReDrawLastFlow();
				}
				else {
					this.activePairList.Add(touchCell);
				}

				if (Static.Instance.soundEffect) {
					// Sound index = path length - 1 + linked pairs, clamped to LINK_SOUND_MAX - 1;
					// a 3-cell path with 2 linked pairs plays sound 4.
					SoundPool.Instance.linkSounds[Math.Min(activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
				}

				// 탭을 했을 때
				if (touchCell.CellType == Cell.Type.Road) {
					touchCell.PlayTouchEffect();
				}

				//POINT 이펙트
				for (int i = 0; i < cells.Count; i++) {
					if (cells[i].Pair == activePair && cells[i].CellType == Cell.Type.Point) {
						cells[i].PlayTouchEffectLoop();
						this.effectCells.Add(cells[i]);
					}
				}

				//finger
				fingerLine.SetColors(touchCell.pairColors[touchCell.Pair - 1], touchCell.pairColors[touchCell.Pair - 1]);
				fingerLine.gameObject.SetActive(true);
				fingerLine.SetPosition(0, new Vector3(touchCell.transform.position.x, touchCell.transform.position.y, 0));
				fingerLine.SetPosition(1, new Vector3(touchCell.transform.position.x, touchCell.transform.position.y, 0));

				fingerCircle.color = new Color(touchCell.pairColors[touchCell.Pair - 1].r, touchCell.pairColors[touchCell.Pair - 1].g, touchCell.pairColors[touchCell.Pair - 1].b, 0.5f);
				fingerCircle.gameObject.SetActive(true);
				fingerCircle.transform.position = new Vector3(ray.origin.x, ray.origin.y, 0);

				this.moveBeganCell = touchCell;
			}
		}
	}

	/// <summary>
	/// Only hides the finger visuals and stops the endpoint loops; path state and move counting are
	/// handled in OnSwipeEnd.
	/// </summary>
	void OnTouchEnd(Gesture gesture) {
		fingerLine.gameObject.SetActive(false);
		fingerCircle.gameObject.SetActive(false);
		for (int i = 0; i < effectCells.Count; i++) {
			effectCells[i].StopTouchEffectLoop();
		}
		this.effectCells.Clear();
	}

	/// <summary>
	/// Extends, cuts or rewinds the active path as the finger moves. The finger line end follows
	/// the pointer even when it is over no cell.
	/// </summary>
	public void OnSwipe(Gesture gesture) {
		if (isGameFinish) {
			return;
		}

		if (this.activePair == 0 || this.activePairList == null || this.activePairList.Count == 0) {
			return;
		}

		#region 로딩

		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit2D res = Physics2D.GetRayIntersection(ray, float.PositiveInfinity, 1 << 8);
		fingerLine.SetPosition(1, new Vector3(ray.origin.x, ray.origin.y, 0));
		fingerCircle.transform.position = new Vector3(ray.origin.x, ray.origin.y, 0);
		if (res.collider == null) {
			return;
		}


		Cell cell = res.transform.gameObject.GetComponent<Cell>();

		if (cell == null) {
			return;
		}

		Cell lastCell = this.activePairList[this.activePairList.Count - 1];
		// Extension is allowed when the path has one cell, when its tail is a road cell, or when
		// its tail is an endpoint and the target belongs to the active pair. So once a path of two
		// or more cells ends on an endpoint, free cells no longer pass and the path cannot run
		// beyond it.
		if (this.activePairList.Count < 2 || lastCell.CellType == Cell.Type.Road || (lastCell.CellType == Cell.Type.Point && cell.Pair == this.activePair)) {	// Last cell이 탭이면, Last cell을 Second last cell로 다시 덮어쓸 수 있어야 한다
			if (!this.activePairList.Contains(cell)) {		// Cell이 새로운 Cell일 경우
															//자기 색깔이거나 빈 셀일 경우에만 이동 가능하도록 함
				if (cell.CellType == Cell.Type.Road || (cell.CellType == Cell.Type.Point && cell.Pair == this.activePair)) {
					// Indices come from the cells list, so adjacency is worked out in row-major
					// terms.
					int cellIndex = cells.IndexOf(cell);
					int lastIndex = cells.IndexOf(lastCell);
					
					Cell.Road roadValue = Cell.Road.None;

					#region 이동 방향 확인
					bool isMovable = true;
					// The modulo tests stop a horizontal step from wrapping across rows. With
					// boardSize 5, last = 5 (row 1, column 0) and target = 4 (row 0, column 4): (4
					// + 1) % 5 == 0, so the move is rejected. Vertical steps differ by boardSize
					// and need no guard.
					if (cellIndex == lastIndex - 1 && (cellIndex + 1) % Static.Instance.stageData.boardSize != 0) {
						// roadValue is the direction from the new cell back toward the tail: a
						// target just left of the tail gets Right.
						roadValue = Cell.Road.Right;
					}
					else if (cellIndex == lastIndex + 1 && cellIndex % Static.Instance.stageData.boardSize != 0) {
						roadValue = Cell.Road.Left;
					}
					else if (cellIndex == lastIndex - Static.Instance.stageData.boardSize) {
						roadValue = Cell.Road.Bottom;
					}
					else if (cellIndex == lastIndex + Static.Instance.stageData.boardSize) {
						roadValue = Cell.Road.Top;
					}
					else {
						isMovable = false;
					}
					#endregion

					if (isMovable) {
						#region 다른 색상 선과 닿았을 경우 처리
						// Entering another pair's road cell cuts that pair from the crossed cell
						// to its end. Each removed cell is backed up and queued in restoreList
						// from the tail down. The walk stops at a cell already queued, so the same
						// cells are not saved twice in one drag.
						if (cell.Pair > 0 && cell.Pair != this.activePair) {
							List<Cell> restoreTargetPairList = this.pairList[cell.Pair - 1];
							int backupStartIndex = restoreTargetPairList.IndexOf(cell);
							for (int i = restoreTargetPairList.Count - 1; i >= backupStartIndex; i--) {
								if (restoreList.Contains(restoreTargetPairList[i])) {
									break;
								}

								restoreList.Add(restoreTargetPairList[i]);
								restoreTargetPairList[i].DoBackup();
								if (restoreTargetPairList[i].CellType == Cell.Type.Road) {
									restoreTargetPairList[i].Pair = 0;
								}
								restoreTargetPairList[i].roadFill = Cell.Road.None;
								restoreTargetPairList.RemoveAt(i);
							}
						}
						#endregion
						this.activePairList.Add(cell);

						if (Static.Instance.soundEffect) {
							SoundPool.Instance.linkSounds[Math.Min(activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
						}

						// The new cell points back to the previous tail, and the previous tail ORs
						// in the direction toward the new cell; Road is used as bit flags so a
						// middle cell can show two sides.
						cell.roadFill = roadValue;
						cell.Pair = this.activePair;

						//탭을 했을 때
						if (cell.CellType == Cell.Type.Road) {
							cell.PlayTouchEffect();
						}

						//finger
						fingerLine.SetPosition(0, new Vector3(cell.transform.position.x, cell.transform.position.y, 0));

						if (this.activePairList.Count > 1) {
							if (lastIndex == cellIndex - 1) {
								lastCell.roadFill |= Cell.Road.Right;
							}
							else if (lastIndex == cellIndex + 1) {
								lastCell.roadFill |= Cell.Road.Left;
							}
							else if (lastIndex == cellIndex - Static.Instance.stageData.boardSize) {
								lastCell.roadFill |= Cell.Road.Bottom;
							}
							else if (lastIndex == cellIndex + Static.Instance.stageData.boardSize) {
								lastCell.roadFill |= Cell.Road.Top;
							}
						}

						// Any pair cut just now has a new tail whose outward flag must be cleared,
						// so every pair's tail is recomputed.
						ReDrawAllLastFlows();
					}
				}
			}
			else if (cell != this.activePairList[this.activePairList.Count - 1]) {
				for (int i = this.activePairList.Count - 1; i > this.activePairList.IndexOf(cell); i--) {
					if (this.activePairList[i].CellType == Cell.Type.Road) {
						this.activePairList[i].Pair = 0;
					}
					this.activePairList[i].roadFill = Cell.Road.None;
					this.activePairList.RemoveAt(i);
				}

				// Restores cut cells newest first. The crossed cell was queued last, so it returns
				// first and the tail follows, which re-appends them in their original order.
				// Restoring stops at the first cell that is still taken by a pair and is not an
				// endpoint. The pair read after RestoreBackup decides which list gets the cell
				// back.
				for (int i = this.restoreList.Count - 1; i >= 0; i--) {
					if (this.restoreList[i].Pair == 0 ||
						this.restoreList[i].CellType == Cell.Type.Point) {
						this.restoreList[i].RestoreBackup();
						this.pairList[this.restoreList[i].Pair - 1].Add(this.restoreList[i]);
						ReDrawFlow(this.restoreList[i].Pair);
						this.restoreList.Remove(this.restoreList[i]);
					}
					else {
						break;
					}
				}
				ReDrawLastFlow();
				ReDrawAllLastFlows();

				//TAP EFFECT
				if (cell.CellType == Cell.Type.Road) {
					cell.PlayTouchEffect();
				}
				if (Static.Instance.soundEffect) {
					SoundPool.Instance.linkSounds[Math.Min(activePairList.Count - 1 + flowCount, Define.LINK_SOUND_MAX - 1)].Play();
				}

				//finger
				fingerLine.SetColors(cell.pairColors[cell.Pair - 1], cell.pairColors[cell.Pair - 1]);
				fingerLine.gameObject.SetActive(true);
				fingerLine.SetPosition(0, new Vector3(cell.transform.position.x, cell.transform.position.y, 0));
				fingerLine.SetPosition(1, new Vector3(cell.transform.position.x, cell.transform.position.y, 0));
			}

		}
		#endregion
	}

	/// <summary>
	/// Ends a drag: charges a move if needed, recounts linked pairs, then checks for a clear or, if
	/// not all pairs are linked, for running out of moves.
	/// </summary>
	void OnSwipeEnd(Gesture gesture) {
		#region 로딩
		if (isGameFinish) {
			return;
		}

		if (this.activePair > 0) {
			this.idleTime = 0;
			this.isIdle = true;
			// 이동한 것이 확인 되었을 때에만 Move Count를 감소
			if (this.moveBeganCell != null &&
				this.moveBeganCell != this.activePairList[this.activePairList.Count - 1]
				&& this.continuousPair == false ||
				this.didCut) {
				this.moveCount--;
				this.moveCountText.text = this.moveCount.ToString();
			}

			flowCount = 0;

			// A pair counts as linked when it has at least two cells and its first and last cells
			// share a type, i.e. an endpoint at each end.
			foreach (List<Cell> pair in pairList) {
				if (pair.Count > 1) {
					if (pair[0].CellType == pair[pair.Count - 1].CellType) {
						flowCount++;
						// The star burst plays only for the pair just drawn, on both of its ends.
						if (pair == activePairList) {
							//STAR EFFECT
							GameObject endParticle = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Particle/Particle - Linked"));
							endParticle.transform.position = pair[pair.Count - 1].transform.position;
							GameObject startParticle = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Particle/Particle - Linked"));
							startParticle.transform.position = pair[0].transform.position;
						}

						// A hint is removed when the drawn path holds exactly the solution's
						// cells: same count and every index found in the solution line. Order is
						// not compared, and showingHint stays set.
						if (pair[0].showingHint) {
							bool isPathMatched = true;
							List<int> line = Static.Instance.stageData.lines[pair[0].Pair - 1];
							if (pair.Count != line.Count) {
								isPathMatched = false;
							}
							else {
								for (int i = 0; i < pair.Count; i++) {
									int cellIndex = pair[i].index;
									if (!line.Contains(cellIndex)) {
										isPathMatched = false;
										break;
									}
								}
							}

							if (isPathMatched) {
								for (int i = 0; i < this.hintEffectList.Count; i++) {
									if (this.hintEffectList[i]._pair == pair[0].Pair) {
										HintEffect hintEffect = this.hintEffectList[i];
										this.hintEffectList.Remove(hintEffect);
										GameObject.Destroy(hintEffect._effectObject);
										break;
									}
								}
							}
						}
					}
				}
			}
			flowCountText.text = flowCount.ToString();

			// The drag is over; clearing activePairList makes OnSwipe ignore moves until the next
			// touch.
			this.activePair = 0;
			this.activePairList = null;
			this.moveBeganCell = null;
			this.didCut = false;
			this.continuousPair = false;

			// Linking every pair is not enough: any cell with Pair 0 blocks the clear and shows
			// warnings on the empty cells.
			if (this.flowCount == Static.Instance.stageData.lines.Count) {
				bool isComplete = true;
				foreach (Cell cell in cells) {
					if (cell.Pair == 0) {
						this.ShowAllFillWarning();
						Debug.Log("Please fill the entire space to complete the stage.");
						isComplete = false;
						break;
					}
				}

				if (isComplete) {
					isGameFinish = true;
					this.isRecordingTime = false;
					if (Static.Instance.soundEffect) {
						SoundPool.Instance.clearSound.Play();
					}
					// Clear timeline: after 0.25 seconds endpoint flags fade and effects fly to
					// the score; after 0.8 more all cells collapse to the centre while the board
					// spins -180 degrees; after 0.9 more the star particles and sound 34 play;
					// after 1 more StageClear runs. That is 2.95 seconds of intervals in total.
					Sequence animStageClear = DOTween.Sequence();
					//PointFlag color change
					animStageClear.AppendInterval(0.25f);	// 지연
					animStageClear.AppendCallback(() => {
						foreach (Cell cell in this.cells) {
							if (cell.CellType != Cell.Type.Point) {
								continue;
							}
							cell.pointFlag.DOFade(0, 0.5f);
							cell.pointFlag.transform.DOScale(6f, 0.7f);

							GameObject finishEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Game/BlackFinishEffect"));
							Transform effect = finishEffect.transform;

							effect.localScale = new Vector3(0f, 0f, 1f);
							effect.position = cell.transform.position;

							Sequence animEffect = DOTween.Sequence();
							animEffect.Append(effect.DOScale(new Vector3(2f, 2f, 1f), 0.8f))
								.Join(effect.DORotate(new Vector3(0f, 0f, 360), 0.8f, RotateMode.Fast)
									.SetRelative()
									.SetEase(Ease.InOutQuad));

							animEffect.Append(effect.DOScale(Vector3.one, 0.4f));
							animEffect.Append(effect.DOMove(this.blackScoreTxt.transform.position, 1f)
								.SetEase(Ease.InOutQuad))
								.Join(effect.GetComponent<SpriteRenderer>().DOFade(0, 1.1f));

							animEffect.AppendCallback(() => {
								Destroy(finishEffect);
							});
						}

						for (int i = listDia.Count - 1; i >= 0; i--) {
							listDia[i].DOFade(0f, 0.3f);
						}
						listDia.Clear();
					});
					animStageClear.AppendInterval(0.8f);	// 지연

					//Star animation
					animStageClear.AppendCallback(() => {
						foreach (Cell cell in this.cells) {
							cell.roadFill = Cell.Road.None;
							// Every cell becomes a plain road with no fill so the collapsing board
							// shows no paths or endpoints.
							cell.CellType = Cell.Type.Road;
							cell.pivot.DOKill();
							cell.pivot.DOColor(new Color(1, 1, 1, 0), .2f).SetDelay(.5f);
							cell.transform.DOLocalMove(Vector3.zero, 1.35f).SetEase(Ease.OutExpo);
						}
						board.transform.DOLocalRotate(new Vector3(0, 0, -180), 1.2f)
							.SetRelative()
							.SetEase(Ease.OutExpo);
					});

					animStageClear.AppendInterval(.9f);
					animStageClear.AppendCallback(() => {
						this.starBoom.Play();
						this.starSnow.Play();
						SoundPool.Instance.linkSounds[34].Play();
					});
					animStageClear.AppendInterval(1f);	// 지연
					animStageClear.AppendCallback(() => {
						StageClear();
					});
					animStageClear.Play();

					for (int i = hintEffectList.Count - 1; i >= 0; i--) {
						Destroy(hintEffectList[i]._effectObject);
					}
					hintEffectList.Clear();

					for (int i = 0; i < warningObjs.Count; i++) {
						GameObject.Destroy(warningObjs[i]);
					}
				}
			}
			else if (moveCount <= 0) {
				Debug.LogError("Die");
				isGameFinish = true;
				for (int i = 0; i < cells.Count; i++) {
					Cell _cell = cells[i];
					Rigidbody2D rigidbody2D = _cell.gameObject.AddComponent<Rigidbody2D>();
					rigidbody2D.gravityScale = 50f;
					rigidbody2D.AddForceAtPosition(new Vector2(0, UnityEngine.Random.Range(80f, 160f)), new Vector2(0, 0), ForceMode2D.Impulse);
				}
				StageFailed();
			}
		}
		// Backups only live for one drag; after it ends, cut cells can no longer be restored.
		restoreList.Clear();
		#endregion
		System.GC.Collect();
	}

	//처음 시작하면
	public void StartGame() {
		#region 로딩
		// Resets all per-stage state and builds a fresh board from Static.Instance.stageData, so
		// stageData must already hold the stage to play.
		Static.Instance.playCount++;
		starSnow.Stop();
		cells.Clear();
		pairList.Clear();
		restoreList.Clear();
		effectCells.Clear();
		activePairList = null;
		activePairOrder.Clear();
		moveBeganCell = null;
		didCut = false;
		isGameFinish = false;
		Static.Instance.didWatchMoveoutAds = false;
		DGPopup.ClosePopupSafety(settingsPopup);


		uiPanel.anchoredPosition = Vector2.zero;

		activePair = 0;
		flowCount = 0;
		continuousPair = false;



		// One empty path list per line, so pair p always maps to pairList[p - 1].
		for (int i = 0; i < Static.Instance.stageData.lines.Count; i++) {
			pairList.Add(new List<Cell>());
		}

		ArrangeCells(Static.Instance.stageData.boardSize);
		#endregion
		
		this.blackScoreTxt.text = string.Format("{0}", blackScore);
		moveCount = Static.Instance.stageData.lines.Count + 1;
		// Animates from the number currently shown, so moveCountText.text must parse as an integer
		// or Int32.Parse throws.
		DGSingleton<DGAnimation>.Instance.AnimateNumberUGUI(moveCountText, System.Int32.Parse(moveCountText.text), moveCount);
		this.flowCountText.text = "0";
		this.flowCountMaxText.text = Static.Instance.stageData.lines.Count.ToString();
		SetHintCountText(DataController.Instance.GetHintCount());

		// Idle timing starts one second after the board is built.
		Sequence timerStart = DOTween.Sequence();
		timerStart.AppendInterval(1.0f);
		timerStart.AppendCallback(() => {
			isRecordingTime = true;
			isIdle = true;
			idleTime = 0f;
		});
		timerStart.Play();
		board.transform.localRotation = Quaternion.identity;
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Replaces old warnings with one marker per empty cell, parented to the board at that cell's
	/// local position so it follows board scale and rotation.
	/// </summary>
	void ShowAllFillWarning() {
		for (int i = 0; i < this.warningObjs.Count; i++) {
			GameObject.Destroy(warningObjs[i]);
		}
		this.warningObjs.Clear();

		for (int i = 0; i < cells.Count; i++) {
			if (cells[i].Pair == 0) {
				GameObject warning = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Game/Warning"));
				warning.transform.SetParent(this.board.transform, true);
				warning.transform.localPosition = this.cells[i].transform.localPosition;
				warning.transform.localScale = Vector3.one;
				warning.transform.localRotation = Quaternion.identity;
				this.warningObjs.Add(warning);
			}
		}
	}

	/// <summary>
	/// DestroyImmediate removes the cells at once, before StartGame builds new ones in the same
	/// call chain. The dotted markers are children of the cells and go with them.
	/// </summary>
	public void EndGame() {
		for (int i = cells.Count - 1; i >= 0; i--) {
			GameObject.DestroyImmediate(cells[i].gameObject);
		}
		cells.Clear();
		listDia.Clear();

		for (int i = hintEffectList.Count - 1; i >= 0; i--) {
			Destroy(hintEffectList[i]._effectObject);
		}
		hintEffectList.Clear();

		for (int i = 0; i < warningObjs.Count; i++) {
			GameObject.Destroy(warningObjs[i]);
		}
	}

	/// <summary>
	/// The board spans 500 units whatever the size: boardSize 5 gives cellSize 100 and sprite scale
	/// 0.5 against the 200-unit prefab, and column i sits at x = -250 + 50 + 100i, from -200 to
	/// 200. The board is drawn at scale 1 here and its scale is put back at the end of the frame.
	/// </summary>
	public void ArrangeCells(int size) {
		Vector3 originalScale = this.board.transform.localScale;
		this.board.transform.localScale = Vector3.one;
		float cellSize = 500f / size;
		float cellSpriteRatio = cellSize / 200f;

		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				GameObject cellObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Game/Cell"));
				cellObject.transform.SetParent(board.transform);
				cellObject.name = string.Format("Cell {0}", j * size + i);
				cellObject.transform.localPosition = new Vector2(-250 + cellSize * 0.5f + cellSize * i, 250 - cellSize * 0.5f - cellSize * j);
				cellObject.transform.localScale = new Vector3(cellSpriteRatio, cellSpriteRatio, 1);
				cellObject.transform.localRotation = Quaternion.identity;
				Cell cell = cellObject.GetComponent<Cell>();
				cell.index = (j * size + i);

				#region 박스 콜라이더
				// Colliders are 200 units in cell space; edge cells get a 400-unit side shifted
				// 100 outward, so touches slightly past the board edge still hit the border cell.
				Vector2 boxColliderSize = new Vector2(200, 200);
				Vector2 offset = new Vector2(0, 0);
				if (j == 0) {
					boxColliderSize = new Vector2(boxColliderSize.x, 400f);
					offset = new Vector2(offset.x, 100f);
				}
				else if (j == size - 1) {
					boxColliderSize = new Vector2(boxColliderSize.x, 400f);
					offset = new Vector2(offset.x, -100f);
				}

				if (i == 0) {
					boxColliderSize = new Vector2(400f, boxColliderSize.y);
					offset = new Vector2(-100f, offset.y);
				}
				else if (i == size - 1) {
					boxColliderSize = new Vector2(400f, boxColliderSize.y);
					offset = new Vector2(100f, offset.y);
				}

				#region 점선
				// Three markers sit at quarter steps to the right of each cell that is not in the
				// last column, and above each cell not in the first row. Offsets and scale are
				// divided by the sprite ratio to undo the cell's own scale: cellSize 100 and ratio
				// 0.5 put the first marker at local 50.
				if (i != size - 1) {
					for (int k = 1; k < 4; k++) {
						GameObject diaObj = new GameObject("Dia");
						SpriteRenderer diaSpr = diaObj.AddComponent<SpriteRenderer>();
						diaSpr.color = new Color(1, 1, 1, .12f);
						this.listDia.Add(diaSpr);
						Transform diaTransform = diaObj.transform;
						diaTransform.SetParent(cellObject.transform);
						diaSpr.sprite = spGridDia;
						diaTransform.localPosition = new Vector3(cellSize / 4 * k * (1 / cellSpriteRatio), 0, 0);
						diaTransform.localScale = Vector3.one / cellSpriteRatio;
					}
				}
				if (j != 0) {
					for (int k = 1; k < 4; k++) {
						GameObject diaObj = new GameObject("Dia");
						SpriteRenderer diaSpr = diaObj.AddComponent<SpriteRenderer>();
						diaSpr.color = new Color(1, 1, 1, .12f);
						this.listDia.Add(diaSpr);
						Transform diaTransform = diaObj.transform;
						diaTransform.SetParent(cellObject.transform);
						diaSpr.sprite = spGridDia;
						diaTransform.localPosition = new Vector3(0, cellSize / 4 * k * (1 / cellSpriteRatio), 0);
						diaTransform.localScale = Vector3.one / cellSpriteRatio;
					}
				}
				#endregion

				BoxCollider2D boxCollider = cellObject.GetComponent<BoxCollider2D>();
				boxCollider.size = boxColliderSize;
				boxCollider.offset = offset;
				cells.Add(cell);
				#endregion
			}
		}

		// The first and last index of each solution line become endpoints of pair i + 1; the
		// line's middle cells are not marked.
		for (int i = 0; i < Static.Instance.stageData.lines.Count; i++) {
			List<int> line = Static.Instance.stageData.lines[i];

			Cell firstCell = cells[line[0]];
			Cell lastCell = cells[line[line.Count - 1]];
			firstCell.CellType = Cell.Type.Point;
			firstCell.Pair = i + 1;
			firstCell.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
			
			lastCell.CellType = Cell.Type.Point;
			lastCell.Pair = i + 1;
			lastCell.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
		}

		StartCoroutine(SetBoardScale(originalScale));
	}

	/// <summary>
	/// Waits for the end of the frame, then puts back the board scale saved by ArrangeCells.
	/// </summary>
	IEnumerator SetBoardScale(Vector3 scale) {
		yield return new WaitForEndOfFrame();
		this.board.transform.localScale = scale;
	}

	/// <summary>
	/// Sets the tail of the active path to a single flag pointing back at the cell before it,
	/// dropping any outward flag left by a removed successor; a one-cell path gets None. Uses the
	/// same wrap-guarded mapping as OnSwipe.
	/// </summary>
	void ReDrawLastFlow() {
		if (this.activePairList.Count > 1) {
			Cell lastCell = this.activePairList[this.activePairList.Count - 1];
			Cell lastlastCell = this.activePairList[this.activePairList.Count - 2];
			int ci = cells.IndexOf(lastCell);
			int li = cells.IndexOf(lastlastCell);
			lastCell.roadFill = Cell.Road.None;
			if (ci == li - 1 && (ci + 1) % Static.Instance.stageData.boardSize != 0) {
				lastCell.roadFill = Cell.Road.Right;
			}
			else if (ci == li + 1 && ci % Static.Instance.stageData.boardSize != 0) {
				lastCell.roadFill = Cell.Road.Left;
			}
			else if (ci == li - Static.Instance.stageData.boardSize) {
				lastCell.roadFill = Cell.Road.Bottom;
			}
			else if (ci == li + Static.Instance.stageData.boardSize) {
				lastCell.roadFill = Cell.Road.Top;
			}
		}
		else if (this.activePairList.Count > 0) {
			Cell lastCell = this.activePairList[this.activePairList.Count - 1];
			lastCell.roadFill = Cell.Road.None;
		}
	}

	/// <summary>
	/// Same tail rebuild as ReDrawLastFlow, applied to every pair, for when a cut has changed other
	/// pairs' tails.
	/// </summary>
	void ReDrawAllLastFlows() {
		for (int i = 0; i < this.pairList.Count; i++) {
			List<Cell> pairCell = this.pairList[i];
			if (pairCell.Count > 1) {
				Cell lastCell = pairCell[pairCell.Count - 1];
				Cell lastlastCell = pairCell[pairCell.Count - 2];
				int ci = cells.IndexOf(lastCell);
				int li = cells.IndexOf(lastlastCell);
				lastCell.roadFill = Cell.Road.None;
				if (ci == li - 1 && (ci + 1) % Static.Instance.stageData.boardSize != 0) {
					lastCell.roadFill = Cell.Road.Right;
				}
				else if (ci == li + 1 && ci % Static.Instance.stageData.boardSize != 0) {
					lastCell.roadFill = Cell.Road.Left;
				}
				else if (ci == li - Static.Instance.stageData.boardSize) {
					lastCell.roadFill = Cell.Road.Bottom;
				}
				else if (ci == li + Static.Instance.stageData.boardSize) {
					lastCell.roadFill = Cell.Road.Top;
				}
			}
			else if (pairCell.Count > 0) {
				Cell lastCell = pairCell[pairCell.Count - 1];
				lastCell.roadFill = Cell.Road.None;
			}
		}
	}

	/// <summary>
	/// Rebuilds the flags of a whole path, walking from the end toward the start. Each earlier cell
	/// is reset to face its successor, and the successor ORs in the flag facing back, so middle
	/// cells end with two flags and the first cell with one.
	/// </summary>
	void ReDrawFlow(int pair) {
		List<Cell> pairCell = this.pairList[pair - 1];

		if (pairCell.Count > 1) {
			for (int i = pairCell.Count - 1; i > 0; i--) {
				Cell lastCell = pairCell[i - 1];
				Cell lastlastCell = pairCell[i];
				int ci = cells.IndexOf(lastCell);
				int li = cells.IndexOf(lastlastCell);
				lastCell.roadFill = Cell.Road.None;
				if (ci == li - 1 && (ci + 1) % Static.Instance.stageData.boardSize != 0) {
					lastCell.roadFill = Cell.Road.Right;
				}
				else if (ci == li + 1 && ci % Static.Instance.stageData.boardSize != 0) {
					lastCell.roadFill = Cell.Road.Left;
				}
				else if (ci == li - Static.Instance.stageData.boardSize) {
					lastCell.roadFill = Cell.Road.Bottom;
				}
				else if (ci == li + Static.Instance.stageData.boardSize) {
					lastCell.roadFill = Cell.Road.Top;
				}
				if (li == ci - 1) {
					lastlastCell.roadFill |= Cell.Road.Right;
				}
				else if (li == ci + 1) {
					lastlastCell.roadFill |= Cell.Road.Left;
				}
				else if (li == ci - Static.Instance.stageData.boardSize) {
					lastlastCell.roadFill |= Cell.Road.Bottom;
				}
				else if (li == ci + Static.Instance.stageData.boardSize) {
					lastlastCell.roadFill |= Cell.Road.Top;
				}
			}
		}
		else if (pairCell.Count > 0) {
			Cell lastCell = pairCell[pairCell.Count - 1];
			lastCell.roadFill = Cell.Road.None;
		}
	}

	/// <summary>
	/// Spends one hint to show a particle running along the solution of one random pair. Lines are
	/// copied and shuffled, and the first line is taken that has no hint yet and is not already
	/// drawn with all its cells owned by its pair. With no hints left it opens the hint shop
	/// instead.
	/// </summary>
	public void UseHint() {
		int hintCount = DataController.Instance.GetHintCount();
		if (hintCount > 0) {
			List<List<int>> lines = new List<List<int>>(Static.Instance.stageData.lines);
			lines = Static.ShuffleList(lines);

			foreach (List<int> line in lines) {
				if (cells[line[0]].showingHint) {
					continue;
				}
				int pair = cells[line[0]].Pair;
				// The solved test compares cell count and ownership only, not the order of the
				// cells.
				if (line.Count == pairList[pair - 1].Count) {
					bool isSamePair = true;
					for (int j = 0; j < line.Count; j++) {
						if (cells[line[j]].Pair != pair) {
							isSamePair = false;
							break;
						}
					}
					if (isSamePair) {
						continue;
					}
				}

				List<Vector3> path = new List<Vector3>();
				List<Transform> pathTf = new List<Transform>();
				Color colorParticle = Color.white;
				for (int j = 0; j < line.Count; j++) {
					cells[line[j]].showingHint = true;
					path.Add(cells[line[j]].transform.position);
					pathTf.Add(cells[line[j]].transform);
					// Colour comes from the roadTop sprite of the last cell in the line.
					colorParticle = cells[line[j]].roadTop.color;
				}

				GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Particle/Particle - Hint"));
				effect.transform.SetParent(this.transform);
				effect.transform.localScale = Vector3.one;
				effect.transform.position = path[0];
				effect.transform.localRotation = Quaternion.identity;
				ParticleSystem particle = effect.GetComponent<ParticleSystem>();
				particle.startColor = colorParticle;
				// Loop time is 0.3 seconds per cell and particle lifetime twice that: a 5-cell
				// line loops every 1.5 seconds with lifetime 3.
				float particleLength = line.Count * 0.3f;
				particle.startLifetime = particleLength * 2;
				this.hintEffectList.Add(new HintEffect(effect, pathTf, pair));
				effect.transform.DOPath(path.ToArray(), particleLength, PathType.Linear, PathMode.Sidescroller2D).SetLoops(-1).OnStepComplete(() => {
					particle.Stop();
					effect.transform.position = path[0];
					particle.Play();
				});

				int count = DataController.Instance.UpdateHintCount(-1);
				this.SetHintCountText(count);

				GameObject objHintStart = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Particle/Particle - Hint Start"));
				Transform hintStart = objHintStart.transform;
				hintStart.position = this.btnHint.position;
				// The travel time of the launch particle grows with its distance from the hint
				// button, at 0.0015 seconds per unit.
				hintStart.DOMove(path[0], Vector3.Distance(this.btnHint.position, path[0]) * 0.0015f).OnComplete(() => {
					Destroy(objHintStart, 0.2f);
					GameObject objParticle = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Particle/Particle - Twincle"));
					objParticle.transform.position = path[0];
				});

				break;
			}
			// The button punch and analytics event run even when the loop picked no line and no
			// hint was spent.
			this.btnHint.localScale = Vector3.one;
			this.btnHint.DOPunchScale(Vector3.one * 0.2f, 0.5f, 5, 1f);
			GoogleAnalyticsV4.getInstance().LogEvent("user_action", "UseHint", "UseHint", 1);
		}
		else {
			this.ShowHintPopup();
		}
	}

	/// <summary>
	/// Zero or fewer hints hides the count and shows the free label instead.
	/// </summary>
	public void SetHintCountText(int value) {
		this.hintCountText.text = value.ToString();
		if (value <= 0) {
			this.hintCountText.gameObject.SetActive(false);
			this.hintFreeText.gameObject.SetActive(true);
		}
		else {
			this.hintCountText.gameObject.SetActive(true);
			this.hintFreeText.gameObject.SetActive(false);
		}
	}

	public void ShowMenu() {
		this.settingsPopup = DGPopup.Create<SettingsPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Settings"), this.uiPanel.transform);
		this.settingsPopup.Show(SceneType.GAME);
	}

	/// <summary>
	/// After confirmation the board is rebuilt from the stage for score 0; blackScore itself is
	/// left as it is.
	/// </summary>
	public void RestartGame() {
		DGPopup.ClosePopupSafety(this.settingsPopup);
		if (this.commonPopup != null && this.commonPopup.gameObject.activeSelf) {
			this.commonPopup.Close();
		}

		this.commonPopup = DGPopup.Create<CommonPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Common Popup"), this.uiPanel.transform);
		this.commonPopup.ShowWithActions(
			LocalizationManager.GetTermTranslation("RestartWarningTitle"),
			LocalizationManager.GetTermTranslation("RestartWarningTitle"),
			LocalizationManager.GetTermTranslation("OK"), 0,
			() => {
				this.EndGame();
				Static.Instance.stageData = DataController.Instance.LoadBlackStage(0);
				this.StartGame();
			});
	}

	/// <summary>
	/// After confirmation the board is torn down and the "Stage" scene is loaded.
	/// </summary>
	public void ExitToMap() {
		DGPopup.ClosePopupSafety(this.settingsPopup);
		if (this.commonPopup != null && this.commonPopup.gameObject.activeSelf) {
			this.commonPopup.Close();
		}

		this.commonPopup = DGPopup.Create<CommonPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Common Popup"), this.uiPanel.transform);
		this.commonPopup.ShowWithActions(
			LocalizationManager.GetTermTranslation("TomapWarningTitle"),
			LocalizationManager.GetTermTranslation("TomapWarningTitle"),
			LocalizationManager.GetTermTranslation("OK"), 0,
			() => {
				this.EndGame();
				SceneManager.LoadScene("Stage");
			});
	}

	/// <summary>
	/// Acts as a toggle: if logged in, logs out; otherwise asks for read permissions. A logout or a
	/// successful login both reload the "Intro" scene.
	/// </summary>
	public void ShowConnectPopup() {
		if (this.fbConnectPopup != null && this.fbConnectPopup.gameObject.activeSelf) {
			this.fbConnectPopup.Close();
		}

		this.fbConnectPopup = DGPopup.Create<CommonPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Facebook Connect"), this.uiPanel.transform);
		this.fbConnectPopup.Show(
			() => {
				if (FB.IsLoggedIn) {
					FB.LogOut();
					Debug.Log("FB Logout");
					SceneManager.LoadScene("Intro");
				}
				else {
    				var perms = new List<string>(){"public_profile,user_friends,email"};
				    FB.LogInWithReadPermissions(perms, (ILoginResult result) => {
						if (!result.Cancelled && FB.IsLoggedIn) {
							Debug.Log("Facebook login success => " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
							SceneManager.LoadScene("Intro");
						}
						else {
							Debug.Log("Facebook login failed");
						}
						
					});
				}
			},
			null);
	}

	/// <summary>
	/// Without a Facebook login, every tab except Invite leads to the connect popup, and Invite
	/// does nothing.
	/// </summary>
	public void ShowSocial(SocialPopup.Tab tab) {
		if (FB.IsLoggedIn) {
			this.socialPopup = DGPopup.Create<SocialPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Social"), this.uiPanel.transform);
			this.socialPopup.Show(tab);
			this.socialPopup.SetOrientation(autoScreenOrientation.lastOrientation);
		}
		else {
			if (tab != SocialPopup.Tab.Invite) {
				this.ShowConnectPopup();
			}
		}
	}

	public void ShowInvite() {
		this.ShowSocial(SocialPopup.Tab.Invite);
	}

	public void ShowGift() {
		this.ShowSocial(SocialPopup.Tab.Send);
	}

	/// <summary>
	/// Adds boardSize * 10 (boardSize 6 gives 60), keeps the best score in PlayerPrefs, and loads
	/// the next stage chosen by the new total.
	/// </summary>
	public void StageClear() {
		int getScore = Static.Instance.stageData.boardSize * 10;
		DGSingleton<DGAnimation>.Instance.AnimateNumberUGUI(this.blackScoreTxt, this.blackScore, this.blackScore + getScore);
		this.blackScore += getScore;
		this.blackScoreTxt.text = string.Format("{0}", blackScore);
		if (blackScore > PlayerPrefs.GetInt(Define.kBLACK_TOP_SCORE, 0)) {
			PlayerPrefs.SetInt(Define.kBLACK_TOP_SCORE, this.blackScore);
		}

		if (Social.localUser != null && Social.localUser.authenticated) {
			// The leaderboard value is the score followed by a three-digit country index: score
			// 120 with index 7 gives "120007", so 120007. Math.Max keeps a negative index from
			// adding a minus sign.
			int countryCodeIndex = Math.Max(DGMisc.GetCountryCodeIndex(DGSingleton<DGNative>.Instance.UserLocaleCountryCode.ToLower()), 0);
			string highScoreString = string.Format("{0}{1:000}", blackScore, countryCodeIndex);
			long highScore = System.Int64.Parse(highScoreString);
			Social.ReportScore(highScore, Define.blackScoreBoardId, (bool isOk) => { });
		}

		this.EndGame();
		Static.Instance.stageData = DataController.Instance.LoadBlackStage(this.blackScore);
		this.StartGame();

		GoogleAnalyticsV4.getInstance().LogEvent("GamePlay", "BlackClear", this.blackScore.ToString(), this.blackScore);
		Analytics.CustomEvent("BlackClear", new Dictionary<string, object> {
			{"score", this.blackScore},
		});
	}

	/// <summary>
	/// Reports the same encoded score when signed in and opens the result popup in the report
	/// callback; when not signed in the popup opens at once.
	/// </summary>
	void StageFailed() {

		if (Social.localUser != null && Social.localUser.authenticated) {
			int countryCodeIndex = Math.Max(DGMisc.GetCountryCodeIndex(DGSingleton<DGNative>.Instance.UserLocaleCountryCode.ToLower()), 0);
			string highScoreString = string.Format("{0}{1:000}", this.blackScore, countryCodeIndex);
			long highScore = System.Int64.Parse(highScoreString);
			Social.ReportScore(highScore, Define.blackScoreBoardId, (bool isOk) => {
				this.successPopup = DGPopup.Create<SuccessPopupBlackhole>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Success Blackhole"), this.uiPanel);
			});
		}
		else {
			this.successPopup = DGPopup.Create<SuccessPopupBlackhole>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Success Blackhole"), this.uiPanel);
		}
	}

	public void ShowHintPopup() {
		this.hintShopPopup = DGPopup.Create<HintShopPopup>(Resources.Load<GameObject>("Prefabs/Popup/Panel - Hint"), this.uiPanel.transform);
		this.hintShopPopup.Show();
	}

	/// <summary>
	/// SetAsLastSibling draws the indicator above its sibling UI.
	/// </summary>
	public void ShowIndicator() {
		this.indicator.SetActive(true);
		this.indicator.GetComponent<RectTransform>().SetAsLastSibling();
	}

	public void HideIndicator() {
		this.indicator.SetActive(false);
	}

	/// <summary>
	/// Plays only when sound effects are switched on.
	/// </summary>
	public void PlayClickSound() {
		if (Static.Instance.soundEffect) {
			SoundPool.Instance.clickSound.Play();
		}
	}
}
