// The scene builders: each creates the scene's root objects and components, as the scene file
// would, with plain numbers for the layout values the scripts read. No game logic lives here.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Register maps scene names to builders that EngineHost calls when it loads the scene; each
    /// builder makes a fresh camera and a root object whose script is fully wired before it wakes.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // Splash has no setup; Fill alone gives its script its fields.
            EngineHost.RegisterScene("Splash", () => Build<Splash>("Splash", null));
            EngineHost.RegisterScene("Intro", () => Build<IntroScene>("Intro", Intro));
            EngineHost.RegisterScene("Stage", () => Build<StageScene>("Stage", Stage));
            EngineHost.RegisterScene("Game", () => Build<GameController>("Game", Game));
            EngineHost.RegisterScene("Blackhole", () => Build<BlackholeScene>("Blackhole", Blackhole));
        }

        /// <summary>A camera and the scene's root with its script, set up inactive, then woken.</summary>
        private static void Build<T>(string name, Action<T, GameObject> setup) where T : MonoBehaviour
        {
            // Every scene gets its own orthographic camera at z -10 with size 640.
            var cameraObject = new GameObject("Main Camera");
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 640f;

            var root = new GameObject(name);
            // Adding the script to an inactive object postpones its Awake and OnEnable until
            // SetActive(true), so setup and Fill complete the fields before any script code runs.
            root.SetActive(false);
            T script = root.AddComponent<T>();
            if (setup != null)
            {
                // Fields set by setup are no longer empty, so the Fill that follows keeps them and
                // only fills the rest.
                setup(script, root);
            }
            Filler.Fill(script);
            root.SetActive(true);
        }

        private static GameObject Hidden(GameObject root, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(root.transform, false);
            // Starts inactive, for objects the scripts switch on later.
            child.SetActive(false);
            return child;
        }

        /// <summary>A horizontal scroll as wide as the screen over content of the given width.</summary>
        private static ScrollRect Strip(GameObject root, string name, float contentWidth)
        {
            ScrollRect scroll = Filler.Child<ScrollRect>(root, name);
            RectTransform rect = (RectTransform)scroll.transform;
            // The strip is as wide as the screen and keeps its height; only the content gets the
            // wider width.
            rect.sizeDelta = new Vector2(Screen.width, rect.sizeDelta.y);
            scroll.content.sizeDelta = new Vector2(contentWidth, scroll.content.sizeDelta.y);
            return scroll;
        }

        /// <summary>The theme strip's content is its ThemeContainer.</summary>
        private static RectTransform Themes(ScrollRect themeScroll)
        {
            themeScroll.content.name = "themeContainer";
            // The content object doubles as the theme container and is handed back for the scene's
            // themeContainer field.
            themeScroll.content.gameObject.AddComponent<ThemeContainer>();
            return themeScroll.content;
        }

        /// <summary>The map's 30 button places of a page, 1750 units wide.</summary>
        private static StageButtonPosition Positions(GameObject owner)
        {
            StageButtonPosition positions = owner.AddComponent<StageButtonPosition>();
            positions.newPos = new Vector2[Define.STAGE_PER_THEME];
            for (int i = 0; i < Define.STAGE_PER_THEME; i++)
            {
                // x steps by 58 from 29 and y alternates: i = 0 gives (29, -300), i = 1 gives (87,
                // -500), i = 2 gives (145, -300).
                positions.newPos[i] = new Vector2(29f + i * 58f, i % 2 == 0 ? -300f : -500f);
            }
            return positions;
        }

        private static void Intro(IntroScene scene, GameObject root)
        {
            scene.playButton = Hidden(root, "playButton").AddComponent<Button>();
            scene.loginButton = Hidden(root, "loginButton").AddComponent<Button>();
        }

        private static void Stage(StageScene scene, GameObject root)
        {
            // 30 pages of 1750 on the map; the grey back travels 20 bands of 1536.
            scene.stageScroll = Strip(root, "stageScroll", 52500f);
            // A CanvasGroup with alpha 0 keeps the stage strip invisible while it still scrolls.
            scene.stageScroll.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            // This positions component is shared by the three button groups below; the theme strip
            // gets its own.
            StageButtonPosition positions = Positions(scene.stageScroll.gameObject);
            scene.themeScroll = Strip(root, "themeScroll", 30720f + Screen.width);
            Positions(scene.themeScroll.gameObject);
            scene.themeContainer = Themes(scene.themeScroll);
            scene.stagePanel = scene.stageScroll.content.gameObject;
            // Scrolling the stage strip calls the scene's OnScroll.
            scene.stageScroll.onValueChanged.AddListener(scene.OnScroll);
            scene.stageButtonGroups = new StageButtonGroup[3];
            for (int i = 0; i < 3; i++)
            {
                var group = new GameObject("StageButtonGroup " + i);
                group.transform.SetParent(scene.stagePanel.transform, false);
                // buttonPosition is set before Fill, so Fill keeps it and fills only the group's
                // other empty fields.
                scene.stageButtonGroups[i] = group.AddComponent<StageButtonGroup>();
                scene.stageButtonGroups[i].buttonPosition = positions;
                Filler.Fill(scene.stageButtonGroups[i]);
            }
            // The side panel holds the roadmap and the mailbox, both closed at the start.
            scene.panelSide = Filler.Child<RectTransform>(root, "panelSide");
            scene.panelRoadmap = (RectTransform)Hidden(scene.panelSide.gameObject, "panelRoadmap").transform;
            scene.panelMailbox = (RectTransform)Hidden(scene.panelSide.gameObject, "panelMailbox").transform;
            scene.roadmapScroll = Filler.Child<ScrollRect>(scene.panelRoadmap.gameObject, "roadmapScroll");
            // The roadmap stacks its three themes, 1000 high each.
            scene.roadmapScroll.content.sizeDelta = new Vector2(scene.roadmapScroll.content.sizeDelta.x, 3000f);
            scene.mailBoxContents = Filler.Child<Transform>(scene.panelMailbox.gameObject, "mailBoxContents");
            scene.inboxEmpty = Hidden(scene.panelMailbox.gameObject, "inboxEmpty");
            scene.roadmapThemeArray = new RoadMapTheme[3];
            for (int i = 0; i < 3; i++)
            {
                // Filler.Child fills each theme, so imgBlind exists for the lines below; themes
                // are numbered 1 to 3.
                scene.roadmapThemeArray[i] = Filler.Child<RoadMapTheme>(scene.roadmapScroll.content.gameObject, "RoadMapTheme " + (i + 1));
                scene.roadmapThemeArray[i].themeNumber = i + 1;
                scene.roadmapThemeArray[i].imgBlind.gameObject.SetActive(false);
            }
            scene.btnNoAds = Hidden(root, "btnNoAds");
            scene.btnFbLike = Hidden(root, "btnFbLike");
            scene.indicator = Hidden(root, "indicator");
            scene.inboxMark = Hidden(root, "inboxMark");
            scene.panelSideDark = Hidden(root, "panelSideDark");
        }

        private static void Game(GameController scene, GameObject root)
        {
            // 36.5 × 24 × 4 gives content 3504 units wide.
            scene.themeScroll = Strip(root, "themeScroll", 36.5f * 24f * 4f);
            Positions(scene.themeScroll.gameObject);
            scene.themeContainer = Themes(scene.themeScroll);
            scene.indicator = Hidden(root, "indicator");
            scene.stagePopup = Hidden(root, "stagePopup");
            scene.hintHighlighter = Hidden(root, "hintHighlighter");
            scene.hintLight = Hidden(root, "hintLight");
        }

        private static void Blackhole(BlackholeScene scene, GameObject root)
        {
            scene.indicator = Hidden(root, "indicator");
            scene.hintHighlighter = Hidden(root, "hintHighlighter");
            scene.hintLight = Hidden(root, "hintLight");
            scene.moveCountText = Filler.Child<Text>(root, "moveCountText");
            // The move counter starts by showing 0.
            scene.moveCountText.text = "0";
        }
    }
}
