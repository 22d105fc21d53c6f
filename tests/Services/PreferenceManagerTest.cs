/*
 * Checks the preference manager's storage rules. Saved values stay in memory and are written to
 * PlayerPrefs a few seconds later, together with a JSON list of keys under SerializedKeys.
 * EmergencySave writes at once. Restart shows what survives in PlayerPrefs, from simple types up
 * to lists, dictionaries and plain objects.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Global.Preference;
using Newtonsoft.Json;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Services
{
    public class PreferenceManagerTest : GameTest
    {
        /// <summary>
        /// A plain class with public fields, used to check that any object survives saving and
        /// loading through JSON.
        /// </summary>
        public class Plain
        {
            public int Index;
            public string Name;
        }

        private static IPreferenceManager Prefs => Find<IPreferenceManager>();

        [Test]
        public void Values_are_written_a_few_seconds_later_and_loaded_after_a_restart()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9);
            Prefs.SaveValue("bool", true);
            Prefs.SaveValue("int", 10);
            Prefs.SaveValue("float", 256.512f);
            Prefs.SaveValue("string", "text");
            Prefs.SaveValue("date", date);
            Prefs.SaveValue("list", new List<int> { 1, 2 });
            Prefs.SaveValue("dictionary", new Dictionary<string, DateTime> { ["a"] = date });
            Prefs.SaveValue("plain", new Plain { Index = 128, Name = "Troglodyte" });
            EngineHost.RunSeconds(1);
            // One second after saving, nothing has reached PlayerPrefs yet; by four seconds every
            // key has been written and listed.
            Assert.IsFalse(PlayerPrefs.HasKey("int"));
            EngineHost.RunSeconds(3);
            CollectionAssert.IsSubsetOf(new[] { "bool", "int", "float", "string", "date", "list", "dictionary", "plain" },
                JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString("SerializedKeys")));

            // After a restart, the values can only come from what was written to PlayerPrefs.
            Restart();

            Assert.IsTrue(Prefs.LoadValue("bool", false));
            Assert.AreEqual(10, Prefs.LoadValue("int", 0));
            Assert.AreEqual(256.512f, Prefs.LoadValue("float", 0f));
            Assert.AreEqual("text", Prefs.LoadValue("string", ""));
            Assert.AreEqual(date, Prefs.LoadValue("date", DateTime.MinValue));
            CollectionAssert.AreEqual(new[] { 1, 2 }, Prefs.LoadValue("list", new List<int>()));
            Assert.AreEqual(date, Prefs.LoadValue("dictionary", new Dictionary<string, DateTime>())["a"]);
            Assert.AreEqual("Troglodyte", Prefs.LoadValue<Plain>("plain", null).Name);
            // A key that was never saved returns the default passed in.
            Assert.AreEqual(7, Prefs.LoadValue("missing", 7));
        }

        [Test]
        public void EmergencySave_writes_at_once_and_a_float_loads_as_a_truncated_int()
        {
            Prefs.SaveValue("time", 12.7f);
            // A float saved under a key loads as an int truncated toward zero, so 12.7 becomes 12,
            // even before it is written.
            Assert.AreEqual(12, Prefs.LoadValue("time", 0));
            Restart();
            // A restart before the delayed write loses the value, so the default comes back.
            Assert.AreEqual(0, Prefs.LoadValue("time", 0));

            Prefs.SaveValue("time", 12.7f);
            // EmergencySave writes straight away, so the value survives an immediate restart.
            Prefs.EmergencySave();
            Restart();
            Assert.AreEqual(12, Prefs.LoadValue("time", 0));
        }
    }
}
