/*
 * Runs the FWLoad console program as a separate Mono process against a controller process and
 * checks its exit code and printed output. One controller, created through an xUnit class fixture,
 * is shared by the tests in the class. Two tests set up their own targets instead: a controller
 * started with no printer attached, and a base address on a port nothing listens on. RunFWLoad
 * copies FWLoad.exe into a temporary folder with a config holding the controller address, runs it
 * with the firmware path and an optional region name, and collects both output streams. Expected
 * messages are formatted from FWLoad's own resource strings, so the assertions follow the texts it
 * prints.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using Tests.Shared;
using Xunit;

namespace FWLoad.Tests
{
    /// <summary>The controller with its printer stand-in attached, shared by the tests that load.</summary>
    public sealed class AttachedController : IDisposable
    {
        /// <summary>
        /// xUnit creates this once for the test class and disposes it after the last test, so a
        /// load by one test is still visible to the next.
        /// </summary>
        public readonly ControllerProcess Controller = new ControllerProcess();

        public void Dispose()
        {
            Controller.Dispose();
        }
    }

    /// <summary>
    /// The firmware job: FWLoad.exe runs in its own process under Mono against the controller
    /// running as a service; the messages come from FWLoad's own resources.
    /// </summary>
    public class FirmwareLoadTests : IClassFixture<AttachedController>
    {
        /// <summary>
        /// Resolves FWLoad's resource set through the assembly that holds its service contract
        /// types, so the test formats the same message templates FWLoad prints.
        /// </summary>
        private static readonly ResourceManager Messages =
            new ResourceManager("FWLoad.Properties.Resources", typeof(FWLoad.SoloControllerService.IDebug).Assembly);

        private readonly ControllerProcess controller;

        public FirmwareLoadTests(AttachedController attached)
        {
            controller = attached.Controller;
        }

        [Fact]
        public void LoadsTheFirmwareAndExitsZero()
        {
            // the printer reports how often its FPGA region was loaded as the FPGA version
            var factory = new ChannelFactory<SoloController.IStatus>(new NetTcpBinding(SecurityMode.None) { SendTimeout = TimeSpan.FromSeconds(30) },
                                                                     new EndpointAddress(controller.Endpoint("SoloStatus")));
            // A raw channel from the factory with a 30-second send timeout; the loop waits up to
            // 20 seconds for the printer to report Idle before the version is read.
            SoloController.IStatus status = factory.CreateChannel();
            SoloController.SoloStateCode state = SoloController.SoloStateCode.Disconnected;
            for (int i = 0; i < 80 && state != SoloController.SoloStateCode.Idle; i++)
            {
                Thread.Sleep(250);
                status.GetPrinterState(ref state);
            }
            // Because the controller is shared across the class, only a change from this value is
            // checked, not a particular version.
            string before = status.FPGAVersion();

            string output;
            int exitCode = RunFWLoad(controller.BaseAddress, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firmware.bin"), out output);

            // The collected output is the assertion message, so a nonzero exit shows what FWLoad
            // printed.
            Assert.True(exitCode == 0, output);
            string after = status.FPGAVersion();
            // The version can change shortly after FWLoad exits, so it is read again up to 20
            // times, 250 ms apart.
            for (int i = 0; i < 20 && after == before; i++)
            {
                Thread.Sleep(250);
                after = status.FPGAVersion();
            }
            Assert.NotEqual(before, after);
            ((IClientChannel)status).Close();
            factory.Close();
        }

        [Fact]
        public void MissingFileEndsWithTheInstallError()
        {
            string output;
            // A name in the controller's folder that no test creates.
            int exitCode = RunFWLoad(controller.BaseAddress, Path.Combine(controller.Folder, "missing.bin"), out output);

            Assert.NotEqual(0, exitCode);
            // SoloErrorCode.FlashFileNotFound
            Assert.Contains(string.Format(Messages.GetString("FirmwareInstallError"), 2017), output);
        }

        [Fact]
        public void ARegionImageTooLongForItsRegionEndsWithTheInstallError()
        {
            // one byte more than the head PIC region holds: the controller takes the load, then fails it
            string image = Path.Combine(controller.Folder, "headpic.bin");
            // The contents do not matter; only the length of 65537 bytes, one over the region's
            // size, is checked.
            File.WriteAllBytes(image, new byte[65537]);
            string output;
            // The region argument selects the head PIC region, so the image's length is checked
            // against that region's size.
            int exitCode = RunFWLoad(controller.BaseAddress, image, out output, "eHeadPic");

            // Exit code 2 is required here, whereas the other failing tests accept any nonzero
            // code.
            Assert.True(exitCode == 2, output);
            // SoloErrorCode.FlashFileReadErr
            Assert.Contains(string.Format(Messages.GetString("FirmwareInstallError"), 2016), output);
        }

        [Fact]
        public void DetachedPrinterGivesPrinterNotFound()
        {
            // A second controller started with a setting that says no printer is attached; the
            // controller answers, yet FWLoad must report PrinterNotFound.
            using (var detached = new ControllerProcess(new Dictionary<string, string> { { "SimulatedPrinterAttached", "false" } }))
            {
                string output;
                int exitCode = RunFWLoad(detached.BaseAddress, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firmware.bin"), out output);

                Assert.NotEqual(0, exitCode);
                Assert.Contains(Messages.GetString("PrinterNotFound"), output);
            }
        }

        [Fact]
        public void ControllerDownGivesPrinterNotFound()
        {
            // Binding and releasing an ephemeral port gives an address with no listener, so
            // FWLoad's connection itself fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string output;
            int exitCode = RunFWLoad(new Uri("net.tcp://localhost:" + port + "/"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firmware.bin"), out output);

            Assert.NotEqual(0, exitCode);
            // The same PrinterNotFound text is expected when nothing answers at all as when the
            // printer is detached.
            Assert.Contains(Messages.GetString("PrinterNotFound"), output);
        }

        /// <summary>
        /// Runs `mono FWLoad.exe firmware [region]` from a temporary copy whose FWLoad.exe.config
        /// points at the given base address; returns the exit code and what it wrote.
        /// </summary>
        private static int RunFWLoad(Uri baseAddress, string firmware, out string output, string region = "")
        {
            // Each run gets its own folder, so the config written below applies to this run only;
            // the finally block deletes the folder even when starting the process throws.
            string folder = Path.Combine(Path.GetTempPath(), "fwload-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FWLoad.exe"), Path.Combine(folder, "FWLoad.exe"));
                new XDocument(new XElement("configuration",
                    new XElement("appSettings",
                        new XElement("add", new XAttribute("key", "ControllerBaseAddress"), new XAttribute("value", baseAddress.ToString())))))
                    .Save(Path.Combine(folder, "FWLoad.exe.config"));

                // The firmware path is quoted so that folders containing spaces stay one argument;
                // the region, when given, becomes the second argument.
                var start = new ProcessStartInfo("mono", "--debug FWLoad.exe \"" + firmware + "\" " + region)
                {
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(start))
                {
                    // Stderr is read asynchronously while stdout is read to its end, so a full
                    // stderr pipe cannot block the child while the test waits on stdout.
                    var standardError = process.StandardError.ReadToEndAsync();
                    string standardOutput = process.StandardOutput.ReadToEnd();
                    // Stdout has already closed by this point; the three-minute wait only bounds
                    // the time before Kill, and -1 is returned if the process still has not exited
                    // when checked.
                    if (!process.WaitForExit(180000))
                    {
                        process.Kill();
                    }
                    // Stdout and then stderr, joined without a separator.
                    output = standardOutput + standardError.Result;
                    return process.HasExited ? process.ExitCode : -1;
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
