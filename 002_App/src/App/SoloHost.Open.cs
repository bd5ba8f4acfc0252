using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace App
{
    public sealed partial class SoloHost
    {
        // the appSettings key of the base address
        private const String m_baseAddressKey = "ControllerBaseAddress";

        /// <summary>
        /// Builds a new controller and a new service host on it with the seven endpoints under
        /// the base address, and opens the host.
        /// </summary>
        public void Open()
        {
            lock (m_lock)
            {
                String baseAddress = ConfigurationManager.AppSettings[m_baseAddressKey] ?? m_uri;
                Binding binding = CreateBinding(new Uri(baseAddress));

                m_si = new SoloController.SoloControllerImpl();
                m_ss = new ServiceHost(m_si, new Uri(baseAddress));

                // one binding instance is shared by every endpoint of the host
                m_ss.AddServiceEndpoint(typeof(SoloController.ITemperature), binding, m_tempServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.ICommand), binding, m_commandServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.IMotion), binding, m_motionServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.IBuild), binding, m_buildServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.IStatus), binding, m_statusServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.IDebug), binding, m_debugServiceName);
                m_ss.AddServiceEndpoint(typeof(SoloController.IMaterial), binding, m_materialServiceName);

                m_ss.Open();
            }
        }

        /// <summary>
        /// Closes the service host, then releases the controller.
        /// </summary>
        public void Close()
        {
            lock (m_lock)
            {
                if (m_ss != null)
                {
                    if (m_ss.State == CommunicationState.Faulted)
                    {
                        m_ss.Abort();
                    }
                    else
                    {
                        m_ss.Close();
                    }

                    m_ss = null;
                }

                if (m_si != null)
                {
                    m_si.Dispose();
                    m_si = null;
                }
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        /// <summary>
        /// The scheme of the base address picks the binding: net.pipe a named pipe binding with
        /// transport security, net.tcp a TCP binding without security; both never time out.
        /// </summary>
        private static Binding CreateBinding(Uri baseAddress)
        {
            Binding binding = (baseAddress.Scheme == Uri.UriSchemeNetTcp)
                ? (Binding)new NetTcpBinding(SecurityMode.None)
                : new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport);
            binding.OpenTimeout = TimeSpan.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.MaxValue;
            binding.CloseTimeout = TimeSpan.MaxValue;
            return binding;
        }
    }
}
