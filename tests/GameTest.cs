using System;
using System.IO;
using System.Reflection;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.PrivacyPolicy;
using Brarorix.Concept.Global.Start;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Brarorix.Tests
{
    /// <summary>
    /// Starts the game as the host does, with PlayerPrefs in a fresh temporary folder.
    /// </summary>
    public abstract class GameTest
    {
        protected string prefsFolder;

        [SetUp]
        public void StartGame()
        {
            prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(prefsFolder);
            PlayerPrefs.Folder = prefsFolder;
            if (StartsGame)
            {
                EngineHost.Start();
                // A fresh player is asked for the privacy-policy consent first.
                Find<PrivacyPolicyView>().AcceptButtonClicked();
                EngineHost.RunFrames(3);
            }
            else
                EngineHost.Reset();
        }

        [TearDown]
        public void StopGame()
        {
            EngineHost.Reset();
            Mocks.Clear();
            Directory.Delete(prefsFolder, true);
        }

        protected virtual bool StartsGame => true;

        protected static T Find<T>() where T : class
        {
            return GameStart.Find<T>();
        }

        /// <summary>
        /// A restart: unsaved state is lost, PlayerPrefs come back from their file.
        /// </summary>
        protected static void Restart()
        {
            EngineHost.Start();
            EngineHost.RunFrames(3);
        }

        /// <summary>
        /// The store pays: each purchase the game starts is answered by ProcessPurchase with the product.
        /// </summary>
        protected static void MakeStorePay()
        {
            var iap = Find<IAPManager>();
            var field = typeof(IAPManager).GetField("storeController", BindingFlags.Instance | BindingFlags.NonPublic);
            var store = (IStoreController) field.GetValue(iap);
            var paying = Substitute.For<IStoreController>();
            paying.When(s => s.InitiatePurchase(Arg.Any<string>()))
                .Do(call => iap.ProcessPurchase(new PurchaseEventArgs(store.products.WithID(call.Arg<string>()))));
            field.SetValue(iap, paying);
        }
    }
}
