/*
 * Runs the missions screen: on open it takes the unlocked lines from the missions manager, shows
 * them with download state and progress, and selects the line the info stash names from the last
 * played round, or else the first one. currentLine and currentMissionIndex hold the selection that
 * the start, arrow and repaint code all read. A slow update driven from FixedUpdate polls the
 * lines queued in linesInDownloadState and refreshes the challenge timer. Starting a round checks
 * energy and weapon power, then writes the round setup into the info stash and loads the round
 * scene.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.Loading;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.NetworkResources;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Energy;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.LowPower;
using Brarorix.Concept.Menu.Reward;
using Brarorix.Concept.Menu.Result;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Menu.Missions
{
	[Singleton]
	public class MissionsUIController : BaseUIController, IMissionsUIController
	{
		/// <summary>
		/// Period passed to the slow update that polls downloads and the challenge timer.
		/// </summary>
		private const float UpdateRoundsDownloadingPeriod = 0.2f;
		
		[Inject] private IMissionsView currentView;
		[Inject] private ILoadSceneManager loadSceneManager;
		[Inject] private ILoadingView loadingView;
		[Inject] private IInfoStashManager infoStashManager;
		[Inject] private IMissionsManager missionsManager;
		[Inject] private IGoodsManager goodsManager;
		[Inject] private ILowPowerView lowPowerView;
		[Inject] private IEnergyManager energyManager;
		[Inject] private IDailyTasksManager dailyTasksManager;
		[Inject] private ILocalizationManager localizationManager;
		[Inject] private IWeaponManager weaponManager;
		[Inject] private IGunShopView gunShopView;
		[Inject] private IAdsManager adsManager;
		[Inject] private IRewardView rewardView;
		[Inject] private IEnergyView energyView;
		[Inject] private IAnalyticsManager analyticsManager;
		[Inject] private IYesOrNoPopupView yesOrNoPopupView;
		
		/// <summary>
		/// Crystals granted for each finished rewarded ad.
		/// </summary>
		[SerializeField] private int GemsCountForAds;

		/// <summary>
		/// For support lines this holds the stored support round index rather than one chosen by
		/// the user.
		/// </summary>
		private int currentMissionIndex;
		private MissionsLine currentLine;
		private MissionsLine[] avaibleLines;
		private SlowUpdateProc slowUpdateProc;

		/// <summary>
		/// Lines the user asked to download; polled on each slow update until the scene is ready or
		/// the download fails.
		/// </summary>
		private readonly List<MissionsLine> linesInDownloadState = new List<MissionsLine>();

		public override void OnOpen()
		{
			base.OnOpen();
			// ToArray takes a snapshot of the manager's cached list for this screen's indexes.
			avaibleLines = missionsManager.GetAvailableMissionsLines().ToArray();
			currentView.InitLines(avaibleLines);

			for (var i = 0; i < avaibleLines.Length; i++)
			{
				var line = avaibleLines[i];
				// Passing false only queries readiness, so no download starts here; on a reopen
				// currentLine still holds the line shown last time, whose current index is used.
				ControlRoundDownload(line, false);
				ControlLineProgressSlider(line);
			}

			var lastLineID = infoStashManager.GetLineID();
			MissionsLine lastLine = null;

			// -1 means no line has been played.
			if (lastLineID != -1)
			{
				for (var i = 0; i < avaibleLines.Length; i++)
				{
					var line = avaibleLines[i];
					if (line.LineID == lastLineID)
					{
						lastLine = line;
					}
				}
			}
			
			// Falls back to the first available line when the stashed line is not among them.
			ShowLine(lastLine ?? avaibleLines[0]);
		}

		public override void OnFocus()
		{
			base.OnFocus();
			currentView.SetHighlightDailyTasksButton(dailyTasksManager.IsHaveUntakenReward());
			// Back from the upgrade screen, the slots show what it equipped.
			if (currentLine != null)
				RepaintEquippedWeaponsInfo(currentLine, currentMissionIndex);
		}

		#region Private Methods

		private void Awake()
		{
			// Passes OnSlowUpdate and the polling period; created in Awake so it exists before
			// FixedUpdate forwards to it.
			slowUpdateProc = new SlowUpdateProc(OnSlowUpdate, UpdateRoundsDownloadingPeriod);
		}

		private void FixedUpdate()
		{
			slowUpdateProc.ProceedOnFixedUpdate();
		}

		private void OnSlowUpdate()
		{
			UpdateLinesDownloading();
			UpdateChallengeTimer();
		}

		private void OnRewardAdsFinished(AdsResult result)
		{
			// Skipped or failed ads grant nothing.
			if (result != AdsResult.Finished)
			{
				return;
			}
			
			this.goodsManager.Crystalls += GemsCountForAds;
			rewardView.OpenWithSingleReward(GoodsType.Crystalls, GemsCountForAds);
			dailyTasksManager.VideoWatched();
		}

		private void UpdateLinesDownloading()
		{
			var count = linesInDownloadState.Count;
			// Walks backward because entries are removed inside the loop; a forward walk would
			// skip the item after each removal.
			for (var i = count - 1; i >= 0; i--)
			{
				var line = linesInDownloadState[i];
				var needDownloading = true;

				try
				{
					// Passing true starts or continues the download and reports progress to the
					// view.
					needDownloading = ControlRoundDownload(line, true);
				}
				catch (DownloadErrorException e)
				{
					Debug.Log(e);
					// Repaints the line as not downloading; needDownloading stays true, so the
					// removal below does not run again.
					ControlRoundDownload(line, false);
					linesInDownloadState.Remove(line);
				}

				if (!needDownloading)
				{
					if (line == currentLine)
					{
						// Only the shown line's start button depends on its scene being ready.
						ControlStartButton(line, currentMissionIndex);
					}
					linesInDownloadState.Remove(line);
				}
			}
		}

		private void UpdateChallengeTimer()
		{
			// Skipped while the screen is closed; currentLine must already be set by ShowLine.
			if (!IsOpened)
			{
				return;
			}

			var remainingCooldown = missionsManager.ChallengeRemainingCooldown();
			currentView.UpdateStartTimer(remainingCooldown, currentLine.LineType == MissionsLineType.Challenge);
		}
		#endregion

		#region Widget Event Handlers

		public void MissionsLineClicked(MissionsLine line)
		{
			ShowLine(line);
		}

		public void LineDownloadClicked(MissionsLine line)
		{
			// Repeated clicks on a queued line are ignored; the download itself starts on the next
			// slow update.
			if (linesInDownloadState.Contains(line))
			{
				return;
			}

			linesInDownloadState.Add(line);
		}

		public void ChangeMission(bool toRight)
		{
			var increment = !toRight ? -1 : +1;
			this.currentMissionIndex += increment;
			// Keeps the index inside the line. Example: with 5 rounds, moving right from index 4
			// gives 5, clamped back to 4.
			this.currentMissionIndex = Mathf.Clamp(this.currentMissionIndex, 0, currentLine.Rounds.Length - 1);
			ShowMission(currentLine, currentMissionIndex);
		}

		public void StartClicked()
		{
			var round = currentLine.Rounds[currentMissionIndex];
			// Energy is checked before power, and each failure opens its own view instead of
			// starting.
			if (!IsEnoughEnergyForRound(round))
			{
				energyView.Open();
				return;
			}
			
			if (!IsEnoughPowerForRound(currentLine, currentMissionIndex))
			{
				lowPowerView.Open();
				return;
			}

			StartCurrentRound();
		}

		public void TutorialShopClicked()
		{
			gunShopView.OpenOnWeapon(4);
		}
		
		public void FreeGemsForVideoClick()
		{
			var title = localizationManager.Translate("ARE YOU SURE?");
			var message = localizationManager.Translate("before_ads_message");
			// Ads run only on confirmation; null means nothing extra happens on decline.
			yesOrNoPopupView.OpenWithMessage(title, message, () =>
			{
				adsManager.RunRewardAds(OnRewardAdsFinished);
			}, null);
		}

		#endregion

		#region Information Methods

		/// <summary>
		/// Makes no energy or power check itself; StartClicked does those before calling it.
		/// </summary>
		public void StartCurrentRound()
		{
			var round = currentLine.Rounds[currentMissionIndex];
			int powerNeed;

			// Support rounds use the scaled support power from the manager instead of the round's
			// PowerNeed.
			if (currentLine.LineType == MissionsLineType.Support)
			{
				missionsManager.GetCurrentSupportLineInfo(out _, out _, out var power);
				powerNeed = (int) power;
			}
			else
			{
				powerNeed = round.PowerNeed;
			}

			// Energy is spent before the scene load starts.
			energyManager.ChangeEnergy(-round.EnergyCost);
			
			infoStashManager.SetLineID(currentLine.LineID);
			infoStashManager.SetLineType(currentLine.LineType);
			infoStashManager.SetRoundID(round.ID);
			// Set to None here; MissionsManager's handlers act only on Win or Lose.
			infoStashManager.SetRoundStatus(RoundStatus.None);
			infoStashManager.SetRoundTask(localizationManager.Translate(round.MainTaskKey));
			infoStashManager.SetRoundDescription(localizationManager.Translate(round.DescriptionKey));
			infoStashManager.SetRoundPower(powerNeed);
			infoStashManager.SetOverridedWeaponsInfo(round.OverridedWeapons);
			loadingView.SetLoadingBackground(round.LoadingBackground);
			
			loadingView.SetMissionText(localizationManager.Translate(round.DescriptionKey));

			// Rounds with an empty analytics key send no start event.
			if (round.AnalyticsKey != string.Empty)
			{
				analyticsManager.SendEventReliable(AnalyticsEventType.LevelStarted, round.AnalyticsKey);
			}
			
			// Single mode replaces the currently loaded scenes.
			loadSceneManager.LoadSceneAsync(round.RoundScene, LoadSceneMode.Single, false);
		}

		private bool IsEnoughEnergyForRound(Round round)
		{
			return energyManager.GetEnergyCount() >= round.EnergyCost;
		}

		private bool IsEnoughPowerForRound(MissionsLine line, int missionIndex)
		{
			// True as soon as one equipped weapon meets the requirement; empty slots are skipped,
			// so with no weapons the result is false.
			var equippedWeapons = goodsManager.GetEquippedWeapons();
			var resultFlag = false;
			
			for (var i = 0; i < equippedWeapons.Length; i++)
			{
				var weapon = equippedWeapons[i];
				if (weapon == null)
				{
					continue;
				}

				if (!IsWeaponEnoughPower(weapon, line, missionIndex))
				{
					continue;
				}
				
				resultFlag = true;
				break;
			}

			return resultFlag;
		}

		#endregion

		#region WidgetsValues

		private void ShowLine(MissionsLine line)
		{
			// For support lines currentLine is set before ShowMission, and the 0 passed there is
			// replaced by the stored support index.
			if (line.LineType == MissionsLineType.Support)
			{
				currentView.RepaintSelectedLine(line);
				this.currentLine = line;
				ShowMission(line, 0);
			}
			else
			{
				// currentLine is set after ShowMission, which works from its parameters, and
				// before UpdateChallengeTimer, which reads currentLine.
				this.currentMissionIndex = GetLastAvailableLineRound(line);
				currentView.RepaintSelectedLine(line);
				ShowMission(line, currentMissionIndex);
				this.currentLine = line;
				UpdateChallengeTimer();
			}
		}

		private void ShowMission(MissionsLine line, int missionIndex)
		{
			if (line.LineType == MissionsLineType.Support)
			{
				int supportRoundIndex;
				float reward, power;
				missionsManager.GetCurrentSupportLineInfo(out supportRoundIndex, out reward, out power);

				currentMissionIndex = supportRoundIndex;

				currentView.RepaintInfoPanel(line, supportRoundIndex, reward, power);
				currentView.SetPrevMissionButtonStatus(false);
				currentView.SetNextMissionButtonStatus(false);
				RepaintEquippedWeaponsInfo(line, supportRoundIndex);
				ControlStartButton(line, supportRoundIndex);
				return;
			}
			
			// The reduced reward is flagged only for main or boss rounds already passed.
			var needReduceReward = missionsManager.IsNeedReduceRewardOnReplay(line.LineType) && missionsManager.IsRoundPassed(line.Rounds[missionIndex].ID);
			currentView.RepaintInfoPanel(line, missionIndex, needReduceReward);
			ControlPrevAndNextButtons(line, missionIndex);
			RepaintEquippedWeaponsInfo(line, missionIndex);
			ControlStartButton(line, missionIndex);
		}

		private void RepaintEquippedWeaponsInfo(MissionsLine line, int missionIndex)
		{
			WeaponConfig[] weapons;
			// Challenge rounds show their overridden weapons with the given upgrades, not the
			// player's equipment, in a two-slot array.
			if (line.LineType == MissionsLineType.Challenge)
			{
				weapons = new WeaponConfig[2];
				for (var i = 0; i < line.Rounds[missionIndex].OverridedWeapons.Length; i++)
				{
					weapons[i] = weaponManager.GetWeapon(line.Rounds[missionIndex].OverridedWeapons[i].WeaponID, line.Rounds[missionIndex].OverridedWeapons[i].WeaponUpgrades);
				}
			}
			else
			{
				weapons = goodsManager.GetEquippedWeapons();
			}

			for (var i = 0; i < weapons.Length; i++)
			{
				var weapon = weapons[i];
				// An empty slot is repainted with no sprite, power 0 and not enough power.
				var hasWeapon = weapon != null;
				Sprite sprite = null;
				var power = 0;
				var isEnoughPower = false;

				if (hasWeapon)
				{
					sprite = weapon.MonochromeSprite;
					power = (int) weapon[WeaponStatType.Power];
					isEnoughPower = IsWeaponEnoughPower(weapon, line, missionIndex);
				}

				// Only slots 0 and 1 have widgets; any further weapon logs a warning.
				switch (i)
				{
					case 0:
						currentView.RepaintWeapon1Info(hasWeapon, sprite, power, isEnoughPower, line.LineType == MissionsLineType.Challenge);
						break;
					case 1:
						currentView.RepaintWeapon2Info(hasWeapon, sprite, power, isEnoughPower, line.LineType == MissionsLineType.Challenge);
						break;
					default:
						Debug.LogWarning("Only 2 weapon slots allowed.");
						break;
				}
			}
		}

		private bool IsWeaponEnoughPower(WeaponConfig config, Round round)
		{
			// Equal power is enough.
			return config[WeaponStatType.Power] >= round.PowerNeed;
		}

		private bool IsWeaponEnoughPower(WeaponConfig config, MissionsLine line, int missionIndex)
		{
			var round = line.Rounds[missionIndex];
			// A support round needs the scaled support power that StartCurrentRound sets for it.
			if (line.LineType == MissionsLineType.Support)
			{
				missionsManager.GetCurrentSupportLineInfo(out _, out _, out var power);
				return config[WeaponStatType.Power] >= power;
			}
			
			return IsWeaponEnoughPower(config, round);
		}

		/// <summary>
		/// Takes rounds in order and stops at the first unpassed one. Example: 5 rounds with the
		/// first 2 passed gives 2; with all passed a main line gets 4, clamped to the last round,
		/// while a challenge line gets a random index on each call.
		/// </summary>
		private int GetLastAvailableLineRound(MissionsLine line)
		{
			var missionIndex = 0;
			for (var i = 0; i < line.Rounds.Length; i++)
			{
				var round = line.Rounds[i];
				if (!missionsManager.IsRoundPassed(round.ID))
				{
					break;
				}

				missionIndex = i + 1;
				if (line.LineType == MissionsLineType.Challenge)
				{
					if (missionIndex > line.Rounds.Length - 1)
					{
						missionIndex = Random.Range(0, line.Rounds.Length);
					}
				}
				else
				{
					missionIndex = Mathf.Clamp(missionIndex, 0, line.Rounds.Length - 1);
				}
			}

			return missionIndex;
		}

		private void ControlPrevAndNextButtons(MissionsLine line, int missionIndex)
		{
			// Only main lines get arrows; next is enabled only when the shown round is passed and
			// is not the last. Example: at index 1 of 5 with round 1 unpassed, next is off.
			var isPreviousRoundAvailable = line.LineType == MissionsLineType.Main && missionIndex != 0;
			currentView.SetPrevMissionButtonStatus(isPreviousRoundAvailable);

			var isNextRoundAvailable = line.LineType == MissionsLineType.Main && line.Rounds.Length - 1 != missionIndex && missionsManager.IsRoundPassed(line.Rounds[missionIndex].ID);
			currentView.SetNextMissionButtonStatus(isNextRoundAvailable);
		}

		private bool ControlRoundDownload(MissionsLine line, bool startDownload)
		{
			// The shown line downloads the round that is shown and started.
			var missionIndex = line == currentLine ? currentMissionIndex : GetLastAvailableLineRound(line);
			var round = line.Rounds[missionIndex];

			float progress;
			// True while the location scene is not ready; the progress sent to the view is -1 when
			// no download was requested.
			var needDownload = !loadSceneManager.SceneIsReady(round.LocationScene, out progress, startDownload);
			this.currentView.UpdateDownloadStatus(line, needDownload, !startDownload ? -1 : progress);
			return needDownload;
		}

		private void ControlStartButton(MissionsLine line, int missionIndex)
		{
			var round = line.Rounds[missionIndex];

			var isRoundDownloaded = loadSceneManager.SceneIsReady(round.LocationScene, false);

			// Start is enabled only when the scene is ready and, for challenge lines, the cooldown
			// is zero or below.
			var isCooldownEnd = line.LineType != MissionsLineType.Challenge || missionsManager.ChallengeRemainingCooldown() <= 0;
			currentView.SetStartButtonStatus(isRoundDownloaded && isCooldownEnd);
		}

		private void ControlLineProgressSlider(MissionsLine line)
		{
			var missionIndex = GetLastAvailableLineRound(line);
			// Progress points at the last passed round. Example: 5 rounds with 2 passed give index
			// 2 and progress 1; with all passed the index is 4 and that round is passed, so
			// progress becomes 4.
			var progressIndex = missionIndex - 1;
			if (missionIndex == line.Rounds.Length - 1)
			{
				var isRoundPassed = missionsManager.IsRoundPassed(line.Rounds[missionIndex].ID);
				if (isRoundPassed)
				{
					progressIndex = missionIndex;
				}
			}
			
			currentView.RepaintLineProgressSlider(line, progressIndex);
		}
		
		#endregion
	}
}
