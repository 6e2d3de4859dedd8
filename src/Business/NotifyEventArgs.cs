/*
 * Event argument types that each carry one string from the object raising an event to its
 * handlers. Each type sets a readonly field once in its constructor, and handlers read that field
 * after casting the plain EventArgs they receive.
 */
using System;

namespace EOffice.Business
{

    //online
    public class NotifyBecomeOnlineEventArgs : EventArgs
    {
        public readonly string Message;
        public NotifyBecomeOnlineEventArgs(string message)
        {
            this.Message = message;
        }
    }

    // daddy
    public class NotifyDaddyEventArgs : EventArgs
    {
        public readonly string Message;
        public NotifyDaddyEventArgs(string message)
        {
            this.Message = message;
        }
    }

    //delete
    public class NotifyDeleteEventArgs : EventArgs
    {
        public readonly string Message;
        public NotifyDeleteEventArgs(string message)
        {
            this.Message = message;
        }
    }

    //start
    public class NotifyEnterEventArgs : EventArgs
    {
        public readonly string Message;
        public NotifyEnterEventArgs(string message)
        {
            this.Message = message;
        }
    }

    // Private message
    public class NotifyPrivateEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike the other types, this string is a user name, and frmChat opens a private room
        /// with that user.
        /// </summary>
        public readonly string name;
        public NotifyPrivateEventArgs(string name)
        {
            this.name = name;
        }
    }
    /// <summary>
    /// The handler in frmChat only shows this text in a message box.
    /// </summary>
    public class NotifyPrivateSendEventArgs : EventArgs
    {
        public readonly string Message;
        public NotifyPrivateSendEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
