// Replacement for MoreMountains.Tools (MMEventManager): struct events dispatched to registered listeners by event type.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    public static class MMEventManager
    {
        static readonly Dictionary<Type, List<object>> subscribers = new Dictionary<Type, List<object>>();

        static MMEventManager()
        {
            // When Engine.Resetting fires, every listener of every event type is dropped, so
            // listeners must subscribe again afterwards; MoreMountains keeps its static subscriber
            // table for the whole run and has no such reset.
            Engine.Resetting += subscribers.Clear;
        }

        public static void AddListener<MMEvent>(MMEventListener<MMEvent> listener) where MMEvent : struct
        {
            List<object> list;
            if (!subscribers.TryGetValue(typeof(MMEvent), out list))
            {
                list = new List<object>();
                subscribers[typeof(MMEvent)] = list;
            }
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public static void RemoveListener<MMEvent>(MMEventListener<MMEvent> listener) where MMEvent : struct
        {
            List<object> list;
            if (subscribers.TryGetValue(typeof(MMEvent), out list))
            {
                list.Remove(listener);
            }
        }

        // Last registered first, as in MoreMountains; listeners may remove themselves while handling.
        public static void TriggerEvent<MMEvent>(MMEvent newEvent) where MMEvent : struct
        {
            List<object> list;
            if (!subscribers.TryGetValue(typeof(MMEvent), out list))
            {
                return;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (i < list.Count)
                {
                    ((MMEventListener<MMEvent>)list[i]).OnMMEvent(newEvent);
                }
            }
        }
    }

    public static class EventRegister
    {
        public static void MMEventStartListening<EventType>(this MMEventListener<EventType> caller) where EventType : struct
        {
            MMEventManager.AddListener<EventType>(caller);
        }

        public static void MMEventStopListening<EventType>(this MMEventListener<EventType> caller) where EventType : struct
        {
            MMEventManager.RemoveListener<EventType>(caller);
        }
    }
}
