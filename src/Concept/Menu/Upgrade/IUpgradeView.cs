/*
 * Upgrade popup contract: it opens on an equipped slot and selects a weapon or an upgrade by
 * index.
 */
namespace Brarorix.Concept.Menu.Upgrade
{
    using Brarorix.Concept.Common.BaseUIClasses;

    public interface IUpgradeView : IView
    {
        void OpenOnEquipedSlot(int slotIndex);
        void SelectWeapon(int index);
        void SelectUpgrade(int index);
    }
}
