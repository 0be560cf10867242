/*
 * Runs a grid puzzle in which the player drags a path between the two endpoints of each pair,
 * filling cells. Awake builds the grid and its endpoints from Static.Instance.stageData.
 * OnTouchStart picks or restarts a pair's path, and OnSwipe extends it, trims it or cuts through
 * other paths cell by cell. OnSwipeEnd commits the stroke, recounts connected pairs and finishes
 * the stage once every pair is connected and no cell is empty. The lists in pairList and each
 * Cell's Pair and roadFill are kept in step, the ReDraw methods re-derive road directions after
 * changes, and UseHint and ShowTutorial add guidance over the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Cells are in row-major order, so a cell's list position equals its index. With boardSize 5,
    /// index 7 is row 1, column 2, its left and right neighbours are 6 and 8, and the cells above
    /// and below it are 2 and 12.
    /// </summary>
    public List<Cell> cells = new List<Cell>();
    /// <summary>
    /// Holds one path per pair at position Pair - 1, with the cells of that pair's drawn path in
    /// drawing order from the endpoint where it began.
    /// </summary>
    private List<List<Cell>> pairList = new List<List<Cell>>();
    /// <summary>
    /// Aliases the pairList entry of the pair being drawn, so edits to it change pairList directly;
    /// it is null between strokes.
    /// </summary>
    private List<Cell> activePairList; //Created when user try to draw lines.

    /// <summary>
    /// Cell touched at stroke start; OnSwipeEnd compares it with the path's final cell to decide
    /// whether the stroke counts as a move.
    /// </summary>
    private Cell moveBeganCell;
    /// <summary>
    /// Cells cut from other pairs during the current stroke, in the order they were removed; the
    /// list is emptied at stroke end, after which those cuts can no longer be undone.
    /// </summary>
    private List<Cell> restoreList = new List<Cell>(); //Restore on overlap
    /// <summary>
    /// Pair number of the stroke in progress, or 0 when no stroke is active; OnSwipe and OnSwipeEnd
    /// do nothing while it is 0.
    /// </summary>
    private int activePair;

    /// <summary>
    /// True when the stroke uses the same pair as the previous stroke, so that continuing one path
    /// across two strokes does not count as an extra move.
    /// </summary>
    private bool continuousPair;
    /// <summary>
    /// Set when the stroke removed cells from the active path; it forces OnSwipeEnd to count a
    /// move.
    /// </summary>
    private bool didCut;

    /// <summary>
    /// Endpoints whose looping touch effect runs during a touch, so OnTouchEnd can stop exactly
    /// those.
    /// </summary>
    private List<Cell> effectCells = new List<Cell>();
    /// <summary>
    /// Active hint effects, one per hinted pair, removed when the player matches the hinted path or
    /// the stage is finished.
    /// </summary>
    private List<HintEffect> hintEffectList = new List<HintEffect>();

    /// <summary>
    /// Pair numbers of every stroke started, in order; only its last entry is read, to set
    /// continuousPair.
    /// </summary>
    private List<int> activePairOrder = new List<int>();

    /// <summary>
    /// Warning objects shown over empty cells, destroyed at the next touch or at stage finish.
    /// </summary>
    private List<GameObject> warningObjs = new List<GameObject>();

    //------Tutorial
    private bool isTutorial;
    /// <summary>
    /// Finger pointer for the first two stages; once it is destroyed it compares equal to null, and
    /// ShowTutorial then creates a new one.
    /// </summary>
    private RectTransform tutorialFinger;
    //------

    //------Interface
    public Image fingerCircle;
    
    /// <summary>
    /// Invoked with false at each touch start and with true at the first stroke end, after which it
    /// is set to null.
    /// </summary>
    public Action<bool> onIdleStatusChanged;
    public Action onMoveCountChanged;
    public Action onFlowCountChanged;
    public Action onGameFinished;
    //------

    //-------------------------------------------------
    private void Start()
    {
    }

    /// <summary>
    /// Builds one empty path per line, a boardSize by boardSize grid of cells laid out inside a 540
    /// by 540 local area centred on the board, and two endpoints per line.
    /// </summary>
    private void Awake()
    {
        // pairList needs an entry for every line, since pair i + 1 is later read from pairList[i].
        for (int i = 0; i < Static.Instance.stageData.lines.Count; i++)
        {
            pairList.Add(new List<Cell>());
        }

        int boardSize = Static.Instance.stageData.boardSize;
        // The board is laid out at unit scale, and its configured scale is put back by
        // SetBoardScale.
        Vector3 baseScale = transform.localScale;
        transform.localScale = Vector3.one;
        // Worked example: boardSize 6 gives cellSize 90 and scale 0.45. The cell at row 0, column
        // 0 lands at (-225, 225), and row 5, column 5 lands at (225, -225).
        float cellSize = 540f / boardSize;
        float scale = cellSize/200;

        for (int i = 0; i < boardSize; i++)
        {
            for (int j = 0; j < boardSize; j++)
            {
                GameObject cellObject = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_GAME_CELL);
                cellObject.transform.SetParent(transform);
                cellObject.name = string.Format("Cell {0}", i * boardSize + j);
                // x grows with column j and y falls with row i, so row 0 is the top row.
                cellObject.transform.localPosition = new Vector2(-270f + cellSize * 0.5f + cellSize * j, 270f - cellSize * 0.5f - cellSize * i);
                cellObject.transform.localScale = new Vector3(scale, scale, 1);
                cellObject.transform.localRotation = Quaternion.identity;

                Cell c = cellObject.GetComponent<Cell>();
                c.index = i * boardSize + j;
                cells.Add(c);
            }
        }

        // Each line lists the cell indices of a solution path. Only its first and last entries
        // become endpoints, and they get Pair i + 1 so that Pair 0 can mean an empty cell.
        for (int i = 0; i < Static.Instance.stageData.lines.Count; i++)
        {
            List<int> line = Static.Instance.stageData.lines[i];
            Cell c1 = cells[line[0]];
            Cell c2 = cells[line[line.Count - 1]];
            
            c1.CellType = Cell.Type.Point;
            c1.Pair = i + 1;
            c1.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45f));
            
            c2.CellType = Cell.Type.Point;
            c2.Pair = i + 1;
            c2.pointFlag.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45f));
        }
        
        StartCoroutine(SetBoardScale(baseScale));
    }

    /// <summary>
    /// Waits for the end of the frame before putting back the scale saved in Awake.
    /// </summary>
    IEnumerator SetBoardScale(Vector3 scale)
    {
        yield return new WaitForEndOfFrame();
        transform.localScale = scale;
    }

    //Touch Valid check
    public void OnTouchStart(BaseEventData e)
    {
        // Input is ignored once the stage is finished.
        if (DGSingleton<GameData>.Instance.isGameFinish) return;
        
        if (onIdleStatusChanged != null)
        {
            onIdleStatusChanged(false);
        }
        
        //-------------------------------------------------
        PointerEventData eventData = (PointerEventData)e;

        Vector2 clickPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle
            (GetComponent<RectTransform>(),
                eventData.position,
                Camera.main,
                out clickPos);
        
        //Find what's the pressed object
        RaycastResult re = eventData.pointerCurrentRaycast;
        // A touch that hits no UI object does nothing, so earlier warnings stay visible and no
        // stroke begins.
        if (re.gameObject == null) return;
        
        // Warning objects are destroyed here but stay in warningObjs until ShowAllFillWarning
        // clears the list.
        for (int i = 0; i < warningObjs.Count; i++)
        {
            Destroy(warningObjs[i]);
        }

        // Only a cell that already belongs to a pair can start a stroke. Touching an empty cell
        // leaves activePair at 0, so the following swipe is ignored.
        Cell c = eventData.pointerCurrentRaycast.gameObject.GetComponent<Cell>();
        if (c != null && c.Pair > 0)
        {
            activePair = c.Pair;

            // Example: two strokes on pair 2 in a row set continuousPair on the second one; a
            // stroke on pair 2 followed by one on pair 3 does not.
            if (activePairOrder.Count > 0 && activePairOrder[activePairOrder.Count - 1] == activePair)
            {
                continuousPair = true;
            }
            else
            {
                continuousPair = false;
            }

            activePairOrder.Add(activePair);
            activePairList = pairList[activePair - 1];

            // Touching an endpoint discards the pair's whole path, whichever end it started from,
            // and restarts it from that endpoint. Road cells go back to Pair 0, while endpoints
            // keep their Pair.
            if (c.CellType == Cell.Type.Point)
            {
                for (int i = activePairList.Count - 1; i >= 0; i--)
                {
                    if(activePairList[i].CellType == Cell.Type.Road)
                    {
                        activePairList[i].Pair = 0; //Remove all flow
                        didCut = true;
                    }

                    activePairList[i].roadFill = Cell.Road.None;
                    activePairList.RemoveAt(i);
                }
                // The touched endpoint becomes the path's only cell.
                activePairList.Add(c);
            }
            else if (activePairList.Contains(c))
            {
                //Remove last flow animation
                for (int i = activePairList.Count - 1; i > activePairList.IndexOf(c); i--)
                {
                    // Trims every cell drawn after the touched one so the path resumes from it,
                    // and any removal marks the stroke as a cut.
                    if(activePairList[i].CellType == Cell.Type.Road)
                    {
                        activePairList[i].Pair = 0; //Remove all flow
                    }

                    activePairList[i].roadFill = Cell.Road.None;
                    activePairList.RemoveAt(i);
                    didCut = true;
                }

                //Animation fix
                ReDrawLastFlow();
            }
            else
            {
                // A cell of this pair that is not on its path is appended as it is.
                activePairList.Add(c);
            }
            
            // The sound index is the path length minus one plus the connected-pair count, clamped
            // to the last sound. A 3-cell path with 2 connected pairs picks 4, and with
            // LINK_SOUND_MAX at 4 it would clamp to 3.
            DGSingleton<SFXManager>.Instance.PlayLinkEffect(Math.Min((activePairList.Count-1) + DGSingleton<GameData>.Instance.flowCount, Define.LINK_SOUND_MAX - 1));

            //Effect
            if (c.CellType == Cell.Type.Road)
            {
                c.PlayTouchEffect();
            }
            
            // Both endpoints of the pair get a looping effect, recorded in effectCells so
            // OnTouchEnd can stop it.
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].Pair == activePair && cells[i].CellType == Cell.Type.Point )
                {
                    cells[i].PlayTouchEffectLoop();
                    effectCells.Add(cells[i]);
                }
            }
            
            // The finger marker takes the pair's colour at half alpha; pairColors is indexed by
            // Pair - 1, like pairList.
            fingerCircle.color = new Color(c.pairColors[c.Pair-1].r, c.pairColors[c.Pair-1].g, c.pairColors[c.Pair-1].b, 0.5f);
            fingerCircle.gameObject.SetActive(true);
            fingerCircle.transform.localPosition = new Vector3(clickPos.x, clickPos.y, 0);
            // Moving the marker to the last sibling draws it above the cells.
            fingerCircle.rectTransform.SetAsLastSibling();

            moveBeganCell = c;
        }
    }

    /// <summary>
    /// Handles one pointer move: it extends the active path into an adjacent cell, cutting another
    /// pair's path if needed, or trims the path back when the pointer returns onto a cell already
    /// on it.
    /// </summary>
    public void OnSwipe(BaseEventData e)
    {
        if (DGSingleton<GameData>.Instance.isGameFinish) return;

        // Requires a stroke that OnTouchStart started on a pair cell.
        if (activePair == 0 || activePairList == null || activePairList.Count == 0) return;
        
         //-------------------------------------------------
        PointerEventData eventData = (PointerEventData)e;

        Vector2 clickPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle
            (GetComponent<RectTransform>(),
                eventData.position,
                Camera.main,
                out clickPos);
        
        // The marker follows the pointer even when the pointer is not over a cell.
        fingerCircle.transform.localPosition = new Vector3(clickPos.x, clickPos.y, 0);
        
        //Find what's the pressed object
        RaycastResult re = eventData.pointerCurrentRaycast;
        if (re.gameObject == null) return;

        Cell c = eventData.pointerCurrentRaycast.gameObject.GetComponent<Cell>();
        if (c == null) return;

        // last is the current tail of the path, and every new cell must be a grid neighbour of it.
        Cell last = activePairList[activePairList.Count - 1];
        
        // Because && binds tighter than ||, the path may grow while it holds only its start or
        // while its tail is a road. Once its tail is an endpoint, it can move only over cells of
        // its own pair.
        if (activePairList.Count < 2 || last.CellType == Cell.Type.Road || 
            last.CellType == Cell.Type.Point && c.Pair == activePair)
        {
            if (!activePairList.Contains(c))
            {
                //Check if last draw point is linked point
                if (c.CellType == Cell.Type.Road ||
                    c.CellType == Cell.Type.Point && c.Pair == activePair)
                {
                    // Reached only for road cells or this pair's own endpoint, so endpoints of
                    // other pairs are never entered. The two indices decide adjacency.
                    int curC = cells.IndexOf(c);
                    int preC = cells.IndexOf(last);

                    Cell.Road roadType = Cell.Road.None;

                    // roadType points from the new cell back to the tail. The column checks stop
                    // moves that wrap across rows: with boardSize 5, tail 5 and new cell 4 differ
                    // by one but sit at the start of row 1 and the end of row 0, and (4 + 1) % 5
                    // == 0 rejects the move. Up and down moves need no such check.
                    if (curC == preC - 1 && (curC+1)%Static.Instance.stageData.boardSize != 0 )
                    {
                        roadType = Cell.Road.Right;
                    }
                    else if (curC == preC + 1 && curC%Static.Instance.stageData.boardSize != 0)
                    {
                        roadType = Cell.Road.Left;
                    }
                    else if (curC == preC - Static.Instance.stageData.boardSize)
                    {
                        roadType = Cell.Road.Bottom;
                    }
                    else if (curC == preC + Static.Instance.stageData.boardSize)
                    {
                        roadType = Cell.Road.Top;
                    }
                    else
                    {
                        // Cells that are not adjacent, such as a diagonal neighbour or a cell two
                        // steps away, are ignored and the path stays as it was.
                        return;
                    }

                    //Cut and backup
                    if (c.Pair > 0 && c.Pair != activePair)
                    {
                        //Remove others
                        List<Cell> pair = pairList[c.Pair-1];
                        // Cutting into another pair's road removes that pair's path from its far
                        // end back to and including the entered cell. Each removed cell is backed
                        // up into restoreList so that a later backtrack can give it back.
                        int indexOfC = pair.IndexOf(c);

                        for (int i = pair.Count-1; i >= indexOfC; i--)
                        {
                            //Duplicated backup check
                            if (restoreList.Contains(pair[i])) break;

                            restoreList.Add(pair[i]);
                            pair[i].DoBackup();

                            if (pair[i].CellType == Cell.Type.Road)
                            {
                                pair[i].Pair = 0; //Remove all flow
                            }

                            pair[i].roadFill = Cell.Road.None;
                            pair.RemoveAt(i);
                        }
                    }


                    activePairList.Add(c);
                    DGSingleton<SFXManager>.Instance.PlayLinkEffect(Math.Min(activePairList.Count-1 + DGSingleton<GameData>.Instance.flowCount, Define.LINK_SOUND_MAX - 1));
                    c.roadFill = roadType;
                    // The entered cell now belongs to this pair, overwriting any Pair it had, and
                    // its road points back at the tail.
                    c.Pair = activePair;

                    if (c.CellType == Cell.Type.Road)
                    {
                        c.PlayTouchEffect();
                    }

                    // The tail gains the direction toward the new cell; |= keeps its link to its
                    // own predecessor.
                    if (activePairList.Count > 1)
                    {
                        //Connect prev cell
                        if (preC == curC - 1)
                        {
                            last.roadFill |= Cell.Road.Right;
                        }
                        else if (preC == curC + 1)
                        {
                            last.roadFill |= Cell.Road.Left;
                        }
                        else if (preC == curC - Static.Instance.stageData.boardSize)
                        {
                            last.roadFill |= Cell.Road.Bottom;
                        }
                        else if (preC == curC + Static.Instance.stageData.boardSize)
                        {
                            last.roadFill |= Cell.Road.Top;
                        }
                    }
                
                    // A cut may leave another pair with a new tail, so the tail road of every pair
                    // is re-derived, not just this one.
                    ReDrawAllLastFlows();
                }
            }
            else
            {
                // Dragging onto a cell already on the path, other than its tail, trims the path
                // back to that cell; hovering over the tail changes nothing.
                if(c != activePairList[activePairList.Count - 1]) //If it's not last cell
                {
                    for (int i = activePairList.Count - 1; i > activePairList.IndexOf(c); i--)
                    {
                        if(activePairList[i].CellType == Cell.Type.Road)
                        {
                            activePairList[i].Pair = 0; //Delete flow
                        }

                        activePairList[i].roadFill = Cell.Road.None;
                        activePairList.RemoveAt(i);
                    }

                    //Restore 

                    for (int i = restoreList.Count - 1; i >= 0; i--)
                    {
                        // Walks restoreList from its newest entry, which is the cell nearest the
                        // cut. It gives back each cell whose spot is free again (Pair 0) or that
                        // is an endpoint, and it stops at the first cell still held, so a restored
                        // path stays unbroken. Example: pair 1 ran A-B-C-D and was cut at C, which
                        // stored D and then C. Backtracking off C restores C and then D, appending
                        // them to pair 1 as A-B-C-D.
                        if (restoreList[i].Pair == 0 || restoreList[i].CellType == Cell.Type.Point)
                        {
                            restoreList[i].RestoreBackup();
                            // Pair is read after RestoreBackup, so by then the restored cell must
                            // carry its backed-up pair number to pick the right list.
                            pairList[restoreList[i].Pair - 1].Add(restoreList[i]);
                            ReDrawFlow(restoreList[i].Pair);

                            restoreList.Remove(restoreList[i]);
                        }
                        else break;
                    }

                    // Re-derives the active tail and every other pair's tail after trimming and
                    // restoring.
                    ReDrawLastFlow();
                    ReDrawAllLastFlows();
                    
                    if (c.CellType == Cell.Type.Road)
                    {
                        c.PlayTouchEffect();
                    }
                    
                    DGSingleton<SFXManager>.Instance.PlayLinkEffect(Math.Min(activePairList.Count-1 + DGSingleton<GameData>.Instance.flowCount, Define.LINK_SOUND_MAX - 1));
                }
            }
        }
    }

    /// <summary>
    /// Commits a stroke: it reports idle status and moves, recounts connected pairs, clears stroke
    /// state and checks whether the stage is finished.
    /// </summary>
    public void OnSwipeEnd(BaseEventData e)
    {
        if (DGSingleton<GameData>.Instance.isGameFinish) return;
        
        if (activePair > 0)
        {
            if (onIdleStatusChanged != null)
            {
                onIdleStatusChanged(true);
                // Cleared after its first call, so later strokes give no further idle notice.
                onIdleStatusChanged = null;
            }

            if (isTutorial)
            {
                // isTutorial is set by the first ShowTutorial call; from then on the pointer is
                // moved or removed at every stroke end.
                ShowTutorial();
            }

            // Parsed as (moved away from the start cell, on a pair other than the previous
            // stroke's) || didCut. Tapping an endpoint that already had a path wipes that path,
            // sets didCut and so counts as a move.
            if (moveBeganCell != null && moveBeganCell != activePairList[activePairList.Count-1] && !continuousPair || didCut)
            {
                if (onMoveCountChanged != null)
                {
                    onMoveCountChanged();
                }
            }
            
            // flowCount is recomputed from scratch over every pair.
            DGSingleton<GameData>.Instance.flowCount = 0;
            for (int i = 0; i < pairList.Count; i++)
            {
                List<Cell> pair = pairList[i];
                // A path of two or more cells whose first and last cells share a CellType counts
                // as connected; for a path started at an endpoint, that means it ends on the other
                // endpoint.
                if (pair.Count > 1 && pair[0].CellType == pair[pair.Count - 1].CellType)
                {
                    DGSingleton<GameData>.Instance.flowCount++;

                    // Particles mark both ends only for the pair drawn in this stroke.
                    if (pair == activePairList)
                    {
                        GameObject endParticle = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_PARTICLE_LINKED);
                        endParticle.transform.position = pair[pair.Count - 1].transform.position;
                        
                        GameObject startParticle = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_PARTICLE_LINKED);
                        startParticle.transform.position = pair[0].transform.position;
                    }
                    
                    //Hint show list remove
                    if (pair[0].showingHint )
                    {
                        // Removes the pair's hint effect when the path has the solution line's
                        // length and each of its cells is in that line; the order of the cells is
                        // not compared.
                        bool isPathMatched = true;
                        List<int> line = Static.Instance.stageData.lines[pair[0].Pair - 1];
                        //Same length
                        if (pair.Count == line.Count)
                        {
                            //Equal arrays
                            for (int j = 0; j < pair.Count; j++)
                            {
                                int cell = pair[j].index;
                                if (!line.Contains(cell))
                                {
                                    isPathMatched = false;
                                    break;
                                }
                            }

                            if (isPathMatched)
                            {
                                for (int j = 0; j < hintEffectList.Count; j++)
                                {
                                    if (hintEffectList[j]._pair == pair[0].Pair)
                                    {
                                        HintEffect effect = hintEffectList[j];
                                        hintEffectList.Remove(effect);
                                        
                                        Destroy(effect._effectObject);
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }
            }

            if (onFlowCountChanged != null)
            {
                onFlowCountChanged();
            }

            
            // Resetting these ends the stroke, so OnSwipe ignores moves until the next touch
            // start.
            activePair = 0;
            activePairList = null;
            moveBeganCell = null;
            didCut = false;
            continuousPair = false;

            // Cuts made during this stroke become permanent.
            restoreList.Clear();
            
            // Every pair is connected. The stage is won only if no cell is left with Pair 0;
            // otherwise warnings mark the empty cells.
            if (DGSingleton<GameData>.Instance.flowCount == Static.Instance.stageData.lines.Count)
            {
                bool fullFilled = true;
                foreach (var cell in cells)
                {
                    if (cell.Pair == 0)
                    {
                        ShowAllFillWarning();
                        Debug.Log("Please fill the entire space to complete the stage.");
                        fullFilled = false;
                        break;
                    }
                }

                if (fullFilled)
                {
                    // isGameFinish blocks OnTouchStart, OnSwipe and OnSwipeEnd from here on.
                    DGSingleton<GameData>.Instance.isGameFinish = true;
                    DGSingleton<GameData>.Instance.isRecordingTime = false;
                    DGSingleton<SFXManager>.Instance.PlayClearEffect();

                    // Intervals add up, while callbacks take no time. Endpoint effects start at
                    // 0.25 s, the cells collapse to the centre and the board turns at 1.05 s, and
                    // onGameFinished runs at 1.95 s while the 1.35 s cell move goes on until 2.4
                    // s.
                    Sequence gameOverTween = DOTween.Sequence();
                    gameOverTween.AppendInterval(0.25f);
                    gameOverTween.AppendCallback(() => {
                        foreach (Cell cell in cells)
                        {
				            if(cell.CellType == Cell.Type.Point)
				            {
                            cell.pointFlag.DOFade(0f, 0.5f);
                            cell.pointFlag.transform.DOScale(6f, 0.7f);
					     cell.StartFinishEffect();
				            }
                        }
                    });

                    gameOverTween.AppendInterval(0.8f);
                    gameOverTween.AppendCallback(() =>
                    {
                         foreach (Cell cell in cells)
                         {
                            // Every cell becomes a plain road with no fill before it fades and
                            // moves to the board's centre.
                            cell.roadFill = Cell.Road.None;
                            cell.CellType = Cell.Type.Road;

                            // DOKill stops any tween still running on pivot before the fade
                            // starts.
                            cell.pivot.DOKill();
                            cell.pivot.DOColor(new Color(1, 1, 1, 0), 0.2f).SetDelay(0.5f);
                            cell.transform.DOLocalMove(Vector3.zero, 1.35f).SetEase(Ease.OutExpo);
                         }

                         // SetRelative makes the -180 a half turn added to the current rotation.
                         transform.DOLocalRotate(new Vector3(0, 0, -180), 1.2f, RotateMode.Fast).SetRelative(true).SetEase(Ease.OutExpo);
                    });
                    gameOverTween.AppendInterval(0.9f);
                    gameOverTween.AppendCallback(() =>
                    {
                        if (onGameFinished != null)
                        {
                            onGameFinished();
                        }
                    });
                    gameOverTween.Play();
                    

                    // Hint effects and warnings are removed at once, while the sequence plays on.
                    for (int i = hintEffectList.Count- 1; i >= 0; i--)
                    {
                        Destroy(hintEffectList[i]._effectObject);
                    }
                    
                    for (int i = 0; i < warningObjs.Count; i++)
                    {
                        Destroy(warningObjs[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Has no finish check, so touch feedback is cleared even after the stage is finished.
    /// </summary>
    public void OnTouchEnd(BaseEventData e)
    {
        fingerCircle.gameObject.SetActive(false);
        
        for (int i = 0; i < effectCells.Count; i++)
        {
            effectCells[i].StopTouchEffectLoop();
        }
        
        effectCells.Clear();
    }
    
//------TILE ANIMATION
    private void ReDrawLastFlow()
    {
        // Resets the active path's tail to point only back at its predecessor, dropping any
        // forward link left by trimming; a one-cell path gets no road. It uses the same direction
        // rules as OnSwipe.
        if (activePairList.Count > 1)
        {
            Cell cur = activePairList[activePairList.Count - 1];
            Cell prev = activePairList[activePairList.Count - 2];

            int curC = cells.IndexOf(cur);
            int preC = cells.IndexOf(prev);

            cur.roadFill = Cell.Road.None;

            if (curC == preC - 1 && (curC+1)%Static.Instance.stageData.boardSize != 0 )
            {
                cur.roadFill = Cell.Road.Right;
            }
            else if (curC == preC + 1 && curC%Static.Instance.stageData.boardSize != 0)
            {
                cur.roadFill = Cell.Road.Left;
            }
            else if (curC == preC - Static.Instance.stageData.boardSize)
            {
                cur.roadFill = Cell.Road.Bottom;
            }
            else if (curC == preC + Static.Instance.stageData.boardSize)
            {
                cur.roadFill = Cell.Road.Top;
            }
        }
        else if(activePairList.Count > 0)
        {
            Cell cur = activePairList[activePairList.Count - 1];
            cur.roadFill = Cell.Road.None;
        }
    }

    /// <summary>
    /// Applies the same tail reset to every pair, for paths shortened by a cut.
    /// </summary>
    private void ReDrawAllLastFlows()
    {
        for (int i = 0; i < pairList.Count; i++)
        {
            List<Cell> pair = pairList[i];
            if (pair.Count > 1)
            {
                Cell cur = pair[pair.Count - 1];
                Cell prev = pair[pair.Count - 2];

                int curC = cells.IndexOf(cur);
                int preC = cells.IndexOf(prev);

                cur.roadFill = Cell.Road.None;

                if (curC == preC - 1 && (curC+1)%Static.Instance.stageData.boardSize != 0 )
                {
                    cur.roadFill = Cell.Road.Right;
                }
                else if (curC == preC + 1 && curC%Static.Instance.stageData.boardSize != 0)
                {
                    cur.roadFill = Cell.Road.Left;
                }
                else if (curC == preC - Static.Instance.stageData.boardSize)
                {
                    cur.roadFill = Cell.Road.Bottom;
                }
                else if (curC == preC + Static.Instance.stageData.boardSize)
                {
                    cur.roadFill = Cell.Road.Top;
                }
            }
            else if (pair.Count > 0)
            {
                Cell cur = pair[pair.Count - 1];
                cur.roadFill = Cell.Road.None;
            }
        }
    }

    /// <summary>
    /// Rebuilds a whole path's roads from its tail toward its start; here curC holds prev's index
    /// and preC holds cur's. Each step resets prev to point at its successor and adds to cur the
    /// link back to prev, so an inner cell gets its forward link first and its backward link in the
    /// next step. The start ends with only its forward link, and the tail keeps its existing fill
    /// plus the backward link.
    /// </summary>
    private void ReDrawFlow(int pair)
    {
        List<Cell> path = pairList[pair - 1];
        if (path.Count > 1)
        {
            for (int i = path.Count - 1; i > 0; i--)
            {
                Cell prev = path[i - 1];
                Cell cur = path[i];

                int curC = cells.IndexOf(prev);
                int preC = cells.IndexOf(cur);

                prev.roadFill = Cell.Road.None;

                //Reset Prev
                if (curC == preC - 1 && (curC + 1) % Static.Instance.stageData.boardSize != 0)
                {
                    prev.roadFill = Cell.Road.Right;
                }
                else if (curC == preC + 1 && curC % Static.Instance.stageData.boardSize != 0)
                {
                    prev.roadFill = Cell.Road.Left;
                }
                else if (curC == preC - Static.Instance.stageData.boardSize)
                {
                    prev.roadFill = Cell.Road.Bottom;
                }
                else if (curC == preC + Static.Instance.stageData.boardSize)
                {
                    prev.roadFill = Cell.Road.Top;
                }

                //Refresh Cur
                if (preC == curC - 1)
                {
                    cur.roadFill |= Cell.Road.Right;
                }
                else if (preC == curC + 1)
                {
                    cur.roadFill |= Cell.Road.Left;
                }
                else if (preC == curC - Static.Instance.stageData.boardSize)
                {
                    cur.roadFill |= Cell.Road.Bottom;
                }
                else if (preC == curC + Static.Instance.stageData.boardSize)
                {
                    cur.roadFill |= Cell.Road.Top;
                }
            }
        }
        else if (path.Count > 0)
        {
            Cell cur = path[path.Count - 1];
            cur.roadFill = Cell.Road.None;
        }
    }

    //Show all cell that didn't filled in warning
    private void ShowAllFillWarning()
    {
        // Replaces earlier warnings with one new warning object at each cell whose Pair is 0.
        for (int i = 0; i < warningObjs.Count; i++)
        {
            Destroy(warningObjs[i]);
        }
        
        warningObjs.Clear();
        
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].Pair == 0)
            {
                GameObject warning = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_GAME_WARNING);
                warning.transform.SetParent(transform, true);
                warning.transform.localPosition = cells[i].transform.localPosition;
                warning.transform.localScale = Vector3.one;
                warning.transform.localRotation = Quaternion.identity;
                
                warningObjs.Add(warning);
            }
        }
    }

    /// <summary>
    /// Shows one hint for a random line that is not yet hinted or solved and returns true, or
    /// returns false when none is left. effectBeginPos is where a flying start particle begins.
    /// </summary>
    public bool UseHint(Vector3 effectBeginPos)
    {
        // Works on a copy of the line list, so the shuffle leaves the order of stageData.lines
        // alone.
        List<List<int>> lines = new List<List<int>>(Static.Instance.stageData.lines);
        lines = Static.ShuffleList<List<int>>(lines);
        
        foreach (var line in lines)
        {
            //If already shown give another hint
            if (cells[line[0]].showingHint) continue;
            
            // A line's first cell is its start endpoint, whose Pair was set in Awake, so it names
            // the line's pair.
            int pair = cells[line[0]].Pair;

            //Skip if the hint already completed
            //Same length
            if (line.Count == pairList[pair - 1].Count)
            {
                // A line counts as solved when the pair's path has the same length and every cell
                // of the line currently belongs to the pair.
                bool eql = true;
                //Equal arrays
                for (int i = 0; i < line.Count; i++)
                {
                    if (cells[line[i]].Pair != pair)
                    {
                        eql = false;
                        break;
                    }
                }

                if (eql) continue;
            }
            
            List<Vector3> path = new List<Vector3>();
            List<Transform> objList = new List<Transform>();
            Color roadColor = Color.white;
            
            for (int i = 0; i < line.Count; i++)
            {
                cells[line[i]].showingHint = true;

                path.Add(cells[line[i]].transform.position);
                objList.Add(cells[line[i]].transform);
                // The colour of the line's last cell is the one kept.
                roadColor = cells[line[i]].roadTop.color;
            }
            
            GameObject effect = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_PARTICLE_HINT);
            effect.transform.SetParent(transform);
            effect.transform.localScale = Vector3.one;
            effect.transform.position = path[0];
            effect.transform.localRotation = Quaternion.identity;
            ParticleSystem particle = effect.GetComponent<ParticleSystem>();
            particle.startColor = roadColor;
            
            // 0.3 s per cell: a 6-cell line loops every 1.8 s, with particles living 3.6 s.
            float time = line.Count * 0.3f;
            particle.startLifetime = time * 2f;
            
            hintEffectList.Add(new HintEffect(effect, objList, pair));

            // Loops forever. Each pass snaps the emitter back to the start with the particle
            // system stopped, so it emits nothing while jumping back.
            effect.transform.DOPath(path.ToArray(), time, PathType.Linear, PathMode.Sidescroller2D, 5).SetLoops(-1)
                .OnStepComplete(
                    () =>
                    {
                        particle.Stop();
                        effect.transform.position = path[0];
                        particle.Play();
                    });
            
            GameObject objHintStart = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_PARTICLE_HINT_START);
            Transform p = objHintStart.transform;
            p.position = effectBeginPos;

            // Flight time is 0.0015 s per world unit, so a start 400 units away arrives in 0.6 s.
            // It is removed 0.2 s later, as a twinkle appears at the line's start.
            p.DOMove(path[0], Vector3.Distance(effectBeginPos, path[0]) * 0.0015f)
                .OnComplete(() =>
                {
                    Destroy(objHintStart, 0.2f);
                    GameObject startEffect = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_PARTICLE_HINT_TWINCLE);
                    startEffect.transform.position = path[0];
                });

            // Only one hint is given per call.
            return true;
        }

        return false;
    }
    
    //------TILE ANIMATION END

    public void ShowTutorial()
    {
        // For stage 1, points the finger at the start of the first unsolved line in stageData
        // order and removes the finger once every line is solved. For stage 2, only removes the
        // finger once the second line is fully covered by its pair. Other stages only set
        // isTutorial.
        isTutorial = true;

        if (Static.Instance.stageData.stage == 1)
        {
            GameObject tut;

            //If tutorial1 already destroyed
            if (tutorialFinger == null)
            {
                tut = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_TUTORIAL_1, transform);
                tutorialFinger = tut.GetComponent<RectTransform>();
            }

            //Calc finger position
            List<List<int>> lines = new List<List<int>>(Static.Instance.stageData.lines);
            bool foundUnsolved = false;
            foreach (var line in lines)
            {
                int pair = cells[line[0]].Pair;
                //Skip if the hint already completed
                //Same length
                if (line.Count == pairList[pair - 1].Count)
                {
                    bool eql = true;
                    //Equal arrays
                    for (int i = 0; i < line.Count; i++)
                    {
                        if (cells[line[i]].Pair != pair)
                        {
                            eql = false;
                            break;
                        }
                    }

                    if (eql) continue;
                }
                
                tutorialFinger.localPosition = cells[line[0]].transform.localPosition;
                foundUnsolved = true;
                break;
            }

            if (!foundUnsolved)
            {
                Destroy(tutorialFinger.gameObject);
            }
        }
        else if (Static.Instance.stageData.stage == 2)
        {
            GameObject tut;
            if (tutorialFinger == null)
            {
                tut = GameObject.Instantiate(DGSingleton<PrefabPool>.Instance.PREFAB_TUTORIAL_2, transform);
                tutorialFinger = tut.GetComponent<RectTransform>();
            }
            
            List<List<int>> lines = new List<List<int>>(Static.Instance.stageData.lines);
            // Stage 2 looks only at the second line, and without the length check used for stage
            // 1.
            List<int> line = lines[1];
            
            int pair = cells[line[0]].Pair;

            //Skip if the hint already completed
            //Same length
            bool eql = true;
            //Equal arrays
            for (int i = 0; i < line.Count; i++)
            {
                if (cells[line[i]].Pair != pair)
                {
                    eql = false;
                    break;
                }
            }

            if (eql)
            {
                Destroy(tutorialFinger.gameObject);
            }
        }
    }

    /// <summary>
    /// Removes the whole board object; calls with an argument inside this class still reach Unity's
    /// static Destroy.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
