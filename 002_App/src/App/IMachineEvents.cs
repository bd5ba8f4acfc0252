using System;

namespace App
{
    /// <summary>
    /// Lifecycle notifications for a machine operation: start, completion and failure.
    /// </summary>
    public interface IMachineEvents
    {
        event System.EventHandler Started;

        event System.EventHandler Completed;

        event System.EventHandler Failed;
    }
}
