/*
 * Carries one received CopyDataMessage to event handlers; the message is set once at construction.
 */
namespace Tekla.Technology.Akit.Messaging
{
    using System;

    public sealed class CopyDataMessageEventArgs : EventArgs
    {
        public CopyDataMessageEventArgs(CopyDataMessage message)
        {
            this.Message = message;
        }

        public CopyDataMessage Message { get; }
    }
}
