/*
 * Three non-generic EventHandler events for storage, build-time and failure notifications.
 */
using System;

namespace App
{
    public interface IMachineEvents
    {
        event System.EventHandler StorageChanged;

        event System.EventHandler BuildTimeChanged;

        event System.EventHandler Failed;
    }
}
