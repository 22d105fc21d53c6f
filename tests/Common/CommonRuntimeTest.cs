/*
 * Covers shared runtime services on a started game in the Menu scene: global beans, view focus
 * through the panel manager, object pooling, scene loads, SlowUpdateProc and visual effects.
 * TestView is a minimal BaseView that records focus gain and loss into a list the test owns, so
 * the focus test can assert the exact order. Services come from Find and time is advanced with
 * EngineHost, so delays such as pooled returns and effect lifetimes are checked just before and
 * just after their deadline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Common.VisualEffects;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.MainThread;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Round.UIPanel;
using Brarorix.Injectro.Core;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Common
{
    /// <summary>
    /// Type and overlap flag are set by the test; focus changes append the name with "+" or "-" to
    /// Log, which must be set before the view gets focus.
    /// </summary>
    public class TestView : BaseView
    {
        public ViewType Type;
        public bool Overlap = true;
        public List<string> Log;

        public override IUIController GetCurrentController() { return null; }
        public override ViewType GetViewType() { return Type; }
        public override bool IsOverlapFocus() { return Overlap; }
        public override void OnFocus() { Log.Add(name + "+"); }
        public override void OnFocusLost() { Log.Add(name + "-"); }
    }

    public class CommonRuntimeTest : GameTest
    {
        [Test]
        public void StartKeepsTheGlobalBeansAcrossScenes()
        {
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
            Assert.IsNotNull(SceneContext.Instance.GetBean<IPanelManager>());
            Assert.IsNotNull(SceneContext.Instance.GetBean<IPoolManager>());
            Assert.IsNotNull(SceneContext.Instance.GetBean<IMainThreadExecutor>());
            Assert.IsNotNull(SceneContext.Instance.GetBean<IInfoStashManager>());
            Assert.IsNotNull(SceneContext.Instance.GetBean<IVFXManager>());
            // Duration makes the gap absolute, so a clock ahead or behind by 5 s or more fails.
            Assert.Less((DateTime.Now - Find<ITimeManager>().GetCurrentDateTime()).Duration().TotalSeconds, 5);
        }

        [Test]
        public void FocusPassesBetweenViewsAndContentReplacesContent()
        {
            var log = new List<string>();
            // Views start inactive so opening is what activates them; SceneBuilder.Set gives each
            // the panel manager in its "panelManager" field.
            TestView View(string name, ViewType type, bool overlap = true)
            {
                var view = new GameObject(name).AddComponent<TestView>();
                view.gameObject.SetActive(false);
                view.Type = type;
                view.Overlap = overlap;
                view.Log = log;
                return SceneBuilder.Set(view, "panelManager", Find<IPanelManager>());
            }
            var a = View("A", ViewType.Content);
            var toolbar = View("T", ViewType.Toolbar, false);
            var popup = View("P", ViewType.PopUp);
            var b = View("B", ViewType.Content);

            a.Open();
            toolbar.Open();
            popup.Open();
            Assert.IsTrue(a.gameObject.activeSelf && toolbar.gameObject.activeSelf && popup.gameObject.activeSelf);
            popup.Close();
            Assert.IsFalse(popup.gameObject.activeSelf);
            b.Open();
            Assert.IsFalse(a.gameObject.activeSelf);
            Assert.IsTrue(b.gameObject.activeSelf && toolbar.gameObject.activeSelf);
            // Trace: A gains focus; T, not overlapping, logs nothing; P takes focus from A;
            // closing P gives it back; B replaces A with no "A-" line.
            Assert.AreEqual(new[] { "A+", "A-", "P+", "A+", "B+" }, log);
        }

        [Test]
        public void PoolReusesReturnsLaterAndRunsBeforeReturnEvents()
        {
            var pool = Find<IPoolManager>();
            var prefab = new GameObject("Item");
            pool.InitPoolingPrefab(prefab, 2);
            // Prewarming 2 leaves two inactive root clones named "Item (Clone)".
            Assert.AreEqual(2, GameStart.LoadedRoots().Count(root => root.name == "Item (Clone)" && !root.activeSelf));

            var item = pool.GetFromPool(prefab);
            var returned = new List<GameObject>();
            pool.AddBeforeReturnEvent(item, returned.Add);
            Assert.AreSame(prefab, pool.PrefabOf(item));
            Assert.IsTrue(pool.ReturnToPool(item));
            // Returning an item already in the pool gives false and runs the before-return event
            // no second time.
            Assert.IsFalse(pool.ReturnToPool(item));
            Assert.IsFalse(item.activeSelf);
            Assert.AreEqual(new[] { item }, returned);

            // The next get hands back that same object, active and at the given position.
            Assert.AreSame(item, pool.GetFromPool(prefab, Vector3.one, Quaternion.identity));
            Assert.IsTrue(item.activeSelf);
            Assert.AreEqual(Vector3.one, item.transform.position);
            pool.ReturnToPoolWithDelay(item, 1f);
            EngineHost.RunSeconds(0.9f);
            Assert.IsTrue(item.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.IsFalse(item.activeSelf);
            // Still one entry after the delayed return, so the event registered earlier did not
            // fire again.
            Assert.AreEqual(1, returned.Count);
        }

        [Test]
        public void SceneLoadDropsSceneListenersAndQueuedSceneActions()
        {
            var loader = Find<ILoadSceneManager>();
            var events = new EventController<SceneEvent>(loader, true);
            var heard = new List<string>();
            events.AddListener(new LoadSceneEvent(), e => heard.Add("old scene"));
            events.AddListener(new LoadSceneEvent(), e => heard.Add("global"), EventContextType.Global);
            // Scene listeners go when the load starts, before the new scene's context is resolved.
            SceneContext contextAtDrop = null;
            loader.AddListener(new SceneUnloadEvent(), e => contextAtDrop = SceneContext.Instance, EventContextType.Global);
            var executor = Find<IMainThreadExecutor>();
            // Queued from another thread; Join makes sure it is queued before the load.
            var thread = new Thread(() => executor.Run(() => heard.Add("global action"), EventContextType.Global));
            thread.Start();
            thread.Join();
            // Queued with the default context, this action is expected to be dropped by the load.
            executor.Run(() => heard.Add("scene action"));
            string loaded = null;
            loader.AddListener(new LoadSceneEvent(), e => loaded = e.Scene.name, EventContextType.Global);

            loader.LoadSceneAsync("Menu", LoadSceneMode.Single, false);
            EngineHost.RunFrames(1);
            events.RaiseEvent(new LoadSceneEvent());

            Assert.AreEqual("Menu", loaded);
            Assert.IsNotNull(contextAtDrop);
            Assert.AreNotSame(contextAtDrop, SceneContext.Instance);
            // The global action runs during the frame, before the event raised after it, and
            // neither scene entry survives.
            Assert.AreEqual(new[] { "global action", "global" }, heard);
        }

        [Test]
        public void SlowUpdateCallsOncePerPeriod()
        {
            var calls = 0;
            var proc = new SlowUpdateProc(() => calls++, 0.1f);
            for (var i = 0; i < 11; i++)
                proc.ProceedOnFixedUpdate();
            // Eleven fixed updates with a 0.1 s period give two calls.
            Assert.AreEqual(2, calls);
        }

        [Test]
        public void EffectsEmitPlayAndStopByType()
        {
            var vfx = Find<IVFXManager>();
            var muzzle = new GameObject("Muzzle").transform;
            var fire = new ParentedVFXParameters("Test/Muzzle fire", muzzle);
            vfx.PlayEffect(fire);
            var particles = muzzle.GetComponentInChildren<ParticleSystem>();
            Assert.IsTrue(particles.isPlaying);
            vfx.StopEffect(fire);
            Assert.IsFalse(particles.isPlaying);

            var tracer = new ShotTracerVFXParameters("Test/Tracer");
            tracer.Set(Vector3.one, Vector3.forward, 5f);
            vfx.EmitEffect(tracer);
            vfx.EmitEffect(tracer);
            var tracers = UnityEngine.Object.FindObjectsOfType<TracerPseudoTag>();
            // Two emits share one unparented tracer object holding two particles.
            Assert.AreEqual(1, tracers.Length);
            Assert.IsNull(tracers[0].transform.parent);
            Assert.AreEqual(2, tracers[0].GetComponent<ParticleSystem>().particleCount);

            var target = new GameObject("Target", typeof(RectTransform)).GetComponent<RectTransform>();
            var ui = new BaseUIVFXParameters("Test/UI particles", target, Vector3.one / 2);
            vfx.PlayEffect(ui);
            Assert.IsTrue(target.GetComponentInChildren<ParticleSystem>().isPlaying);
            vfx.StopEffect(ui);

            var hit = new SimpleDirectedVFXParameters("Hit/Dust") { Position = Vector3.up };
            vfx.PlayEffect(hit);
            // Exactly one SimplePSController sits at Vector3.up, compared with Vector3's
            // approximate ==.
            Assert.AreEqual(1, UnityEngine.Object.FindObjectsOfType<SimplePSController>().Count(c => c.transform.position == Vector3.up));

            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                vfx.PlayEffect(new SimpleDirectedVFXParameters("None"));
                vfx.PlayEffect(new SimpleDirectedVFXParameters("Nope"));
            }
            finally
            {
                Console.SetOut(console);
            }
            // "None" plays nothing silently; only "Nope" prints the warning.
            Assert.AreEqual("Warning: Effect of type \"Nope\" wasn't found", output.ToString().Trim());

            // After 1.1 s the tracer and UI effects are gone while one gun-fire effect remains.
            EngineHost.RunSeconds(1.1f);
            Assert.AreEqual(0, UnityEngine.Object.FindObjectsOfType<TracerPseudoTag>().Length);
            Assert.AreEqual(0, UnityEngine.Object.FindObjectsOfType<UIEffectPseudoTag>().Length);
            Assert.AreEqual(1, UnityEngine.Object.FindObjectsOfType<GunFirePseudoTag>().Length);
        }
    }
}
