/*
 * Starts the controller in its own process for each test and talks to it over net.tcp with
 * security off. The first test polls GetPrinterState until startup reaches Idle. It then reads
 * versions, odometers, heater values and the door, cover and latch states of the simulated
 * printer, closes its channels and expects the process to stop on SIGTERM. The second test starts
 * the controller with SimulatedPrinterAttached set to false and expects it to stay Disconnected
 * and refuse a build with NoPrinter.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Tests.Shared;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The status job: the controller runs as a service in its own process with the printer
    /// stand-in, and a WCF client reads its status.
    /// </summary>
    public class StatusTests
    {
        [Fact]
        public void StatusAnswersFromTheRunningServiceAndStopsOnSigterm()
        {
            using (var controller = new ControllerProcess())
            {
                // The binding and endpoint name must match the controller's status endpoint for
                // the channel's calls to reach it.
                var factory = new ChannelFactory<IStatus>(new NetTcpBinding(SecurityMode.None),
                                                          new EndpointAddress(controller.Endpoint("SoloStatus")));
                IStatus status = factory.CreateChannel();

                // the state timer steps Disconnected -> Connecting -> Initializing -> Idle
                SoloStateCode state = SoloStateCode.Disconnected;
                // At most 80 polls 250 ms apart, so startup has about 20 s to reach Idle.
                for (int i = 0; i < 80 && state != SoloStateCode.Idle; i++)
                {
                    Thread.Sleep(250);
                    status.GetPrinterState(ref state);
                }
                Assert.Equal(SoloStateCode.Idle, state);

                Assert.True(status.IsPrinterAttached());
                Assert.True(status.IsPartEnginePresent());
                Assert.True(status.IsSupportEnginePresent());
                Assert.True(status.IsEnginePresent(MaterialBay.Left));

                // the stand-in runs the firmware that came with this controller (its own version,
                // revision 1 of each flash image), has no serial number or gender set yet and its
                // heaters are off
                string separator = App.ResourceStrings.Get(1264);
                // Version and serial strings are compared with values built from the same resource
                // strings, so the test does not depend on their text.
                string uintFormat = App.ResourceStrings.Get(20482);
                // The controller version is the parts 1, 0 and 0 joined by the resource separator,
                // and the firmware version must equal it.
                Assert.Equal("1" + separator + "0" + separator + "0", status.ControllerVersion());
                Assert.Equal(status.ControllerVersion(), status.FirmwareVersion());
                Assert.Equal(1u.ToString(uintFormat), status.HeadVersion());
                Assert.Equal(1u.ToString(uintFormat), status.HanVersion());
                Assert.Equal("1", status.FPGAVersion());
                // With no serial number set, the serial reads as the resource prefix followed by 0
                // in the resource format. With no printer attached it is the empty string instead.
                Assert.Equal(App.ResourceStrings.Get(21836) + 0u.ToString(App.ResourceStrings.Get(21839)), status.PrinterSerialNumber());
                Assert.Equal("0", status.PrinterGenderNumber());
                Assert.Equal(SoloCommon.MachineGender.UnknownGender.ToString(), status.PrinterGenderName());
                // the run-time odometer counts the seconds the printer has been on
                TimeSpan runTime = status.RunTimeOdometer();
                // The odometer is polled for up to about 20 s until it passes the value read
                // before.
                for (int i = 0; i < 80 && status.RunTimeOdometer() <= runTime; i++)
                {
                    Thread.Sleep(250);
                }
                Assert.True(status.RunTimeOdometer() > runTime);
                Assert.Equal(TimeSpan.Zero, status.BuildTimeOdometer());

                // Start values no getter should leave in place, so the zero checks below prove
                // that each ref argument was written.
                double temp = double.NaN, target = double.NaN;
                int pwm = -1;
                Assert.Equal(0, status.GetPartTemp(ref temp) + status.GetPartTargetTemp(ref target) + status.GetPartPWM(ref pwm));
                Assert.Equal(new double[] { 0, 0, 0 }, new double[] { temp, target, pwm });
                Assert.Equal(0, status.GetSupportTemp(ref temp) + status.GetSupportTargetTemp(ref target) + status.GetSupportPWM(ref pwm));
                Assert.Equal(new double[] { 0, 0, 0 }, new double[] { temp, target, pwm });
                Assert.Equal(0, status.GetOvenTemp(ref temp) + status.GetOvenTargetTemp(ref target) + status.GetOvenPWM(ref pwm));
                Assert.Equal(new double[] { 0, 0, 0 }, new double[] { temp, target, pwm });

                // Set opposite to the expected answers, so the asserts show that each ref was
                // written.
                bool closed = false, locked = true;
                status.GetDoorStatus(ref closed);
                Assert.True(closed);
                status.GetCoverStatus(ref closed);
                Assert.True(closed);
                status.GetLatchStatus(ref locked);
                Assert.False(locked);

                ((IClientChannel)status).Close();
                factory.Close();

                // The channels are closed first; Stop then reports whether the process ended on
                // SIGTERM.
                Assert.True(controller.Stop(), "the controller did not stop on SIGTERM");
            }
        }

        /// <summary>
        /// IBuild has a callback contract, so the duplex factory needs an instance; no build
        /// callback is expected in this test.
        /// </summary>
        private sealed class NoCallbacks : IBuildCallback
        {
            public void BuildComplete() { }
            public void BuildPaused() { }
            public void BuildAborted() { }
        }

        [Fact]
        public void WithoutAPrinterTheControllerStaysDisconnectedAndRefusesAJob()
        {
            var settings = new System.Collections.Generic.Dictionary<string, string> { { "SimulatedPrinterAttached", "false" } };
            using (var controller = new ControllerProcess(settings))
            {
                var binding = new NetTcpBinding(SecurityMode.None);
                IStatus status = new ChannelFactory<IStatus>(binding, new EndpointAddress(controller.Endpoint("SoloStatus"))).CreateChannel();
                // A fixed wait rather than polling, since the state is expected to stay
                // Disconnected.
                Thread.Sleep(1000);

                SoloStateCode state = SoloStateCode.Idle;
                status.GetPrinterState(ref state);
                Assert.Equal(SoloStateCode.Disconnected, state);
                Assert.False(status.IsPrinterAttached());
                Assert.Equal(string.Empty, status.PrinterSerialNumber());
                Assert.Equal(SoloCommon.MachineGender.UnknownGender.ToString(), status.PrinterGenderName());

                IBuild build = new DuplexChannelFactory<IBuild>(new InstanceContext(new NoCallbacks()), binding,
                                                               new EndpointAddress(controller.Endpoint("SoloBuild"))).CreateChannel();
                ((IContextChannel)build).OperationTimeout = TimeSpan.FromSeconds(30);
                // The build is expected to be refused with NoPrinter, under a 30 s operation
                // timeout.
                Assert.Equal((int)SoloErrorCode.NoPrinter, build.ExecuteCMB("none.cmb", string.Empty));
                ((IClientChannel)build).Abort();
                ((IClientChannel)status).Abort();
            }
        }
    }
}
