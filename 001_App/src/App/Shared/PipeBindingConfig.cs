using System;
using System.Configuration;
using System.ServiceModel;

namespace App.Shared
{
    /// <summary>
    /// Contains the binding settings of the controller's endpoints
    /// </summary>
    internal static class PipeBindingConfig
    {
        static System.ServiceModel.NetNamedPipeBinding netNamedPipeBinding;

        static System.ServiceModel.NetTcpBinding netTcpBinding;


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
            // net.tcp carries no security and has the same timeouts.
            netTcpBinding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None);
            netTcpBinding.OpenTimeout = TimeSpan.MaxValue;
            netTcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
            netTcpBinding.SendTimeout = TimeSpan.MaxValue;
            netTcpBinding.CloseTimeout = TimeSpan.MaxValue;
        }

        /// <summary>
        /// The controller's base address, the ControllerBaseAddress appSettings key; the endpoint
        /// names (SoloStatus, SoloDebug, ...) follow it.
        /// </summary>
        internal static Uri BaseAddress
        {
            get
            {
                string baseAddress = ConfigurationManager.AppSettings["ControllerBaseAddress"];
                return new Uri(baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/");
            }
        }

        /// <summary>
        /// The binding for the configured base address: net.tcp gets a TCP binding without
        /// security and the same MaxValue timeouts, net.pipe the named pipe binding above.
        /// </summary>
        internal static System.ServiceModel.Channels.Binding Binding
        {
            get
            {
                if (BaseAddress.Scheme != Uri.UriSchemeNetTcp)
                {
                    return netNamedPipeBinding;
                }
                return netTcpBinding;
            }
        }

        /// <summary>
        /// The address of one of the controller's endpoints under the base address.
        /// </summary>
        internal static EndpointAddress Address(string endpointName)
        {
            return new EndpointAddress(new Uri(BaseAddress, endpointName));
        }
    }
}
