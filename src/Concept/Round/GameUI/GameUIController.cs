/*
 * Keeps the crosshair's scatter and target flag and rebuilds one text from both whenever either
 * changes. Blood shows on a hit, and Update hides it once its time has passed. The boss bar stores
 * the maximum HP and the name when shown and scales every update by them.
 */
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Round.GameUI
{
    /// <summary>
    /// The round's screen: the crosshair with its scatter and target state, the blood flash of a hit
    /// and the boss's HP bar with its name.
    /// </summary>
    [Singleton]
    public class GameUIController : MonoBehaviour, IGameUIController
    {
        private const float BloodTime = 0.3f;

        public Text CrosshairText;
        public GameObject Blood;
        public GameObject BossHPDisplay;
        public Text BossHPText;
        public Image BossHPBar;

        private float scatter;
        private bool hasTarget;
        private float bloodEndTime;
        private float bossMaxHp;
        private string bossName;

        public void EmitBlood()
        {
            Blood.SetActive(true);
            // Each hit moves the end time 0.3 s ahead, so repeated hits keep the blood showing.
            bloodEndTime = Time.time + BloodTime;
        }

        public void ShowBossHPDisplay(float maxHp, string bossName)
        {
            bossMaxHp = maxHp;
            this.bossName = bossName;
            BossHPDisplay.SetActive(true);
            // The bar shows full at first, since maxHp is passed as the current HP.
            UpdateBossHPDisplay(maxHp);
        }

        public void UpdateBossHPDisplay(float hp)
        {
            // Example: 250 of 1000 HP fills a quarter. ShowBossHPDisplay must come first so that
            // bossMaxHp is set.
            BossHPBar.fillAmount = hp / bossMaxHp;
            // Both numbers round up, so 0.2 HP shows as 1.
            BossHPText.text = bossName + " " + Mathf.CeilToInt(hp) + "/" + Mathf.CeilToInt(bossMaxHp);
        }

        public void HideBossHPDisplay()
        {
            BossHPDisplay.SetActive(false);
        }

        public void SetCrosshairScatter(float scatter)
        {
            this.scatter = scatter;
            UpdateCrosshair();
        }

        public void SetCrosshairState(bool hasTarget)
        {
            this.hasTarget = hasTarget;
            UpdateCrosshair();
        }

        private void UpdateCrosshair()
        {
            // Example: with a target and scatter 1.24 the text reads "(+) scatter 1.2".
            CrosshairText.text = (hasTarget ? "(+)" : "+") + " scatter " + scatter.ToString("0.0");
        }

        private void Update()
        {
            if (Blood.activeSelf && Time.time >= bloodEndTime)
                Blood.SetActive(false);
        }
    }
}
