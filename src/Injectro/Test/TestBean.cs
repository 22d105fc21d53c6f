/*
 * Test beans for the injector. TestBean counts its PostResolved and KnowALoss calls in public
 * fields so a test can check how often each one ran. TestBeanTwo holds a prefab reference and an
 * injected ITestBeanTwo.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Injectro.Test
{
    [PostResolveDependency()]
    public class TestBean : MonoBehaviour, ITestBean, IKnowALoss
    {
        [Inject]
        public ITestBeanTwo attrBeanInject;

        /// <summary>
        /// Each counter starts at 0 and rises by one per call; the arguments passed to KnowALoss
        /// are ignored.
        /// </summary>
        public int PostResolvedCount = 0;
        public int KnowALossCall = 0;

        public void PostResolved()
        {
            PostResolvedCount++;
        }

        public void KnowALoss(GameObject lostGameObject, IBean lostBean)
        {
            KnowALossCall++;
        }

        public string DoWork2()
        {
            return "DoWork2";
        }

        public string DoWork()
        {
            return "DoWork";
        }
    }

    [PostResolveDependency()]
    public class TestBeanTwo : MonoBehaviour, ITestBeanTwo
    {
        public GameObject PrefabWithSlaveBean3;
        /// <summary>
        /// The injected field has TestBeanTwo's own interface type.
        /// </summary>
        [Inject]
        public ITestBeanTwo attrBeanInject;

        public string DoWorkForTwo()
        {
            return "DoWorkForTwo";
        }
    }
}
