/*
 * Stores the auto attack flag in preferences and announces each switch through an event controller
 * built in PostResolved. Listeners add and remove themselves through this controller. AddListener,
 * RemoveListener and SwitchAutoAttack all use that event controller, so they need PostResolved to
 * have run first.
 */
using System;
using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Menu.Options
{
    /// <summary>
    /// Keeps the auto attack option. It lives across scenes, so the round hears its changes.
    /// </summary>
    [Singleton]
    public class OptionsUIController : BaseUIController, IOptionsUIController, IPostResolved
    {
        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ILoadSceneManager loadSceneManager;

        private EventController<OptionsChengedEvent> eventController;

        public void PostResolved()
        {
            eventController = new EventController<OptionsChengedEvent>(loadSceneManager, true);
        }

        /// <summary>
        /// On until changed; a round saves its remote value under the same key before that.
        /// </summary>
        public bool IsAutoAttack()
        {
            return preferenceManager.LoadValue(OptionsKeys.IsAutoAttackKey, true);
        }

        public void SwitchAutoAttack()
        {
            // Reads the stored value before flipping it, so with nothing saved the default true
            // becomes false on the first switch.
            var isAutoAttack = !IsAutoAttack();
            preferenceManager.SaveValue(OptionsKeys.IsAutoAttackKey, isAutoAttack);
            // Records that the player changed the option, under a key separate from the value
            // itself.
            preferenceManager.SaveValue(OptionsKeys.IsAutoAttackChanged, true);
            // Raised after both saves, so a listener that calls IsAutoAttack sees the new value.
            eventController.RaiseEvent(new OptionsChengedEvent { IsAutoAttack = isAutoAttack });
        }

        /// <summary>
        /// Listeners default to the Scene context, and the context type is passed on unchanged.
        /// </summary>
        public void AddListener(OptionsChengedEvent baseEvent, Action<OptionsChengedEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(OptionsChengedEvent baseEvent, Action<OptionsChengedEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }
    }
}
