/*
 * End-to-end tests of CommServer against a controller running in its own process. The first test
 * sets a part temperature and an oven setpoint through the controller's WCF temperature service,
 * reads the resulting status and material values directly, and closes those clients. It then
 * starts CommServer against the same base address and checks that the STATUS, CASSETTES and
 * odometer answers carry the values read earlier, and that STATUS turns to Disconnected once the
 * controller stops. The second test points CommServer at a port nothing listens on and checks its
 * answers to bad requests.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using global::CommServer.SoloController;
using Tests.Shared;
using Xunit;

namespace CommServer.Tests
{
    /// <summary>
    /// CommServer runs as a service in its own process, polls the controller (also in its own
    /// process, with the printer stand-in) and answers TCP clients.
    /// </summary>
    public class CommServerTests
    {
        [Fact]
        public void AnswersEachObjectWithTheControllersValuesAndTellsWhenTheControllerStops()
        {
            using (var controller = new ControllerProcess())
            {
                // the controller's values through CommServer's own WCF clients, read first and
                // closed again (the controller's values stay put while nothing is sent to it)
                var binding = new NetTcpBinding(SecurityMode.None);
                // This status client stays open until every direct status value is read; the loop
                // below waits up to about 30 seconds for the controller to report Idle.
                var client = new StatusClient(binding, new EndpointAddress(controller.Endpoint("SoloStatus")));
                SoloStateCode state = SoloStateCode.Disconnected;
                for (int i = 0; i < 120 && state != SoloStateCode.Idle; i++)
                {
                    System.Threading.Thread.Sleep(250);
                    client.GetPrinterState(ref state);
                }
                // a part temperature and an envelope setpoint, so that what CommServer serves is
                // not the controller's defaults
                var temperature = new TemperatureClient(new InstanceContext(new NoTemperatureCallbacks()), binding, new EndpointAddress(controller.Endpoint("SoloTemperature")));
                Assert.Equal(0, temperature.SetPartTemp(70));
                Assert.Equal(0, temperature.SetOvenTemp(45));
                double temp = double.NaN, target = double.NaN;
                // Polls up to 60 times, 250 ms apart, until the part reads exactly 70 and the
                // printer is Idle again; if time runs out, the assertions below fail with the last
                // values read.
                for (int i = 0; i < 60 && (temp != 70 || state != SoloStateCode.Idle); i++)
                {
                    System.Threading.Thread.Sleep(250);
                    client.GetPartTemp(ref temp);
                    client.GetPrinterState(ref state);
                }
                // Abort ends the duplex temperature channel at once rather than through a closing
                // handshake.
                temperature.Abort();
                client.GetOvenTargetTemp(ref target);
                // The third argument is a precision in decimal places: the part temperature must
                // round to 70, and the oven target must round to 45.0.
                Assert.Equal(70, temp, 0);
                Assert.Equal(45, target, 1);
                string version = client.ControllerVersion(), serialNumber = client.PrinterSerialNumber();
                client.Close();
                var material = new MaterialClient(binding, new EndpointAddress(controller.Endpoint("SoloMaterial")));
                MaterialInfo part = new MaterialInfo(), support = new MaterialInfo();
                Assert.Equal(0, material.GetMaterialInfo(MaterialBay.Part, ref part));
                Assert.Equal(0, material.GetMaterialInfo(MaterialBay.Support, ref support));
                material.Close();

                using (var server = new CommServerProcess(controller.BaseAddress))
                {
                    // A newline is prefixed so that a key on the answer's first line matches the
                    // same newline-bounded pattern as every other line; AskUntil first waits until
                    // CommServer's polling has reached Idle.
                    string status = "\n" + server.AskUntil("STATUS", "ModelerStatus=Idle");
                    Assert.Contains("\nModelerStatus=Idle\n", status);
                    Assert.Contains("\nControllerVersion=" + version + "\n", status);
                    // The expected values are the readings rounded to whole numbers, for example a
                    // reading of 70.0 becomes PartCurrentTemp=70.
                    Assert.Contains("\nPartCurrentTemp=" + (int)Math.Round(temp) + "\n", status);
                    Assert.Contains("\nEnvelopeSetTemp=" + (int)Math.Round(target) + "\n", status);
                    Assert.Contains("\nHasTimedOut=False\n", status);

                    // Each cassette section opens with a bracketed header followed directly by
                    // MaterialName; the SerialNumber and Status lines are matched anywhere in the
                    // answer, not within a particular section.
                    string cassettes = server.Ask("CASSETTES");
                    Assert.Contains("[ModelCassette]\nMaterialName=" + part.FullName + "\n", cassettes);
                    Assert.Contains("\nSerialNumber=" + part.SerialNumber + "\n", cassettes);
                    Assert.Contains("[SupportCassette]\nMaterialName=" + support.FullName + "\n", cassettes);
                    Assert.Contains("\nSerialNumber=" + support.SerialNumber + "\n", cassettes);
                    Assert.Contains("\nStatus=" + (part.RemainingVolume > 0 ? "Active" : "Empty") + "\n", cassettes);

                    // The request word is sent in lower case here, and the answer must carry the
                    // serial number the status client returned earlier.
                    Assert.Contains("\nSerialNumber=" + serialNumber + "\n", "\n" + server.Ask("odometer"));

                    // Stop must report success; STATUS is then polled until CommServer notices
                    // that the controller is gone and reports Disconnected.
                    Assert.True(controller.Stop());
                    Assert.Contains("\nModelerStatus=Disconnected\n", server.AskUntil("STATUS", "ModelerStatus=Disconnected"));
                }
            }
        }

        /// <summary>
        /// The temperature service is duplex and calls back when a heater reaches its target, so
        /// its client needs a callback object; these callbacks do nothing because the test polls
        /// instead.
        /// </summary>
        private sealed class NoTemperatureCallbacks : ITemperatureCallback
        {
            public void PartAtTemp() { }
            public void SupportAtTemp() { }
            public void OvenAtTemp() { }
        }

        [Fact]
        public void RefusesAnUnknownOrTooLongRequest()
        {
            // Binding and releasing an ephemeral port gives a controller address with no listener;
            // the bad requests below are answered without any controller.
            var unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            int controllerPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();

            using (var server = new CommServerProcess(new Uri("net.tcp://localhost:" + controllerPort + "/")))
            {
                // Each error is a single line followed by the empty line that closes every answer;
                // a request of 129 characters is over the length limit.
                Assert.Equal("ERROR unknown request\n\n", server.Ask("PRINTER"));
                Assert.Equal("ERROR request too long\n\n", server.Ask(new string('S', 129)));
            }
        }
    }
}
