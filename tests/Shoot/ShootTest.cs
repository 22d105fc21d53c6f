/*
 * Drives a loaded round through its input manager and engine host to check how shots through the
 * crosshair, fired by hand or by auto attack, lower the first enemy's hit points by the current
 * weapon's per-bullet damage. Aim moves that enemy so a chosen part sits on the crosshair line,
 * and Health reads its hit points back. Each step aims, fires or runs time, then compares the drop
 * against multiples of that damage.
 */
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Tests.Round;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Shoot
{
    public class ShootTest : RoundTest
    {
        /// <summary>
        /// Puts the first enemy's part under the crosshair, which looks along +z at the height of the
        /// player's shoulder camera.
        /// </summary>
        private static void Aim(HittableType type, float z)
        {
            // The gap from the part's current spot to the target point is added to the parent, so
            // the whole enemy moves and the part lands exactly on (0.6, 1.7, z).
            Part(0).transform.parent.position += new Vector3(0.6f, 1.7f, z) - Part(0, type).transform.position;
        }

        private static float Health() => Swarm.GetEnemyContainerInfoByID(0).CurrentHP;

        [Test]
        public void ShotThroughTheCrosshairHitsAnEnemyWithTheWeaponsDamage()
        {
            LoadRound();
            EngineHost.RunSeconds(2.1f);
            var input = Bean<IInputManager>();
            var weapon = Bean<IInventoryManager>().GetCurrentWeaponConfig();
            // Per-bullet damage is the Damage stat spread over the bullets, e.g. a Damage of 30
            // with 3 bullets gives 10 per hit.
            var damage = weapon[WeaponStatType.Damage] / weapon.BulletsCount;

            Aim(HittableType.Body, -2f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            // The second shot comes in the same frame and must not land, so health drops by one
            // bullet only.
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            Assert.AreEqual(100f - damage, Health());

            EngineHost.RunSeconds(1f);
            Aim(HittableType.Head, -3f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            // Health goes from 100 − damage to 100 − 3·damage, so the head shot alone takes twice
            // the body damage.
            Assert.AreEqual(100f - damage * 3f, Health());

            // Behind the wall in front of the player.
            EngineHost.RunSeconds(1f);
            Aim(HittableType.Body, 4f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            Assert.AreEqual(100f - damage * 3f, Health());

            // Beyond the weapon's range, with the wall gone.
            GameObject.Find("Wall").SetActive(false);
            EngineHost.RunSeconds(1f);
            Aim(HittableType.Body, 14f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            // Past the range the hit still lands, but its loss must be above zero and at most
            // damage times RangeModifier.
            Assert.That(100f - damage * 3f - Health(), Is.GreaterThan(0f).And.LessThanOrEqualTo(damage * weapon.RangeModifier));
        }

        [Test]
        public void AutoAttackFiresAtEnemiesUnderTheCrosshairWhenSwitchedOn()
        {
            LoadRound();
            EngineHost.RunSeconds(2.1f);
            for (var i = 0; i < 50; i++)
            {
                // The enemy is put back under the crosshair every frame, so it stays there for all
                // 50 frames.
                Aim(HittableType.Body, -2f);
                EngineHost.RunFrames(1);
            }
            Assert.AreEqual(100f, Health());
            StringAssert.StartsWith("(+)", Find<GameUIController>().CrosshairText.text);

            Find<OptionsUIController>().SwitchAutoAttack();
            for (var i = 0; i < 50; i++)
            {
                Aim(HittableType.Body, -2f);
                EngineHost.RunFrames(1);
            }
            Assert.Less(Health(), 100f);

            // Scenery under the crosshair lights it but is not fired at: the crate would break.
            Kill(0);
            var crate = Find<LocationContent>().EnvironmentObjects[0];
            crate.transform.position = new Vector3(0.6f, 1.7f, -2f);
            EngineHost.RunSeconds(2f);
            Assert.IsTrue(crate.gameObject.activeSelf);
            StringAssert.StartsWith("(+)", Find<GameUIController>().CrosshairText.text);
        }
    }
}
