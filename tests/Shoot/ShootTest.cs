using System.Linq;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Swarm;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Shoot
{
    public class ShootTest : RoundTest
    {
        /// <summary>
        /// The crosshair looks along +z at the height of the player's shoulder camera.
        /// </summary>
        private static Vector3 Crosshair(float z) => new Vector3(0.6f, 1.7f, z);

        [Test]
        public void ShotThroughTheCrosshairHitsAnEnemyWithTheWeaponsDamage()
        {
            LoadRound("RoundMainT1_1");
            var input = Find<IInputManager>();
            var weapon = Find<IInventoryManager>().GetCurrentWeaponConfig();
            var damage = weapon[WeaponStatType.Damage] / weapon.BulletsCount;
            var enemy = Target<SwarmHittable>(Crosshair(-2f));
            optionChanged(new OptionsChengedEvent { IsAutoAttack = false });

            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            swarm.Received(1).TransmitHit(enemy, damage, Arg.Any<Vector3>(), false);
            Assert.AreEqual("29/30", Find<GameUIController>().AmmoText.text);

            EngineHost.RunSeconds(1f);
            var head = Target<SwarmHittable>(Crosshair(-3f), HittableType.Head);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            swarm.Received(1).TransmitHit(head, damage * 2f, Arg.Any<Vector3>(), false);

            // Behind the wall in front of the player.
            head.transform.position = enemy.transform.position = Crosshair(4f);
            swarm.ClearReceivedCalls();
            EngineHost.RunSeconds(1f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            swarm.DidNotReceiveWithAnyArgs().TransmitHit(null, 0f, Vector3.zero);

            // Beyond the weapon's range, with the wall gone.
            GameObject.Find("Wall").SetActive(false);
            Object.Destroy(head.gameObject);
            enemy.transform.position = Crosshair(14f);
            EngineHost.RunSeconds(1f);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);
            var far = (float) swarm.ReceivedCalls().Single(call => call.GetMethodInfo().Name == "TransmitHit").GetArguments()[1];
            Assert.That(far, Is.LessThanOrEqualTo(damage * weapon.RangeModifier));
        }

        [Test]
        public void AutoAttackFiresAtEnemiesUnderTheCrosshairWhenSwitchedOn()
        {
            LoadRound("RoundMainT1_1");
            var enemy = Target<SwarmHittable>(Crosshair(-2f));
            optionChanged(new OptionsChengedEvent { IsAutoAttack = false });
            EngineHost.RunSeconds(1f);
            swarm.DidNotReceiveWithAnyArgs().TransmitHit(null, 0f, Vector3.zero);
            StringAssert.StartsWith("(+)", Find<GameUIController>().CrosshairText.text);

            optionChanged(new OptionsChengedEvent { IsAutoAttack = true });
            EngineHost.RunSeconds(1f);
            swarm.ReceivedWithAnyArgs().TransmitHit(enemy, 0f, Vector3.zero);

            // Scenery under the crosshair lights it but is not fired at.
            Object.Destroy(enemy.gameObject);
            Find<LocationContent>().EnvironmentObjects[0].transform.position = Crosshair(-2f);
            EngineHost.RunSeconds(1f);
            var ammo = Find<GameUIController>().AmmoText.text;
            EngineHost.RunSeconds(1f);
            Assert.AreEqual(ammo, Find<GameUIController>().AmmoText.text);
            StringAssert.StartsWith("(+)", Find<GameUIController>().CrosshairText.text);
        }
    }
}
