/*
 * Checks how the injection context resolves a scene. Test beans are built in a sceneLoaded
 * handler: a global object kept across loads, and three scene objects. SceneContext.Resolve then
 * fills the [Inject] fields, including arrays and the context itself, and calls PostResolved in
 * the order the PostResolveDependency attributes give. A second test shows that a registered mock
 * replaces the scene's bean and marks the context as a test one.
 */
using System.Collections.Generic;
using System.Linq;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Injectro
{
    /// <summary>
    /// Has one implementation in the scene, so a single-valued injection finds it.
    /// </summary>
    public interface IPlainBean : IBean
    {
    }

    /// <summary>
    /// Implemented both in the scene and in the global object, so an array injection gathers from
    /// both.
    /// </summary>
    public interface IPartBean : IBean
    {
    }

    /// <summary>
    /// A static list records PostResolved calls across beans; it outlives a single test, so the
    /// test clears it before use.
    /// </summary>
    public static class ResolveLog
    {
        public static readonly List<string> Order = new List<string>();
    }

    public class PlainBean : MonoBehaviour, IPlainBean
    {
    }

    public class GlobalPart : MonoBehaviour, IPartBean
    {
    }

    /// <summary>
    /// The attribute names IConsumer, and the test shows that this bean's PostResolved runs after
    /// the consumer's.
    /// </summary>
    [PostResolveDependency(typeof(IConsumer))]
    public class PartBean : MonoBehaviour, IPartBean, IPostResolved, IKnowALoss
    {
        public readonly List<IBean> Lost = new List<IBean>();

        public void PostResolved()
        {
            ResolveLog.Order.Add("part");
        }

        /// <summary>
        /// The context calls this when a bean is destroyed; the test expects the lost bean to be
        /// reported here.
        /// </summary>
        public void KnowALoss(GameObject lostGameObject, IBean lostBean)
        {
            Lost.Add(lostBean);
        }
    }

    public interface IConsumer : IBean
    {
    }

    [PostResolveDependency(typeof(IPlainBean))]
    public class Consumer : MonoBehaviour, IConsumer, IPostResolved
    {
        [Inject] private IPlainBean plain;
        /// <summary>
        /// An array field receives every IPartBean, whether from the scene or from the global
        /// context.
        /// </summary>
        [Inject] public IPartBean[] Parts;
        /// <summary>
        /// The context injects itself here.
        /// </summary>
        [Inject] public InjectroContext Context;

        public IPlainBean Plain => plain;

        public void PostResolved()
        {
            ResolveLog.Order.Add("consumer");
        }
    }

    public class InjectroTest : GameTest
    {
        /// <summary>
        /// This test builds its own scene instead of starting the game.
        /// </summary>
        protected override bool StartsGame => false;

        private GameObject global;
        private PartBean part;
        private Consumer consumer;
        private PlainBean plain;

        /// <summary>
        /// The objects are created inside sceneLoaded, so they belong to the new scene. The global
        /// object is kept with DontDestroyOnLoad and passed to Resolve as the global context. One
        /// frame lets the load and the handler finish before the context is returned.
        /// </summary>
        private SceneContext LoadScene()
        {
            SceneContext context = null;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                global = new GameObject("Global");
                global.AddComponent<GlobalPart>();
                Object.DontDestroyOnLoad(global);
                consumer = new GameObject("Consumer").AddComponent<Consumer>();
                part = new GameObject("Part").AddComponent<PartBean>();
                plain = new GameObject("Plain").AddComponent<PlainBean>();
                context = SceneContext.Resolve(scene, new[] {global});
            };
            SceneManager.LoadScene("TestScene");
            EngineHost.Frame();
            return context;
        }

        [Test]
        public void ResolvesASceneWithItsGlobalContext()
        {
            ResolveLog.Order.Clear();
            var context = LoadScene();

            Assert.That(consumer.Plain, Is.SameAs(plain));
            Assert.That(consumer.Context, Is.SameAs(context));
            Assert.That(consumer.Parts, Is.EquivalentTo(new IPartBean[] {part, global.GetComponent<GlobalPart>()}));
            Assert.That(context.GetBean<GlobalPart>(), Is.SameAs(global.GetComponent<GlobalPart>()));
            // Consumer depends on IPlainBean and Part depends on IConsumer, so consumer is logged
            // first.
            Assert.That(ResolveLog.Order, Is.EqualTo(new[] {"consumer", "part"}));
            // Nothing was mocked, so the context does not count as a test one.
            Assert.That(context.IsTest(), Is.False);

            // Destroy takes effect at the end of the frame, so a frame must run before the loss is
            // reported.
            Object.Destroy(plain.gameObject);
            EngineHost.Frame();
            Assert.That(part.Lost, Is.EqualTo(new IBean[] {plain}));
            // After the loss, the context no longer returns the destroyed bean.
            Assert.That(context.GetBean<IPlainBean>(), Is.Null);
        }

        [Test]
        public void ServesAMockInsteadOfTheScenesBean()
        {
            var mock = Substitute.For<IPlainBean>();
            // Registered before LoadScene, so Resolve injects the substitute instead of the
            // scene's PlainBean.
            Mocks.Add<IPlainBean>(mock);
            var context = LoadScene();

            Assert.That(consumer.Plain, Is.SameAs(mock));
            Assert.That(context.GetBean<IPlainBean>(), Is.SameAs(mock));
            Assert.That(context.IsTest(), Is.True);
        }
    }
}
