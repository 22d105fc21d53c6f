/*
 * A play-mode test that checks EnvironmentManager plays the right sound and effect names: a light
 * hit on the first location object must play its hit sound and effect, and a heavy one its destroy
 * sound and effect.
 */
using System.Collections;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Concept.Global.Sound;
using Brarorix.Injectro.Test.Integration;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TestTools;

namespace Brarorix.Concept.Round.Environment.Test
{
    public class EnvironmentManagerTest : BaseLoadSceneForTest
    {
        private IEnvironmentManager environmentManager = default;
        private ISoundManager soundManager = default;
        private IVFXManager vfxManager = default;

        protected override string SceneName
        {
            get { return "EnvironmentManagerTestScene"; }
        }

        [UnityTest]
        public IEnumerator TransmitHitTest()
        {
            // The mocks are set up before the scene loads, and their callbacks keep the last
            // effect type and sound type passed in, so each assertion sees the most recent call.
            vfxManager = TestUtils.Mock<IVFXManager>();
            soundManager = TestUtils.Mock<ISoundManager>();

            string soundType = string.Empty;
            string vfxType = string.Empty;

            vfxManager.When(manager => manager.PlayEffect(Arg.Any<SimpleDirectedVFXParameters>())).Do(
                        info => {vfxType = ((SimpleDirectedVFXParameters)info[0]).Type; });
            // The sound callback matches only calls with volume 1.0, which is the volume
            // EnvironmentManager passes.
            soundManager.When(manager => manager.Play(Arg.Any<string>(), Arg.Any<Vector3>(), 1.0f)).Do(
                        info => { soundType = (string)info[0]; });
            
            yield return LoadScene();
            environmentManager = context.GetBean<EnvironmentManager>();

            // Objects are registered explicitly here, because without this call TransmitHit
            // returns before doing anything.
            environmentManager.InitEnvironmentObjects();

            yield return TestUtils.WaitForEndFrames(2);

            LocationContent content = UnityEngine.Object.FindObjectOfType<LocationContent>();
            // A small hit plays the hit sound and effect; a hit beyond its HP destroys it
            environmentManager.TransmitHit(content.EnvironmentObjects[0], 1, Vector3.zero, false);
            // The assertions assume object 0 is breakable, and silent is false, so the hit sound
            // is played.
            var breakingEnvironmentObject = content.EnvironmentObjects[0] as BreakingEnvironmentObject;
            Assert.AreEqual(breakingEnvironmentObject.HitSoundType, soundType);
            Assert.AreEqual(breakingEnvironmentObject.HitVisualEffect, vfxType);

            environmentManager.TransmitHit(content.EnvironmentObjects[0], 1000, Vector3.zero, false);
            Assert.AreEqual(breakingEnvironmentObject.DestroySoundType, soundType);
            Assert.AreEqual(breakingEnvironmentObject.DestroyVisualEffect, vfxType);
        }

    }
}
