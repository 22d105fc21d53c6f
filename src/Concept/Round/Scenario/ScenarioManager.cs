using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Round.GameStatus;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Round.Scenario
{
    /// <summary>
    /// Runs the round's waves: each starts WaveDelay seconds after the one before is cleared (as
    /// many kills as it spawned). The round ends won when the last wave is cleared, lost when the
    /// player dies; the info stash gets the status and the reward, and Menu loads EndDelay later.
    /// </summary>
    [Singleton]
    public class ScenarioManager : MonoBehaviour, IScenarioManager, IGameplayEvents
    {
        private const string SpawnVisualEffect = "Spawn/Robot/Simple";
        private const float SpawnAreaSize = 1f;

        public ScenarioWave[] Waves;
        public Transform[] SpawnPoints;
        public float WaveDelay = 2f;
        public float EndDelay = 2f;
        public int KillPoints = 10;
        public int HeadshotPoints = 5;
        public int WinBonusPoints = 50;
        [SelectiveString("SceneNames")]
        public string MenuSceneName = "Menu";

        [Inject] private ISwarmManager swarmManager;
        [Inject] private IPlayerManager playerManager;
        [Inject] private IGameStatusManager gameStatusManager;
        [Inject] private IInfoStashManager infoStashManager;
        [Inject] private ILoadSceneManager loadSceneManager;
        [Inject] private IDailyTasksManager dailyTasksManager;
        [Inject] private IGameplayEvents[] gameplayEvents;
        [Inject] private IScenarioStage[] stages;

        private GameplayEventsProcessor eventsProcessor;
        private int waveIndex = -1;
        private int waveEnemies;
        private int waveKills;
        private float nextWaveTime = -1f;
        private RoundStatus roundStatus = RoundStatus.None;
        private float menuLoadTime = -1f;
        private int stagedWave = -1;
        private bool staging;

        public List<string> GetScenarioEnemies()
        {
            return Waves.SelectMany(wave => wave.Spawns).Select(spawn => spawn.Enemy).Distinct().ToList();
        }

        public Vector3 GetEnemyTargetPosition()
        {
            return playerManager.GetCurrentPlayerPosition();
        }

        public IGameplayEvents GetEventsProcessor()
        {
            return eventsProcessor ??= new GameplayEventsProcessor(gameplayEvents, dailyTasksManager);
        }

        /// <summary>
        /// The waves move on here rather than in EnemyKilled, so that every listener has counted
        /// the last kill before the round ends.
        /// </summary>
        private void Update()
        {
            if (roundStatus != RoundStatus.None)
            {
                if (menuLoadTime >= 0f && Time.time >= menuLoadTime)
                {
                    menuLoadTime = -1f;
                    loadSceneManager.LoadSceneAsync(MenuSceneName, LoadSceneMode.Single, false);
                }
                return;
            }

            if (waveKills < waveEnemies || staging)
                return;
            if (stagedWave < waveIndex)
            {
                stagedWave = waveIndex;
                staging = stages.Any(stage => stage.WaveCleared(waveIndex + 1 == Waves.Length, () => staging = false));
                return;
            }
            if (waveIndex + 1 == Waves.Length)
                GetEventsProcessor().ScenarioEnd();
            else if (nextWaveTime < 0f)
                nextWaveTime = Time.time + WaveDelay;
            else if (Time.time >= nextWaveTime)
                SpawnWave(++waveIndex);
        }

        private void SpawnWave(int index)
        {
            nextWaveTime = -1f;
            waveKills = waveEnemies = 0;
            foreach (var spawn in Waves[index].Spawns)
            {
                var point = SpawnPoints[spawn.SpawnPoint];
                swarmManager.SpawnEnemy(spawn.Enemy, point.position, point.rotation, spawn.Count, SpawnVisualEffect, SpawnAreaSize);
                waveEnemies += spawn.Count;
            }
        }

        public void EnemyKilled(string enemyType)
        {
            waveKills++;
        }

        public void ScenarioEnd()
        {
            Finish(RoundStatus.Win);
        }

        public void PlayerDie()
        {
            swarmManager.PlayerLose();
            Finish(RoundStatus.Lose);
        }

        /// <summary>
        /// The reward's mission points are the menu's to set. The collected money is already in the
        /// goods: it is counted in the reward but pays no points. A lost round pays no bonus.
        /// </summary>
        private void Finish(RoundStatus status)
        {
            if (roundStatus != RoundStatus.None)
                return;

            roundStatus = status;
            menuLoadTime = Time.time + EndDelay;
            var kills = gameStatusManager.GetKillCount();
            var headshots = gameStatusManager.GetHeadshotCount();
            infoStashManager.SetRoundStatus(status);
            infoStashManager.SetRewardForRound(new MissionReward(0, kills, kills * KillPoints, headshots,
                headshots * HeadshotPoints, gameStatusManager.GetCollectedMoneyCount(), 0,
                status == RoundStatus.Win ? WinBonusPoints : 0));
        }

        public void MoneyCollected(int count)
        {
        }

        public void HeadshotPerformed(string enemyType)
        {
        }

        public void PlayerHPChanged(float newValue)
        {
        }

        public void PlayerReachedFinalRoutePoint()
        {
        }

        public void BossDie()
        {
        }

        public void BossReachedFinalRoutePoint()
        {
        }

        public void BossFinishActions()
        {
        }
    }
}
