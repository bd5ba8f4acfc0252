/*
 * Pause and resume events, each carrying UserInitiatedEventArgs.
 */
using System;

namespace App
{
    public interface IDataEvents
    {
        event System.EventHandler<UserInitiatedEventArgs> UserPaused;
        event System.EventHandler<UserInitiatedEventArgs> UserResumed;
    }
}
