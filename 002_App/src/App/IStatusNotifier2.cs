/*
 * Declares events that announce progress changes and status changes, each carrying plain
 * EventArgs.
 */
using System;

namespace App
{
    public interface IStatusNotifier2
    {
        event EventHandler ProgressChanged;
        event EventHandler StatusChanged;
    }
}
