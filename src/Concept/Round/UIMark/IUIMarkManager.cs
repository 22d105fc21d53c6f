using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.UIMark
{
    public interface IUIMarkManager : IBean
    {
        /// <summary>
        /// Shows a mark over the world position and returns its id for HideMark.
        /// </summary>
        int ShowMark(UIMarkType type, Vector3 worldPosition);

        void HideMark(int id);
    }
}
