using System;

namespace App
{
    /// <summary>
    /// Errors, warnings and retry requests, with write retries reported on their own event.
    /// </summary>
    public interface IErrorEvents
    {
        event EventHandler<MessageEventArgs> ErrorOccurred;
        event EventHandler<MessageEventArgs> WarningOccurred;

        event EventHandler<MessageEventArgs> RetryRequested;

        event EventHandler<MessageEventArgs> WriteRetryRequested;
    }
}
