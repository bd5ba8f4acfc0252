using System;

namespace App
{
    /// <summary>
    /// Errors, warnings and faults (ErrorRaised, WarningRaised, FaultRaised), with messages reported
    /// on their own event (MessageRaised).
    /// </summary>
    public interface IErrorEvents
    {
        event EventHandler<MessageEventArgs> ErrorRaised;
        event EventHandler<MessageEventArgs> WarningRaised;

        event EventHandler<MessageEventArgs> FaultRaised;

        event EventHandler<MessageEventArgs> MessageRaised;
    }
}
