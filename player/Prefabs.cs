// The prefabs the scenes and scripts instantiate, built in code: each carries the component the
// scripts expect on it, its empty references filled with blank pieces.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Each prefab is built on first request and cached by prefab name; Register builds those
    /// behind Resources paths at startup, and Filler.Make reaches Get for pf and PREFAB_ fields, so
    /// Get, Build and Filler call into one another.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>Prefab field names → the prefab's name and its main component.</summary>
        private static readonly Dictionary<string, Tuple<string, Type>> Kinds = new Dictionary<string, Tuple<string, Type>>
        {
            { "pfSoundPool", Kind("SoundPool", typeof(SoundPool)) },
            { "pfQuitGamePopup", Kind("Panel - Quit", typeof(QuitGamePopup)) },
            { "pfSettingsPopup", Kind("Panel - Settings", typeof(SettingsPopup)) },
            { "pfStartPopup", Kind("Panel - Start", typeof(StartPopup)) },
            { "pfSocialPopup", Kind("Panel - Social", typeof(SocialPopup)) },
            { "pfCommonPopup", Kind("Panel - Common Popup", typeof(CommonPopup)) },
            { "pfFbConnectPopup", Kind("Panel - Facebook Connect", typeof(CommonPopup)) },
            { "pfRatingPopup", Kind("Panel - Rating", typeof(RatingPopup)) },
            { "pfHintShopPopup", Kind("Panel - Hint", typeof(HintShopPopup)) },
            { "pfSuccessPopup", Kind("Panel - Success", typeof(SuccessPopup)) },
            { "pfPromoListPopup", Kind("Panel - Promo List", typeof(Ixrera.PromoListPanel)) },
            { "pfRankPopup", Kind("Panel - Rank", typeof(RankPopup)) },
            { "pfRankUser", Kind("Rank User", typeof(RankUser)) },
            { "pfFriend", Kind("Social Friend", typeof(SocialFriend)) },
            { "pfFriendPortrait", Kind("Friend Portrait", typeof(RoadMapFriend)) },
            { "pfMailElement", Kind("Mail Element", typeof(MailElement)) },
            { "pfStageButtonPortrait", Kind("Stage Button Portrait", null) },
            { "pfButton", Kind("Stage Button", typeof(UIStageButton)) },
            { "pfCell", Kind("Cell", typeof(Cell)) },
            { "pfStarsTrail", Kind("Stars Trail", typeof(ParticleSystem)) },
            { "pfParticleLinked", Kind("Particle - Linked", typeof(ParticleSystem)) },
            { "pfParticleHint", Kind("Particle - Hint", typeof(ParticleSystem)) },
            { "pfParticleHintStart", Kind("Particle - Hint Start", typeof(ParticleSystem)) },
            { "pfParticleHintTwincle", Kind("Particle - Twincle", typeof(ParticleSystem)) },
            { "pfWarning", Kind("Warning", typeof(SpriteRenderer)) },
            { "pfBlackFinishEffect", Kind("BlackFinishEffect", typeof(SpriteRenderer)) },
            { "pfStartBlackhole", Kind("Panel - Start Blackhole", typeof(StartPopupBlackhole)) },
            { "pfSuccessBlackhole", Kind("Panel - Success Blackhole", typeof(SuccessPopupBlackhole)) },
            { "pfBlackholeRankUser", Kind("Blackhole Rank User", typeof(RankUserBlackhole)) },
            { "pfCreditPopup", Kind("Panel - Credit", typeof(DGPopup)) },
            { "PREFAB_GAME_CELL", Kind("Cell", typeof(Cell)) },
            { "PREFAB_GAME_WARNING", Kind("Warning", typeof(SpriteRenderer)) },
            { "PREFAB_PARTICLE_LINKED", Kind("Particle - Linked", typeof(ParticleSystem)) },
            { "PREFAB_PARTICLE_HINT", Kind("Particle - Hint", typeof(ParticleSystem)) },
            { "PREFAB_PARTICLE_HINT_START", Kind("Particle - Hint Start", typeof(ParticleSystem)) },
            { "PREFAB_PARTICLE_HINT_TWINCLE", Kind("Particle - Twincle", typeof(ParticleSystem)) },
        };

        /// <summary>The Resources paths the scripts load, → prefab field names.</summary>
        private static readonly Dictionary<string, string> Paths = new Dictionary<string, string>
        {
            { "Prefabs/Popup/Panel - Start Blackhole", "pfStartBlackhole" },
            { "Prefabs/Popup/Panel - Settings", "pfSettingsPopup" },
            { "Prefabs/Popup/Panel - Common Popup", "pfCommonPopup" },
            { "Prefabs/Popup/Panel - Facebook Connect", "pfFbConnectPopup" },
            { "Prefabs/Popup/Panel - Social", "pfSocialPopup" },
            { "Prefabs/Popup/Panel - Success Blackhole", "pfSuccessBlackhole" },
            { "Prefabs/Popup/Panel - Hint", "pfHintShopPopup" },
            { "Prefabs/Popup/Blackhole Rank User", "pfBlackholeRankUser" },
            { "Prefabs/Game/Cell", "pfCell" },
            { "Prefabs/Game/Warning", "pfWarning" },
            { "Prefabs/Game/BlackFinishEffect", "pfBlackFinishEffect" },
            { "Prefabs/Particle/Particle - Linked", "pfParticleLinked" },
            { "Prefabs/Particle/Particle - Hint", "pfParticleHint" },
            { "Prefabs/Particle/Particle - Hint Start", "pfParticleHintStart" },
            { "Prefabs/Particle/Particle - Twincle", "pfParticleHintTwincle" },
        };

        /// <summary>
        /// Keyed by prefab name (Item1), not by field name: pfCell and PREFAB_GAME_CELL both name
        /// "Cell" and so get the same object.
        /// </summary>
        private static readonly Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();

        private static Tuple<string, Type> Kind(string name, Type component)
        {
            return Tuple.Create(name, component);
        }

        public static void Register()
        {
            // Every listed path's prefab is built here, before the first scene loads, and
            // registered with the engine host under that Resources path.
            foreach (KeyValuePair<string, string> path in Paths)
            {
                EngineHost.RegisterAsset(path.Key, Get(path.Value));
            }
        }

        /// <summary>Scene controllers: references to them are never blank pieces.</summary>
        public static bool IsSceneScript(Type type)
        {
            // Filler.Make leaves fields of these types null rather than making blank children.
            return type == typeof(IntroScene) || type == typeof(StageScene) || type == typeof(GameController)
                || type == typeof(BlackholeScene) || type == typeof(Splash);
        }

        /// <summary>The prefab a prefab field names; made once.</summary>
        public static GameObject Get(string field)
        {
            Tuple<string, Type> kind;
            // A field name missing from Kinds becomes a prefab named after the field with no main
            // component: "pfFoo" gives an empty object "pfFoo".
            if (!Kinds.TryGetValue(field, out kind))
            {
                kind = Kind(field, null);
            }
            GameObject prefab;
            if (Made.TryGetValue(kind.Item1, out prefab))
            {
                return prefab;
            }
            prefab = EngineHost.CreatePrefab(kind.Item1);
            // The prefab is cached before Build, so a reference back to the same prefab met while
            // it is being filled gets this object instead of starting a second build.
            Made[kind.Item1] = prefab;
            Build(prefab, kind.Item2);
            return prefab;
        }

        private static void Build(GameObject prefab, Type component)
        {
            // Cell prefabs get layer 8 and a 200 by 200 BoxCollider2D.
            if (component == typeof(Cell))
            {
                prefab.layer = 8;
                prefab.AddComponent<BoxCollider2D>().size = new Vector2(200f, 200f);
            }
            if (component == typeof(UIStageButton))
            {
                // Image and Button are in place before UIStageButton is added and filled below.
                prefab.AddComponent<UnityEngine.UI.Image>();
                prefab.AddComponent<UnityEngine.UI.Button>();
            }
            // The portrait has no main component; it only gets a Picture child with a DGPicture,
            // to which Filler.Child adds an Image.
            if (component == null && prefab.name == "Stage Button Portrait")
            {
                Filler.Child<DGPicture>(prefab, "Picture");
            }
            if (component != null)
            {
                Component added = prefab.AddComponent(component);
                Filler.Fill(added);
                // The leaderboard popups' loading indicator is shown only while scores load.
                if (added is StartPopupBlackhole start)
                {
                    // Fill has just made indicator as a child object if it was empty, so it is not
                    // null here.
                    start.indicator.SetActive(false);
                }
                if (added is SuccessPopupBlackhole success)
                {
                    success.indicator.SetActive(false);
                }
            }
        }
    }
}
