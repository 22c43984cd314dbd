// Stand-in for the EventBus library (SimpleEventBus, [EventSubscriber]), which no registry serves.
// Written from the program's calls: Register(object) collects the public one-parameter methods marked
// [EventSubscriber] and Unregister(object) drops them again; Post(event[, delay]) delivers the event,
// after the delay, on a pool thread to each registered method whose parameter type the event is
// assignable to. A handler's exception is traced and does not reach the poster or the other handlers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;

namespace EventBus
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EventSubscriberAttribute : Attribute
    {
    }

    public class SimpleEventBus
    {
        private static readonly SimpleEventBus defaultEventBus = new SimpleEventBus();

        private readonly object locker = new object();
        private readonly List<object> subscribers = new List<object>();
        private readonly List<KeyValuePair<object, MethodInfo>> handlers = new List<KeyValuePair<object, MethodInfo>>();

        public static SimpleEventBus GetDefaultEventBus()
        {
            return defaultEventBus;
        }

        public void Register(object subscriber)
        {
            lock (locker)
            {
                if (subscribers.Contains(subscriber))
                {
                    return;
                }
                subscribers.Add(subscriber);
                foreach (MethodInfo method in subscriber.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (method.GetCustomAttribute<EventSubscriberAttribute>() != null && method.GetParameters().Length == 1)
                    {
                        handlers.Add(new KeyValuePair<object, MethodInfo>(subscriber, method));
                    }
                }
            }
        }

        public void Unregister(object subscriber)
        {
            lock (locker)
            {
                subscribers.Remove(subscriber);
                handlers.RemoveAll(handler => handler.Key == subscriber);
            }
        }

        public void Post(object eventObject)
        {
            Post(eventObject, TimeSpan.Zero);
        }

        public void Post(object eventObject, TimeSpan delay)
        {
            List<KeyValuePair<object, MethodInfo>> targets = new List<KeyValuePair<object, MethodInfo>>();
            lock (locker)
            {
                foreach (var handler in handlers)
                {
                    if (handler.Value.GetParameters()[0].ParameterType.IsInstanceOfType(eventObject))
                    {
                        targets.Add(handler);
                    }
                }
            }
            foreach (var target in targets)
            {
                Task.Run(async () =>
                {
                    if (delay > TimeSpan.Zero)
                    {
                        await Task.Delay(delay);
                    }
                    try
                    {
                        target.Value.Invoke(target.Key, new[] { eventObject });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("EventBus: " + target.Value.Name + " failed: " + (ex.InnerException ?? ex));
                    }
                });
            }
        }
    }
}
