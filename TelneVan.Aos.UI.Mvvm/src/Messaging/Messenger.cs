/*
 * Register stores a Registration holding message type, token, recipient and action in one shared
 * list. Send picks the registrations that accept the message's compile-time type and token and
 * runs their actions one after another. One lock guards the list, but actions run outside it on a
 * snapshot, so handlers may register or unregister while a message is being delivered. Default
 * hands out one shared instance, created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace TelneVan.Aos.UI.Mvvm.Messaging {

    public interface IMessenger {
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Register<TMessage>(object recipient, object token, Action<TMessage> action);
        void Register<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action);
        void Send<TMessage>(TMessage message);
        void Send<TMessage>(TMessage message, object token);
        void Unregister(object recipient);
        void Unregister<TMessage>(object recipient, object token, Action<TMessage> action);
    }

    /// <summary>
    /// Delivers messages to the recipients registered for the message type (or one of its base
    /// types, for registrations that receive derived messages) and the same token. Delivery is
    /// synchronous, in the order of registration, so a sender reads the replies the handlers
    /// leave on the message as soon as Send returns. Recipients are held weakly when the action
    /// is one of their own methods, so a forgotten recipient does not stay alive.
    /// </summary>
    public class Messenger : IMessenger {
        private static readonly object _creationLock = new object();
        private static IMessenger _defaultInstance;
        private readonly object _registerLock = new object();
        /// <summary>
        /// The list keeps registration order and nothing merges duplicates, so registering the same
        /// action twice makes it run twice on each Send.
        /// </summary>
        private readonly List<Registration> _registrations = new List<Registration>();

        public static IMessenger Default {
            get {
                if (_defaultInstance == null) {
                    lock (_creationLock) {
                        if (_defaultInstance == null) {
                            _defaultInstance = new Messenger();
                        }
                    }
                }
                return _defaultInstance;
            }
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action) {
            Register(recipient, null, false, action);
        }

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action) {
            Register(recipient, token, false, action);
        }

        public void Register<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action) {
            if (action == null) {
                throw new ArgumentNullException("action");
            }
            lock (_registerLock) {
                _registrations.Add(new Registration(typeof(TMessage), recipient, token, receiveDerivedMessagesToo, action));
            }
        }

        public void Send<TMessage>(TMessage message) {
            Send(message, null);
        }

        public void Send<TMessage>(TMessage message, object token) {
            // The type comes from the generic argument, not from the object. Send<MessageBase>(new
            // DialogMessage(...)) is matched as MessageBase, so a registration for DialogMessage
            // does not see it.
            Type vMessageType = typeof(TMessage);
            List<Registration> vTargets;
            lock (_registerLock) {
                // Registrations whose recipient or weakly held target has been collected are
                // purged here, before matching.
                _registrations.RemoveAll(r => !r.IsAlive);
                // ToList takes the snapshot inside the lock, so actions run without holding it. A
                // registration that a handler removes during this Send still receives this
                // message.
                vTargets = _registrations.Where(r => r.Accepts(vMessageType, token)).ToList();
            }
            // An exception from one action leaves Send at once, and the later registrations do not
            // receive the message.
            foreach (Registration vRegistration in vTargets) {
                vRegistration.Invoke(message);
            }
        }

        public void Unregister(object recipient) {
            if (recipient == null) {
                return;
            }
            lock (_registerLock) {
                // Removes every registration of this recipient, whatever its type and token, and
                // sweeps out dead ones at the same time.
                _registrations.RemoveAll(r => !r.IsAlive || ReferenceEquals(r.Recipient, recipient));
            }
        }

        public void Unregister<TMessage>(object recipient, object token, Action<TMessage> action) {
            if (recipient == null) {
                return;
            }
            lock (_registerLock) {
                // Matches the exact registered type, not base types, and compares the token with
                // Equals. A null action removes all of the recipient's actions for that type and
                // token.
                _registrations.RemoveAll(r => !r.IsAlive
                    || (ReferenceEquals(r.Recipient, recipient) && r.MessageType == typeof(TMessage)
                        && Equals(r.Token, token) && (action == null || r.IsFor(action))));
            }
        }

        /// <summary>
        /// Represents one subscription. When the action is an instance method of the recipient
        /// itself, only a weak reference to the recipient and the MethodInfo are kept. Static
        /// methods, other objects' methods and closures keep the delegate itself, which holds its
        /// target alive.
        /// </summary>
        private sealed class Registration {
            private readonly WeakReference _recipient;
            private readonly bool _hasRecipient;
            private readonly Delegate _strongAction;
            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;

            public Registration(Type messageType, object recipient, object token, bool receiveDerived, Delegate action) {
                MessageType = messageType;
                Token = token;
                ReceiveDerived = receiveDerived;
                _hasRecipient = recipient != null;
                _recipient = new WeakReference(recipient);
                if (recipient != null && ReferenceEquals(action.Target, recipient)) {
                    _weakTarget = new WeakReference(action.Target);
                    _method = action.Method;
                } else {
                    _strongAction = action;
                }
            }

            public Type MessageType { get; private set; }
            public object Token { get; private set; }
            public bool ReceiveDerived { get; private set; }

            public object Recipient {
                get { return _recipient.Target; }
            }

            public bool IsAlive {
                get {
                    // A registration made with a recipient dies with that recipient, even if its
                    // action is held strongly. Otherwise a strong action always counts as alive,
                    // and a weak one only while its target exists.
                    if (_hasRecipient && !_recipient.IsAlive) {
                        return false;
                    }
                    return _strongAction != null || _weakTarget.IsAlive;
                }
            }

            public bool Accepts(Type valMessageType, object valToken) {
                if (!Equals(Token, valToken)) {
                    return false;
                }
                // For example, a MessageBase registration with ReceiveDerived accepts
                // Send<DialogMessage>, since MessageBase is assignable from DialogMessage. Without
                // the flag it accepts only Send<MessageBase>.
                return MessageType == valMessageType || (ReceiveDerived && MessageType.IsAssignableFrom(valMessageType));
            }

            public bool IsFor(Delegate valAction) {
                if (_strongAction != null) {
                    return _strongAction.Equals(valAction);
                }
                // A weakly held registration compares the target by reference and then the method,
                // so any delegate built from the same instance method matches.
                return ReferenceEquals(_weakTarget.Target, valAction.Target) && _method == valAction.Method;
            }

            public void Invoke(object valMessage) {
                try {
                    if (_strongAction != null) {
                        _strongAction.DynamicInvoke(valMessage);
                        return;
                    }
                    object vTarget = _weakTarget.Target;
                    if (vTarget != null) {
                        _method.Invoke(vTarget, new object[] { valMessage });
                    }
                } catch (TargetInvocationException vEx) {
                    // DynamicInvoke and MethodInfo.Invoke wrap the action's exception in
                    // TargetInvocationException. Rethrowing the inner exception keeps its original
                    // type and stack trace for the caller of Send.
                    ExceptionDispatchInfo.Capture(vEx.InnerException).Throw();
                }
            }
        }
    }
}
