/*
 * Checks two global services: playing a sound at a point and stopping it by id, and reading remote
 * config values once they have loaded.
 */
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Sound;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Services
{
    public class SoundAndRemoteConfigTest : GameTest
    {
        [Test]
        public void A_sound_plays_at_its_position_until_stopped_by_its_id()
        {
            var sound = Find<ISoundManager>();
            // Play creates an AudioSource at the given position, already playing the named clip,
            // and returns an id used to stop it.
            var id = sound.Play("Hit/BulletHit", new Vector3(1, 2, 3), 0.5f);
            var source = Find<AudioSource>();
            Assert.IsTrue(source.isPlaying);
            Assert.AreEqual("Hit/BulletHit", source.clip.name);
            Assert.AreEqual(new Vector3(1, 2, 3), source.transform.position);

            sound.Stop(id);
            EngineHost.RunFrames(1);
            Assert.IsFalse(source.isPlaying);
            // One frame after Stop the source is gone; a clip name that cannot be found returns -1
            // and plays nothing.
            Assert.IsNull(Find<AudioSource>());
            Assert.AreEqual(-1, sound.Play("No/Such", Vector3.zero));
        }

        [Test]
        public void Remote_values_are_read_once_loaded()
        {
            var remoteConfig = Find<RemoteConfigManager>();
            // Polls Loaded every 10 ms for up to 1000 ms, and the values are read only after that.
            Assert.That(() => remoteConfig.Loaded, Is.True.After(1000, 10));
            Assert.AreEqual(1.0, remoteConfig.GetDoubleValue(RemoteConfigParameterName.MobHealth));
            Assert.AreEqual(1.0, remoteConfig.GetDoubleValue(RemoteConfigParameterName.MobDamage));
            // The loaded values leave both mob multipliers at 1.0 and turn auto attack on.
            Assert.IsTrue(remoteConfig.GetBoolValue(RemoteConfigParameterName.IsAutoAttack));
        }
    }
}
