/*
 * Declares a control link that can report whether it is busy, try to connect, send controller
 * parameters, and read or write them against a byte buffer at an offset and count. It also raises
 * an event when parameters arrive.
 */
using System;

namespace App
{
    public interface IControlChannel
    {
        bool IsBusy { get; }
        bool TryConnect();
        void SendControlParams(SoloController.ControlParam[] parameters);
        int ReadControlParams(SoloController.ControlParam[] parameters, byte[] buffer, int offset, int count);
        int WriteControlParams(SoloController.ControlParam[] parameters, byte[] buffer, int offset, int count);
        event EventHandler<DataReceivedEventArgs> ParamsReceived;
    }
}
