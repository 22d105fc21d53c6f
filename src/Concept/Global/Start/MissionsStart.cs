/*
 * Builds the missions. At Init, an inactive loading view goes under a global "Loading" object. In
 * the Menu scene, five managers share one "Missions" object, the mission database is built in
 * code, and the missions, loadout, win and lose views are made. CreateDatabase makes five lines,
 * one per line type, and gives rounds fixed power, energy, reward and difficulty. Round IDs are
 * grouped by line: 1–6, 11, 21–22, 31–32, 41. The missions view's many fields are wired by hand,
 * and the line item prefab is built in BuildLineItem.
 */
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using Brarorix.Concept.Global.Loading;
using Brarorix.Concept.Menu.BackButton;
using Brarorix.Concept.Menu.Level;
using Brarorix.Concept.Menu.Loadout;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Menu.Result;
using Brarorix.Concept.Menu.Tournament;
using UnityEngine;
using UnityEngine.UI;
using MissionRound = Brarorix.Concept.Menu.Missions.Round;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the missions.
    /// </summary>
    public static class MissionsStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
            // Kept under a global parent, so the loading view can outlast the Init scene; it
            // starts inactive.
            var loading = builder.Object("LoadingView", builder.Global("Loading").transform, false, true);
            builder.Add<LoadingView>(loading, view =>
            {
                view.BackgroundImage = builder.Add<Image>(loading);
                view.MissionText = builder.Add<Text>(loading);
            });
        }

        public static void BuildMenu(SceneBuilder builder)
        {
            var missions = builder.Object("Missions");
            // A fresh database asset is built on every Menu scene build.
            builder.Add<MissionsManager>(missions, manager => manager.Database = CreateDatabase());
            // The number of gems for watching an ad is fixed here at 5.
            builder.Add<MissionsUIController>(missions, controller => SceneBuilder.Set(controller, "GemsCountForAds", 5));
            builder.Add<LevelManager>(missions);
            builder.Add<TournamentManager>(missions);
            builder.Add<BackButtonManager>(missions);

            BuildMissionsView(builder);

            var loadout = builder.Object("LoadoutView", null, false, true);
            // The loadout view shows two weapon labels, in slot order.
            builder.Add<LoadoutView>(loadout, view => view.WeaponTexts = new[]
            {
                builder.Ui<Text>(loadout.transform, "Weapon1"), builder.Ui<Text>(loadout.transform, "Weapon2")
            });
            // The start button is made but not kept in any field.
            builder.Ui<Button>(loadout.transform, "StartButton");

            // RewardText is added with AddComponent instead of through the builder.
            builder.Add<WinView>(builder.Object("WinView", null, false, true), view => view.RewardText = view.gameObject.AddComponent<Text>());
            builder.Add<LoseView>(builder.Object("LoseView", null, false, true), view => view.RewardText = view.gameObject.AddComponent<Text>());
        }

        /// <summary>
        /// Six main rounds (five passed open the support line), one challenge, two boss rounds on a
        /// remote location, two support rounds and a tournament round. The starting weapon (power 50)
        /// meets the first three main rounds and the tournament; the others need a bought weapon
        /// (the gun shop's weapon 4 has 110).
        /// </summary>
        public static MissionsDatabase CreateDatabase()
        {
            var database = ScriptableObject.CreateInstance<MissionsDatabase>();
            var main = new MissionRound[6];
            for (var i = 0; i < main.Length; i++)
            {
                // Round i+1 plays scene RoundMainT1_{i+1}. Its power is 50 for the first three and
                // 100 after. Reward is 100 × (i+1), and difficulty is 1 + i/2 with integer
                // division, giving 1,1,2,2,3,3. For example, i = 4 gives ID 5, power 100, reward
                // 500 and difficulty 3.
                main[i] = NewRound(i + 1, "RoundMainT1_" + (i + 1), i < 3 ? 50 : 100, 1, 100 * (i + 1), 1 + i / 2);
            }

            // A power need of 0 leaves the challenge open to any weapon power.
            var challenge = NewRound(11, "ChallengeScenario", 0, 1, 300, 2);
            // The challenge plays with weapon 2 and no upgrades.
            challenge.OverridedWeapons = new[] { new OverridedWeaponInfo { WeaponID = 2, WeaponUpgrades = new int[0] } };
            var boss = NewRound(21, "RoundMainT1_Boss", 110, 2, 1000, 3);
            var simpleBoss = NewRound(22, "RoundMainT1_24", 110, 2, 1200, 3);
            // Both boss rounds keep their own round scene but load the remote location set in
            // CommonRuntimeStart.
            boss.LocationScene = simpleBoss.LocationScene = CommonRuntimeStart.RemoteScenes[0];

            // Each line's ID equals its index in this array, which the tournament assignment below
            // depends on.
            database.Lines = new[]
            {
                Line(0, MissionsLineType.Main, "Main", new Vector2(0.2f, 0.3f), main),
                Line(1, MissionsLineType.Challenge, "Challenge", new Vector2(0.5f, 0.7f), challenge),
                Line(2, MissionsLineType.Boss, "Boss", new Vector2(0.8f, 0.3f), boss, simpleBoss),
                Line(3, MissionsLineType.Support, "Support", new Vector2(0.3f, 0.8f),
                    NewRound(31, "RoundSupportT1_1", 100, 1, 0, 1), NewRound(32, "RoundSupportT1_2", 110, 1, 0, 1)),
                Line(4, MissionsLineType.Tournament, "Tournament", new Vector2(0.7f, 0.8f),
                    NewRound(41, "RoundMainT1_7", 50, 1, 200, 2))
            };
            // Index 4 is the tournament line, and only it gets a tournament ID.
            database.Lines[4].TournamentId = 1;
            return database;
        }

        private static MissionsLine Line(int id, MissionsLineType type, string name, Vector2 position, params MissionRound[] rounds)
        {
            // Each line gets a new empty sprite as its icon.
            return new MissionsLine
            {
                LineID = id, LineType = type, LineName = name, NormalizedPositionOnMap = position, Rounds = rounds,
                LineIcon = new Sprite()
            };
        }

        private static MissionRound NewRound(int id, string scene, int power, int energy, int reward, int difficult)
        {
            // By default the location is the round's own scene. Description and analytics keys
            // come from the scene name and ID, so round 5 gets "round_5".
            return new MissionRound
            {
                ID = id, RoundScene = scene, LocationScene = scene, PowerNeed = power, EnergyCost = energy,
                Reward = reward, Difficult = difficult, DescriptionKey = "Clear " + scene,
                MainTaskKey = "Kill every enemy", AnalyticsKey = "round_" + id, LoadingBackground = new Sprite(),
                OverridedWeapons = new OverridedWeaponInfo[0]
            };
        }

        private static void BuildMissionsView(SceneBuilder builder)
        {
            var root = builder.Object("MissionsView", null, false, true);
            // The missions view's fields are public, so they are set directly, not through
            // SceneBuilder.Set.
            var view = builder.Add<MissionsView>(root);
            var t = root.transform;
            view.LinesPlace = (RectTransform) builder.Object("LinesPlace", t, true, true).transform;
            view.LineItemPrefab = BuildLineItem(builder);
            view.MissionsCountInLineText = builder.Ui<Text>(t, "MissionsCount");
            view.PrevMissionButton = builder.Ui<Button>(t, "PrevMissionButton");
            view.NextMissionButton = builder.Ui<Button>(t, "NextMissionButton");
            view.MissionPowerText = builder.Ui<Text>(t, "MissionPower");
            view.MissionDescriptionText = builder.Ui<Text>(t, "MissionDescription");
            view.RewardText = builder.Ui<Text>(t, "Reward");
            // The view has three energy images and three star images.
            view.EnergyBarImages = new[] { builder.Ui<Image>(t, "Energy1"), builder.Ui<Image>(t, "Energy2"), builder.Ui<Image>(t, "Energy3") };
            view.StarsBarImages = new[] { builder.Ui<Image>(t, "Star1"), builder.Ui<Image>(t, "Star2"), builder.Ui<Image>(t, "Star3") };

            // The two weapon panels are built the same way. Each holds its own Icon and Power
            // children, while its upgrade button sits on the view root.
            var panel = builder.Object("Weapon1Panel", t, true, true).transform;
            view.Weapon1InfoPanel = (RectTransform) panel;
            view.Weapon1Icon = builder.Ui<Image>(panel, "Icon");
            view.Weapon1PowerText = builder.Ui<Text>(panel, "Power");
            view.Weapon1UpgradeButton = builder.Ui<Button>(t, "Weapon1UpgradeButton");
            panel = builder.Object("Weapon2Panel", t, true, true).transform;
            view.Weapon2InfoPanel = (RectTransform) panel;
            view.Weapon2Icon = builder.Ui<Image>(panel, "Icon");
            view.Weapon2PowerText = builder.Ui<Text>(panel, "Power");
            view.Weapon2UpgradeButton = builder.Ui<Button>(t, "Weapon2UpgradeButton");

            view.StartButton = builder.Ui<Button>(t, "StartButton");
            view.StartTimerText = builder.Ui<Text>(t, "StartTimer");
            view.DailyTasksButtonAnimator = builder.Ui<Animator>(t, "DailyTasksButton");
            view.GemsForVideoButton = builder.Ui<Button>(t, "GemsForVideoButton");
            // These palette colours mark whether a weapon has enough power for the selected
            // mission.
            view.WeaponEnoughPowerColor = DailyRewardStart.Palette(Color.green);
            view.WeaponNotEnoughPowerColor = DailyRewardStart.Palette(Color.red);
        }

        private static MissionsLineUIItem BuildLineItem(SceneBuilder builder)
        {
            // The line item's marks and download panel start inactive. Its progress bar is active
            // and carries both the slider and the progress text.
            var prefab = builder.Prefab("MissionsLineItem", true);
            var t = prefab.transform;
            var item = builder.Add<MissionsLineUIItem>(prefab);
            item.ColorsElement = builder.Add<CustomizableElement>(prefab);
            item.NameText = builder.Ui<Text>(t, "Name");
            item.IconImage = builder.Ui<Image>(t, "Icon");
            item.SelectedMark = builder.Object("Selected", t, false, true);
            item.HighlightMark = builder.Object("Highlight", t, false, true);
            item.DownloadPanel = builder.Object("DownloadPanel", t, false, true);
            item.DownloadText = builder.Ui<Text>(item.DownloadPanel.transform, "DownloadText");
            item.ProgressBar = builder.Object("ProgressBar", t, true, true);
            item.ProgressSlider = builder.Add<Slider>(item.ProgressBar);
            item.ProgressText = builder.Add<Text>(item.ProgressBar);
            return item;
        }
    }
}
