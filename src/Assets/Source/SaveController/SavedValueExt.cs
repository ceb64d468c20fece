/*
 * Subscribes an action to a saved value's changes and immediately calls it once with the current
 * value.
 */
using System;

namespace Assets.Source.SaveController
{
    public static class SavedValueExt
    {
        public static SavedValue<T> SubscribeWithInvoke<T>(this SavedValue<T> savedValue, Action<T> action)
        {
            savedValue.ValueChangedEvent += action;
            action(savedValue.Value);
            return savedValue;
        }
    }
}
