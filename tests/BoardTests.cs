/*
 * Drives game components by hand inside the test process: each test first lets the in-process
 * player run, builds objects itself, moves time on with waits or EngineHost.Step, and checks
 * positions, counters, sounds and callbacks. The player and its singletons are shared with the
 * rest of the InProcess collection, so the tests restore or destroy what they change. Drag and At
 * turn a list of cell indexes into the calls a finger makes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    [Collection("InProcess")]
    public class BoardTests
    {
        [Fact]
        public void DraggedLinesFillTheBoardAndClearIt()
        {
            // The first InProcess.Run also starts the player; the wait lets that start play out
            // before objects are built by hand.
            InProcess.Run("wait 1");
            // Put back in the finally block for later tests on the shared player.
            StageData saved = Static.Instance.stageData;
            Board board = null;
            try
            {
                Static.Instance.stageData = DataController.Instance.LoadNormalStage(1);
                DGSingleton<GameData>.Instance.isGameFinish = false;
                DGSingleton<GameData>.Instance.flowCount = 0;
                Player.Filler.Fill(DGSingleton<PrefabPool>.Instance);
                Player.Filler.Fill(SoundPool.Instance);
                board = new GameObject("Board").AddComponent<Board>();
                Player.Filler.Fill(board);
                int moves = 0;
                bool finished = false;
                board.onMoveCountChanged = () => moves++;
                board.onGameFinished = () => finished = true;
                List<List<int>> lines = Static.Instance.stageData.lines;
                // Both sounds are stopped first so the isPlaying checks pass only if the drags
                // start them again; the link sound is picked by line length, linkSounds[4] for a
                // five-cell line.
                SoundPool.Instance.clearSound.Stop();
                SoundPool.Instance.linkSounds[lines[0].Count - 1].Stop();
                Drag(board, lines[0]);
                Assert.Equal(25, board.cells.Count);
                Assert.All(lines[0], i => Assert.Equal(1, board.cells[i].Pair));
                // The line's third cell lies mid-line, so its road runs out both sides.
                Assert.Equal(Cell.Road.Left | Cell.Road.Right, board.cells[lines[0][2]].roadFill);
                Assert.Equal(1, DGSingleton<GameData>.Instance.flowCount);
                Assert.Equal(1, moves);
                Assert.True(SoundPool.Instance.linkSounds[lines[0].Count - 1].isPlaying);

                for (int k = 1; k < lines.Count; k++)
                {
                    Drag(board, lines[k]);
                }
                Assert.True(DGSingleton<GameData>.Instance.isGameFinish);
                Assert.True(SoundPool.Instance.clearSound.isPlaying);
                // The finish callback is checked only after two more seconds, giving a delayed
                // notification time to arrive.
                InProcess.Run("wait 2");
                Assert.True(finished);
            }
            finally
            {
                // board stays null if setup failed before creating it.
                board?.Destroy();
                DGSingleton<GameData>.Instance.isGameFinish = false;
                DGSingleton<GameData>.Instance.flowCount = 0;
                Static.Instance.stageData = saved;
            }
        }

        // A real-time tween counts from its start, not from the game's start, and goes on from
        // where it was when shown again or reversed. A rotation with a curve follows the curve
        // from its start rotation.
        [Fact]
        public void RealTimeTweenRunsItsOwnTimeAndRotationFollowsItsCurve()
        {
            // Past the start's scene change, which would destroy the tweens.
            InProcess.Run("wait 3");
            var tween = new GameObject("Real Time Tween").AddComponent<TweenMoveTo>();
            tween.isRealTime = true;
            tween.isAutoReset = false;
            tween.endPosition = new Vector3(1f, 0f, 0f);
            var rotate = new GameObject("Rotate To").AddComponent<TweenRotateTo>();
            rotate.startRotate = new Vector3(0f, 0f, 30f);
            rotate.endRotate = new Vector3(0f, 0f, 90f);
            rotate.rotationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 1f));
            InProcess.Run("wait 0.5");
            // Half a second into a one-unit move gives x near 0.5, though the game had already run
            // for over three seconds.
            Assert.InRange(tween.transform.position.x, 0.4f, 0.6f);
            // The curve reaches 1 at half time, so z is already near 90; a linear turn from 30
            // would be at 60.
            Assert.InRange(rotate.transform.eulerAngles.z, 80f, 91f);
            tween.gameObject.SetActive(false);
            InProcess.Run("wait 2");
            tween.gameObject.SetActive(true);
            InProcess.Run("wait 0.25");
            // 0.5 + 0.25 visible seconds put x near 0.75; counting the two hidden seconds would
            // have left it at 1.
            Assert.InRange(tween.transform.position.x, 0.65f, 0.85f);
            InProcess.Run("wait 2");
            tween.Reverse();
            InProcess.Run("wait 0.5");
            // Two seconds reach x 1; reversed, half a second brings it back to 0.5.
            Assert.InRange(tween.transform.position.x, 0.4f, 0.6f);
            Object.Destroy(tween.gameObject);
            Object.Destroy(rotate.gameObject);
        }

        // Sprite digits are laid out in world units, so a right-aligned number ends at its place:
        // 100-pixel sprites at 100 pixels a unit are one unit wide.
        [Fact]
        public void RightAlignedSpriteNumberEndsAtItsPlace()
        {
            InProcess.Run("wait 1");
            var parent = new GameObject("Score");
            var number = new GameObject("Number").AddComponent<SpriteFontRenderer>();
            number.transform.SetParent(parent.transform);
            number.numberSprites = new List<Sprite>();
            for (int i = 0; i < 10; i++)
            {
                number.numberSprites.Add(new Sprite());
            }
            number.align = TextAlignment.Right;
            number.SetNumber(12, 0, 1f);
            // The number 12 gives two one-unit digits ending at 0, so their centres sit at -1.5
            // and -0.5 in the number's local space.
            Assert.InRange(number.transform.GetChild(0).localPosition.x, -1.51f, -1.49f);
            Assert.InRange(number.transform.GetChild(1).localPosition.x, -0.51f, -0.49f);
            Object.Destroy(parent);
        }

        /// <summary>
        /// Touch start on the first cell, a swipe onto each later cell with one engine step after
        /// it, then swipe end and touch end on the last cell with no step after them.
        /// </summary>
        private static void Drag(Board board, List<int> line)
        {
            board.OnTouchStart(At(board.cells[line[0]]));
            EngineHost.Step();
            for (int k = 1; k < line.Count; k++)
            {
                board.OnSwipe(At(board.cells[line[k]]));
                EngineHost.Step();
            }
            board.OnSwipeEnd(At(board.cells[line[line.Count - 1]]));
            board.OnTouchEnd(At(board.cells[line[line.Count - 1]]));
        }

        /// <summary>
        /// The event carries both the cell's screen point from the main camera and a raycast hit on
        /// the cell's own object.
        /// </summary>
        private static PointerEventData At(Cell cell)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = Camera.main.WorldToScreenPoint(cell.transform.position),
                pointerCurrentRaycast = new RaycastResult { gameObject = cell.gameObject },
            };
        }
    }
}
