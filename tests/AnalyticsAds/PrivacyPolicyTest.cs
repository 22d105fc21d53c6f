/*
 * Checks the privacy-policy gate at launch: each Asked call starts the engine, runs three frames
 * and reports whether PrivacyPolicyView is showing. Declining requests a quit and leaves the next
 * launch asking again; accepting moves to the menu scene after one frame, and later launches skip
 * the view.
 */
using Brarorix.Concept.Global.PrivacyPolicy;
using Brarorix.Concept.Global.Start;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.AnalyticsAds
{
    public class PrivacyPolicyTest : GameTest
    {
        protected override bool StartsGame => false;

        private static bool Asked()
        {
            EngineHost.Start();
            EngineHost.RunFrames(3);
            // The null-conditional with == true counts a missing view as not asked.
            return Find<PrivacyPolicyView>()?.gameObject.activeSelf == true;
        }

        [Test]
        public void PolicyAcceptedOnceIsNotAskedAgain()
        {
            Assert.IsTrue(Asked());
            Assert.AreEqual(GameStart.InitSceneName, SceneManager.GetActiveScene().name);
            Find<PrivacyPolicyView>().ShowPrivatePolicyClicked();
            StringAssert.StartsWith("https://", Application.lastOpenedURL);

            // Declining quits and stores nothing.
            Find<PrivacyPolicyView>().CloseButtonClicked();
            Assert.IsTrue(Application.quitRequested);
            Assert.IsTrue(Asked());

            Find<PrivacyPolicyView>().AcceptButtonClicked();
            // The scene switch only shows after a frame runs.
            EngineHost.Frame();
            Assert.AreEqual(GameStart.MenuSceneName, SceneManager.GetActiveScene().name);

            Assert.IsFalse(Asked());
            Assert.AreEqual(GameStart.MenuSceneName, SceneManager.GetActiveScene().name);
        }
    }
}
