// Stand-in for Caliburn.Micro 1.x: publish/subscribe of messages between view models.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Caliburn.Micro
{
    public interface IHandle
    {
    }

    /// <summary>
    /// Implemented by subscribers for each message type they receive.
    /// </summary>
    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        void Publish(object message);
    }

    /// <summary>
    /// Delivers each published message, on the UI thread, to every live subscriber that
    /// implements <see cref="IHandle{T}"/> for the message's type or a base type of it.
    /// Subscribers are held weakly.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> _subscribers = new List<WeakReference>();

        public void Subscribe(object subscriber)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            lock (_subscribers)
            {
                if (!_subscribers.Any(w => ReferenceEquals(w.Target, subscriber)))
                {
                    _subscribers.Add(new WeakReference(subscriber));
                }
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (_subscribers)
            {
                _subscribers.RemoveAll(w => !w.IsAlive || ReferenceEquals(w.Target, subscriber));
            }
        }

        public void Publish(object message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            object[] targets;
            lock (_subscribers)
            {
                _subscribers.RemoveAll(w => !w.IsAlive);
                targets = _subscribers.Select(w => w.Target).Where(t => t != null).ToArray();
            }

            var messageType = message.GetType();
            // This stub always delivers through Execute.OnUIThread. Caliburn.Micro takes the
            // marshaller from its PublicationThreadMarshaller property or from a Publish overload
            // that accepts one.
            Execute.OnUIThread(() =>
            {
                foreach (var target in targets)
                {
                    foreach (var handlerType in target.GetType().GetInterfaces())
                    {
                        if (handlerType.IsGenericType && handlerType.GetGenericTypeDefinition() == typeof(IHandle<>)
                            && handlerType.GetGenericArguments()[0].IsAssignableFrom(messageType))
                        {
                            try
                            {
                                handlerType.GetMethod("Handle").Invoke(target, new[] { message });
                            }
                            catch (TargetInvocationException e)
                            {
                                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                            }
                        }
                    }
                }
            });
        }
    }
}
