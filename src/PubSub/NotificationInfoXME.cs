/*
 * Cross-module event carrying notification text, an action string and a NotificationType, with
 * every field settable after construction.
 */
using System;

namespace WelbeLio.PubSub
{
    public class NotificationInfoXME : WelbeLio.App.ICrossModuleEvent
    {
        private APIs.NotificationType _notificationType;
        private string _notification = string.Empty;
        private string _action = string.Empty;

        /// <summary>
        /// This is the only constructor and it overwrites all three fields, so the empty-string
        /// initialisers never survive construction and a null argument stays null.
        /// </summary>
        public NotificationInfoXME(string notification, string action, APIs.NotificationType type)
        {
            _notification = notification;
            _action = action;
            _notificationType = type;
        }

        public string Notification
        {
            get { return _notification; }
            set { _notification = value; }
        }

        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public APIs.NotificationType NotificationType
        {
            get { return _notificationType; }
            set { _notificationType = value; }
        }

        public string EventTarget { get; set; }
    }
}
