// Stand-in for the Prism library: IEventAggregator, EventAggregator and PubSubEvent<T> (Prism.Events).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>Hands out one event instance per event type.</summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    /// <summary>Thread-safe IEventAggregator keeping one instance of each event type.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly ConcurrentDictionary<Type, object> events = new ConcurrentDictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            return (TEvent)events.GetOrAdd(typeof(TEvent), _ => new TEvent());
        }
    }

    /// <summary>Event with a payload; Publish calls every subscriber synchronously on the publishing thread.</summary>
    public class PubSubEvent<TPayload>
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        /// <summary>Adds a subscriber; it is kept (strongly referenced) for the event's lifetime.</summary>
        public void Subscribe(Action<TPayload> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            lock (subscribers)
            {
                subscribers.Add(action);
            }
        }

        /// <summary>Calls the subscribers in the order they subscribed.</summary>
        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
            {
                current = subscribers.ToArray();
            }
            foreach (Action<TPayload> action in current)
            {
                action(payload);
            }
        }
    }
}
