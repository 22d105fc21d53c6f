using System;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Menu.Home
{
    /// <summary>
    /// Feeds the home screen's news carousel: the first item on open, then the previous or next
    /// one on each swipe, wrapping around.
    /// </summary>
    public class HomeUIController : BaseUIController, IHomeUIController
    {
        [Serializable]
        public class News
        {
            public Sprite Image;
            public string Header;
            public string Text;
        }

        [Inject] private IHomeView view;

        public News[] NewsItems;

        private int currentIndex;

        public override void OnOpen()
        {
            base.OnOpen();
            view.SetNewsCount(NewsItems.Length);
            ShowNews(0);
        }

        /// <summary>
        /// A swipe to the left side (content dragged right) shows the previous item.
        /// </summary>
        public void NewsSwitched(bool isLeft)
        {
            ShowNews((currentIndex + (isLeft ? -1 : 1) + NewsItems.Length) % NewsItems.Length);
        }

        private void ShowNews(int index)
        {
            currentIndex = index;
            view.SetNews(NewsItems[index].Image, NewsItems[index].Header, NewsItems[index].Text, index);
        }
    }
}
