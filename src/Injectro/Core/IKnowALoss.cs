using UnityEngine;

namespace Brarorix.Injectro.Core
{
    /// <summary>
    /// A bean told when another bean of its context is destroyed.
    /// </summary>
    public interface IKnowALoss
    {
        void KnowALoss(GameObject lostGameObject, IBean lostBean);
    }
}
