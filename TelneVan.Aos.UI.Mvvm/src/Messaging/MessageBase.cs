/*
 * Plain message objects that carry a sender, a payload, a notification text, or an old and new
 * property value from one part of the program to another. Each value is fixed by the constructor,
 * except that derived classes may reset Sender and Content. DialogMessage also carries the answer
 * back: whoever handles it passes the chosen result to ProcessCallback, which hands it to the
 * sender's callback.
 */
using System;
using System.Windows;

namespace TelneVan.Aos.UI.Mvvm.Messaging {

    public class MessageBase {
        public MessageBase() {
        }

        public MessageBase(object sender) {
            Sender = sender;
        }

        public object Sender { get; protected set; }
    }

    public class GenericMessage<T> : MessageBase {
        /// <summary>
        /// Sender stays null with this constructor, so use the two-argument one when handlers need
        /// the sender.
        /// </summary>
        public GenericMessage(T content) {
            Content = content;
        }

        public GenericMessage(object sender, T content)
            : base(sender) {
            Content = content;
        }

        public T Content { get; protected set; }
    }

    public class NotificationMessage : MessageBase {
        public NotificationMessage(string notification) {
            Notification = notification;
        }

        public string Notification { get; private set; }
    }

    public class NotificationMessage<T> : GenericMessage<T> {
        public NotificationMessage(T content, string notification)
            : base(content) {
            Notification = notification;
        }

        /// <summary>
        /// This is separate from NotificationMessage.Notification, because this class derives from
        /// GenericMessage&lt;T&gt; and not from NotificationMessage.
        /// </summary>
        public string Notification { get; private set; }
    }

    public class PropertyChangedMessage<T> : MessageBase {
        public PropertyChangedMessage(object sender, T oldValue, T newValue, string propertyName)
            : base(sender) {
            OldValue = oldValue;
            NewValue = newValue;
            PropertyName = propertyName;
        }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// Asks the user something through a message box; the handler reports the answer through ProcessCallback.
    /// </summary>
    public class DialogMessage : GenericMessage<string> {
        private readonly Action<MessageBoxResult> _callback;

        public DialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender, content) {
            _callback = callback;
        }

        /// <summary>
        /// Button and Icon keep their enum defaults, OK and None, until the sender sets them.
        /// </summary>
        public MessageBoxButton Button { get; set; }
        public MessageBoxImage Icon { get; set; }
        public string Caption { get; set; }

        public void ProcessCallback(MessageBoxResult result) {
            // A message built without a callback ignores the result.
            if (_callback != null) {
                _callback(result);
            }
        }
    }
}
