using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Injectro.Test
{
    /// <summary>
    /// The three ISlaveBean classes differ in the string DoWork returns, so each can be told
    /// apart by its output; SlaveBean also has a public context field.
    /// </summary>
    public class SlaveBean : MonoBehaviour, ISlaveBean
    {
        /// <summary>
        /// Public, unlike the other injected fields, so it can be read from outside the bean.
        /// </summary>
        [Inject]
        public InjectroContext context;

        [Inject]
        private IProtoOne[] prototypeBeans;

        [Inject]
        private ITestBean testBeanOne;

        public string DoWork()
        {
            return "SlaveBean.DoWork";
        }
    }

    public class SlaveBean2 : MonoBehaviour, ISlaveBean
    {
        [Inject]
        private IProtoOne[] prototypeBeans;

        [Inject]
        private ITestBean testBeanOne;

        public string DoWork()
        {
            return "SlaveBean2.DoWork";
        }
    }

    public class SlaveBean3 : MonoBehaviour, ISlaveBean
    {
        [Inject]
        private IProtoOne[] prototypeBeans;

        [Inject]
        private ITestBean testBeanOne;

        public string DoWork()
        {
            return "SlaveBean3.DoWork";
        }
    }
}
