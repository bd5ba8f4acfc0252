using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// Where the controller's services are: the ControllerBaseAddress appSettings key followed by the
    /// endpoint name. The address scheme picks the binding: net.tcp gives a NetTcpBinding without
    /// security, anything else the NetNamedPipeBinding the controller builds; both without timeouts.
    /// </summary>
    internal static class ControllerEndpoints
    {
        internal const string Status = "SoloStatus";
        internal const string Build = "SoloBuild";
        internal const string Command = "SoloCommand";
        internal const string Material = "SoloMaterial";

        internal static string ConfiguredBaseAddress()
        {
            return ConfigurationManager.AppSettings["ControllerBaseAddress"];
        }

        internal static Binding CreateBinding(Uri baseUri)
        {
            Binding binding;
            if (baseUri.Scheme == Uri.UriSchemeNetTcp)
            {
                binding = new NetTcpBinding(SecurityMode.None);
            }
            else
            {
                binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport);
            }
            binding.OpenTimeout = TimeSpan.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.MaxValue;
            binding.CloseTimeout = TimeSpan.MaxValue;
            return binding;
        }

        internal static EndpointAddress Address(Uri baseUri, string endpointName)
        {
            return new EndpointAddress(new Uri(baseUri, endpointName));
        }
    }
}
