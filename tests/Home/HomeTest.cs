using System.Linq;
using Brarorix.Concept.Menu.Home;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Home
{
    public class HomeTest : GameTest
    {
        private static int SelectedPin(HomeView view)
        {
            var pins = view.PinsPlace.GetComponentsInChildren<NewsPinItem>().ToList();
            return pins.FindIndex(pin => pin.SelectedImage.gameObject.activeSelf);
        }

        private static void Swipe(HomeView view, float x)
        {
            view.NewsScrollRect.content.anchoredPosition = new Vector2(x, 0);
            view.NewsScrollPointerUp();
        }

        [Test]
        public void NewsSwipesSwitchItemsAndPinsAtMostTwiceASecond()
        {
            var view = Find<HomeView>();
            Assert.IsTrue(view.gameObject.activeSelf);
            Assert.AreEqual("NEW WEAPONS", view.NewsHeader.text);
            Assert.AreEqual(0, SelectedPin(view));

            EngineHost.RunSeconds(0.6f);
            Swipe(view, 60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "a swipe to the left wraps to the last item");
            Assert.AreEqual(2, SelectedPin(view));
            Swipe(view, -60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "ignored inside half a second");

            EngineHost.RunSeconds(0.6f);
            Swipe(view, -50);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "50 units is no swipe");
            Swipe(view, -60);
            Assert.AreEqual("NEW WEAPONS", view.NewsHeader.text);
            Assert.AreEqual(0, SelectedPin(view));
        }
    }
}
