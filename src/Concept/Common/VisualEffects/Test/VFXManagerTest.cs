/*
 * Play-mode tests that load a scene, drive EffectsHandyTest's public actions, and count marker
 * components to check that effect instances appear, are parented, play, stop and are removed. Each
 * test reloads the scene through the base class before locating the harness.
 */
using Brarorix.Injectro.Test.Integration;
using NUnit.Framework;
using System.Collections;
using UnityEngine;
using UnityEngine.TestTools;

namespace Brarorix.Concept.Common.VisualEffects.Test
{
    // Тестирует корректность создания и уничтожения эффектов испольуемых BaseVFX.

    public class VFXManagerTest : BaseLoadSceneForTest
    {
        private EffectsHandyTest handyTest;
        private GunFirePseudoTag[] gunFires;
        private TracerPseudoTag[] tracers;
        private UIEffectPseudoTag[] uiEffects;

        /// <summary>
        /// The scene must contain an EffectsHandyTest, since both tests fetch it with
        /// FindObjectOfType.
        /// </summary>
        protected override string SceneName
        {
            get
            {
                return "VFXManagerTestScene";
            }
        }

        [UnityTest]
        public IEnumerator Effects_creation_and_destruction()
        {
            yield return LoadScene();

            handyTest = Object.FindObjectOfType<EffectsHandyTest>();

            gunFires = Object.FindObjectsOfType<GunFirePseudoTag>();
            tracers = Object.FindObjectsOfType<TracerPseudoTag>();

            // Nothing exists before the first shot, so later counts reflect only the harness's
            // calls.
            Assert.That(gunFires.Length, Is.EqualTo(0));
            Assert.That(tracers.Length, Is.EqualTo(0));

            handyTest.MakeAShot();

            // Counted in the same frame as MakeAShot, with no yield in between.
            gunFires = Object.FindObjectsOfType<GunFirePseudoTag>();
            tracers = Object.FindObjectsOfType<TracerPseudoTag>();

            Assert.That(gunFires.Length, Is.EqualTo(2));
            Assert.That(tracers.Length, Is.EqualTo(1));

            for (int i = 0; i < 2; i++)
            {
                // Fire effects are expected under a parent (the muzzles), the tracer at scene
                // root.
                Assert.That(gunFires[i].gameObject.transform.parent, Is.Not.Null);
            }

            Assert.That(tracers[0].gameObject.transform.parent, Is.Null);

            handyTest.PlayFire();

            // After three seconds the tracer is expected gone, while PlayFire keeps exactly the
            // same two gun-fire instances alive and playing.
            yield return new WaitForSeconds(3);

            gunFires = Object.FindObjectsOfType<GunFirePseudoTag>();
            tracers = Object.FindObjectsOfType<TracerPseudoTag>();

            Assert.That(gunFires.Length, Is.EqualTo(2));
            Assert.That(tracers.Length, Is.EqualTo(0));

            for (int i = 0; i < 2; i++)
            {
                Assert.That(gunFires[i].GetComponentInChildren<ParticleSystem>().isPlaying, Is.True);
            }

            handyTest.StopFire();

            // A short wait is allowed before the particle systems are required to report not
            // playing.
            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < 2; i++)
            {
                Assert.That(gunFires[i].GetComponentInChildren<ParticleSystem>().isPlaying, Is.False);
            }

            yield return null;
        }

        [UnityTest]
        public IEnumerator UI_Effects_creation_and_destruction()
        {
            yield return LoadScene();
            // Extra wait after loading before the harness and markers are looked up.
            yield return new WaitForSeconds(0.1f);

            handyTest = Object.FindObjectOfType<EffectsHandyTest>();

            uiEffects = Object.FindObjectsOfType<UIEffectPseudoTag>();

            Assert.That(uiEffects.Length, Is.EqualTo(0));

            handyTest.PlayUIEffect();

            uiEffects = Object.FindObjectsOfType<UIEffectPseudoTag>();

            Assert.That(uiEffects.Length, Is.EqualTo(1));
            Assert.That(uiEffects[0].GetComponentInChildren<ParticleSystem>().isPlaying, Is.True);

            // The array from before the second call is reused, so the shift measures the same
            // instance being moved by the new random ViewPosition.
            var effectShift = uiEffects[0].gameObject.transform.position;
            handyTest.PlayUIEffect();
            effectShift -= uiEffects[0].gameObject.transform.position;

            Assert.That(effectShift, Is.Not.EqualTo(Vector3.zero));

            handyTest.StopUIEffect();

            // The stopped UI effect must be removed within 1.1 s.
            yield return new WaitForSeconds(1.1f);

            uiEffects = Object.FindObjectsOfType<UIEffectPseudoTag>();

            Assert.That(uiEffects.Length, Is.EqualTo(0));

            yield return null;
        }
    }
}
