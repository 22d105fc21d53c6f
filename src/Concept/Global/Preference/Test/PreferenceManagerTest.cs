/*
 * Play-mode tests for the preference manager, run inside a test scene whose context supplies the
 * manager and a frame time recorder. Each test mocks the key builder so that BuildKey puts "Test"
 * before a key. It then deletes those keys from PlayerPrefs before and after its checks, so data
 * left by an earlier run cannot satisfy the asserts. One test reads values back at once after
 * saving. The other saves many values and forces a save. It then reloads the scene, checks the
 * values, and compares frame times recorded across the two save phases.
 */
using Brarorix.Concept.Common.TestHelpers;
using Brarorix.Injectro.Core;
using Brarorix.Injectro.Test.Integration;
using NSubstitute;
using NUnit.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.TestTools;

namespace Brarorix.Concept.Global.Preference.Test
{
    public class PreferenceManagerTest : BaseLoadSceneForTest
    {
        /// <summary>
        /// Name of the test scene this fixture gives to its base class.
        /// </summary>
        protected override string SceneName => "PreferenceManagerTestScene";

        /// <summary>
        /// Seconds waited after the first batch of saves, during which the recorder keeps sampling
        /// frames.
        /// </summary>
        private const float SerializationWaitingDelay = 3.5f;
        /// <summary>
        /// The first batch writes string0 to string499 and the second writes string500 to
        /// string999; keysToClear lists all 1000.
        /// </summary>
        private const int StringsCount = 500;

        [UnityTest]
        public IEnumerator Saving_and_loading_from_cache()
        {
            ISerializationKeyBuilder keysBuilderMock = TestUtils.Mock<ISerializationKeyBuilder>();
            // For example, BuildKey("int") returns "Testint", and with the postfix "Keys"
            // ClearTestData also deletes "TestKeys".
            keysBuilderMock.BuildKey(Arg.Any<string>()).Returns(x => $"Test{x.Arg<string>()}");
            keysBuilderMock.GetSerializationPostfix().Returns("Keys");

            yield return LoadScene();

            IPreferenceManager preferenceManager = context.GetBean<IPreferenceManager>();
            string[] cacheOnlyTestKeys = new string[] { "int", "float", "string", "testPrimitive" };
            ClearTestData(keysBuilderMock, cacheOnlyTestKeys);

            preferenceManager.SaveValue("int", 10);
            preferenceManager.SaveValue("float", 256.512f);
            preferenceManager.SaveValue("string", "Place your ads here!");
            preferenceManager.SaveValue("testPrimitive", new PreferenceTestPrimitive(128, "Troglodyte"));

            // Read right after saving, without yielding a frame.
            int intCacheTest = preferenceManager.LoadValue("int", 0);
            float floatCacheTest = preferenceManager.LoadValue("float", 0.0f);
            string stringCacheTest = preferenceManager.LoadValue("string", string.Empty);
            // If nothing comes back, the null default makes the Index check below throw
            // NullReferenceException.
            PreferenceTestPrimitive testPrimitive = preferenceManager.LoadValue<PreferenceTestPrimitive>("testPrimitive", null);

            Assert.That(intCacheTest, Is.EqualTo(10));
            Assert.That(floatCacheTest, Is.EqualTo(256.512f));
            Assert.That(stringCacheTest, Is.EqualTo("Place your ads here!"));

            Assert.That(testPrimitive.Index, Is.EqualTo(128));
            Assert.That(testPrimitive.Name, Is.EqualTo("Troglodyte"));

            ClearTestData(keysBuilderMock, cacheOnlyTestKeys);

            yield return null;
        }

        [UnityTest]
        public IEnumerator Saving_and_loading_from_prefs()
        {
            ISerializationKeyBuilder keysBuilderMock = TestUtils.Mock<ISerializationKeyBuilder>();
            keysBuilderMock.BuildKey(Arg.Any<string>()).Returns(x => $"Test{x.Arg<string>()}");
            keysBuilderMock.GetSerializationPostfix().Returns("Keys");
            yield return LoadScene();

            IPreferenceManager preferenceManager = context.GetBean<IPreferenceManager>();
            // The recorder already began recording in its PostResolved, so the first window covers
            // the whole first batch and the wait.
            IFrameTimeRecorder recorder = context.GetBean<IFrameTimeRecorder>();

            List<string> keysToClear = new List<string>();
            keysToClear.Add("int");
            keysToClear.Add("float");
            keysToClear.Add("testPrimitive");

            for (int i = 0; i < 1000; ++i)
            {
                keysToClear.Add("string" + i);
            }

            ClearTestData(keysBuilderMock, keysToClear.ToArray());

            preferenceManager.SaveValue("int", 10);
            preferenceManager.SaveValue("float", 256.512f);
            preferenceManager.SaveValue("testPrimitive", new PreferenceTestPrimitive(128, "Troglodyte"));

            for (int i = 0; i < StringsCount; ++i)
            {
                preferenceManager.SaveValue("string" + i, "Place your ads here!");
            }

            yield return new WaitForSeconds(SerializationWaitingDelay);

            // The average and max must be computed before StartRecord below, because that call
            // clears this same list. Max throws InvalidOperationException if no frame was
            // recorded.
            List<float> records1 = recorder.StopRecord();

            float averageFrameTime1 = 0.0f;

            for (int i = 0; i < records1.Count; ++i)
            {
                averageFrameTime1 += records1[i];
            }

            // For example, frames of 0.016, 0.017 and 0.018 give an average of 0.017.
            averageFrameTime1 /= records1.Count;
            float maxFrameTime1 = records1.Max();

            Debug.Log("Frame time records 1:\n");

            foreach (float record in records1)
                Debug.Log(record);

            Debug.LogFormat("Average frame time: {0}, with max {1}", averageFrameTime1, maxFrameTime1);

            Debug.Log("Starting record");

            recorder.StartRecord();

            Debug.Log("Saving values");

            // The second phase overwrites int and float and writes the second half of the string
            // keys.
            preferenceManager.SaveValue("int", 20);
            preferenceManager.SaveValue("float", 512.1024f);

            for (int i = StringsCount; i < 1000; ++i)
            {
                preferenceManager.SaveValue("string" + i, "More ads right there!");
            }

            yield return new WaitForSeconds(1.0f);

            // EmergencySave is followed by a 0.1 s wait so the frames after it land in the second
            // recording.
            preferenceManager.EmergencySave();

            yield return new WaitForSeconds(0.1f);

            List<float> records2 = recorder.StopRecord();

            Debug.Log("FPS records 2:\n");

            foreach (float record in records2)
                Debug.Log(record);

            // Goes through a blank scene and back so that the checks below use the manager taken
            // from the reloaded scene's context.
            yield return LoadScene("PreferenceManagerTestBlankScene");
            yield return LoadScene();

            preferenceManager = context.GetBean<IPreferenceManager>();

            int intCacheTest = preferenceManager.LoadValue("int", 0);
            float floatCacheTest = preferenceManager.LoadValue("float", 0.0f);
            // string1 comes from the first batch, and "string" + StringsCount (string500) from the
            // second.
            string stringCacheTest1 = preferenceManager.LoadValue("string1", string.Empty);
            string stringCacheTest2 = preferenceManager.LoadValue("string" + StringsCount, string.Empty);
            PreferenceTestPrimitive testPrimitive = preferenceManager.LoadValue<PreferenceTestPrimitive>("testPrimitive", null);

            Assert.That(intCacheTest, Is.EqualTo(20));
            Assert.That(floatCacheTest, Is.EqualTo(512.1024f));
            Assert.That(stringCacheTest1, Is.EqualTo("Place your ads here!"));
            Assert.That(stringCacheTest2, Is.EqualTo("More ads right there!"));
            Assert.That(testPrimitive.Index, Is.EqualTo(128));
            Assert.That(testPrimitive.Name, Is.EqualTo("Troglodyte"));

            // -1 means no spike was found. The loop keeps only the first record that is at least
            // twice the first average. For example, with an average of 0.016 and a max of 0.02,
            // the first record of 0.032 or more is taken. That record must then also be above
            // 0.04, even if a larger one comes later.
            float frameTimeSpike = -1.0f;

            foreach (float record in records2)
            {
                if (record >= averageFrameTime1 * 2.0f)
                {
                    frameTimeSpike = record;
                    break;
                }
            }

            Assert.That(frameTimeSpike, Is.GreaterThan(-1));
            Assert.That(frameTimeSpike, Is.GreaterThan(maxFrameTime1 * 2.0f));

            ClearTestData(keysBuilderMock, keysToClear.ToArray());

            yield return null;
        }

        /// <summary>
        /// Deletes the built key for each name, then the key built from the serialization postfix.
        /// </summary>
        private void ClearTestData(ISerializationKeyBuilder keyBuilder, string[] keys)
        {
            for (int i = 0; i < keys.Length; ++i)
            {
                PlayerPrefs.DeleteKey(keyBuilder.BuildKey(keys[i]));
            }

            PlayerPrefs.DeleteKey(keyBuilder.BuildKey(keyBuilder.GetSerializationPostfix()));
        }

        /// <summary>
        /// Class with public fields, used to check that an object and not only a primitive value
        /// comes back from LoadValue.
        /// </summary>
        private class PreferenceTestPrimitive
        {
            public int Index;
            public string Name;

            public PreferenceTestPrimitive() { }

            public PreferenceTestPrimitive(int index, string name)
            {
                Index = index;
                Name = name;
            }
        }
    }
}
