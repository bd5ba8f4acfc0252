/*
 * A single StatusChanged event carrying DataReceivedEventArgs. MachineSession subscribes to it on
 * its dispatcher.
 */
using System;

namespace App
{
    public interface IStatusNotifier
    {
        event EventHandler<DataReceivedEventArgs> StatusChanged;
    }
}
