using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.GameUI
{
    public interface IGameUIController : IBean
    {
        /// <summary>
        /// The blood flash of a hit on the player.
        /// </summary>
        void EmitBlood();

        void ShowBossHPDisplay(float maxHp, string bossName);
        void UpdateBossHPDisplay(float hp);
        void HideBossHPDisplay();

        void SetCrosshairScatter(float scatter);
        void SetCrosshairState(bool hasTarget);
    }
}
