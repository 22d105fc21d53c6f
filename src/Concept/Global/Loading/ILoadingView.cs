/*
 * A view that can show a loading background and a mission text.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using UnityEngine;

namespace Brarorix.Concept.Global.Loading
{
    public interface ILoadingView : IView
    {
        void SetLoadingBackground(Sprite background);
        void SetMissionText(string text);
    }
}
