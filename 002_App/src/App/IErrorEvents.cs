using System;

namespace App
{
    /// <summary>
    /// Errors, warnings and retry requests, with write retries reported on their own event.
    /// </summary>
    public interface IErrorEvents
    {
        event EventHandler<MessageEventArgs> ErrorRaised;
        event EventHandler<MessageEventArgs> WarningRaised;

        event EventHandler<MessageEventArgs> FaultRaised;

        event EventHandler<MessageEventArgs> MessageRaised;
    }
}
