using System;
using UnityEngine;

namespace Brarorix.Concept.Global.Items
{
    [Serializable]
    public class ItemConfig
    {
        public Sprite Icon;
    }
}
