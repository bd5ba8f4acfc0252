using System;
using System.ServiceModel;

namespace App.Shared
{
    /// <summary>
    /// Contains the named pipe binding settings
    /// </summary>
    internal static class PipeBindingConfig
    {
        static System.ServiceModel.NetNamedPipeBinding netNamedPipeBinding;


        /// <summary>
        /// initialize the static variables
        /// </summary>
        static PipeBindingConfig()
        {
            // Transport mode secures the pipe at the transport level. A client binding has to use
            // the same security mode, or the channel will not open.
            netNamedPipeBinding = new System.ServiceModel.NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.Transport);
            // TimeSpan.MaxValue turns off the open, receive, send and close timeouts. A peer that
            // stalls will block the caller indefinitely rather than fault the channel.
            netNamedPipeBinding.OpenTimeout = TimeSpan.MaxValue;
            netNamedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
            netNamedPipeBinding.SendTimeout = TimeSpan.MaxValue;
            netNamedPipeBinding.CloseTimeout = TimeSpan.MaxValue;
        }
    }
}
