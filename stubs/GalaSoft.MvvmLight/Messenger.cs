// Stand-in for MVVM Light's Messenger (the MvvmLight package is not served here):
// Default, Register and Send, delivering a message to every action registered for its type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
        private readonly List<(WeakReference Recipient, Type MessageType, Delegate Action)> _registrations = new();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
            {
                _registrations.Add((new WeakReference(recipient), typeof(TMessage), action));
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Action<TMessage>> actions;
            lock (_registrations)
            {
                _registrations.RemoveAll(r => !r.Recipient.IsAlive);
                actions = _registrations.Where(r => r.MessageType == typeof(TMessage))
                                        .Select(r => (Action<TMessage>)r.Action).ToList();
            }

            foreach (var action in actions)
            {
                action(message);
            }
        }
    }
}
