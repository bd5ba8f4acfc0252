/*
 * Runs the control panel's Printer model against a real controller started by ControllerFixture.
 * The tests cover material reporting, a full print, pause and resume, and cancel. Each test first
 * waits for Idle, copies an example job into a fresh folder, and selects it. Tests that print then
 * wait until Building shows a layer above 0. All four Printer tests share one fixture and one
 * Printer, so each test depends on the earlier ones leaving the printer Idle (with or without a
 * part) and bay 0 full. Waits poll the Printer's properties, because state changes arrive through
 * its own polling of the controller. NoControllerTests points a Printer at a port where nothing
 * listens.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using CommServer.SoloController;
using Solo.PrinterUI.PrinterServiceLayer;
using Solo.PrinterUI.PrinterUIModel;
using Tests.Shared;
using Xunit;

namespace PrinterUI.Tests
{
    /// <summary>
    /// One running controller (with its simulated printer) and one panel Printer polling it, for
    /// the printer tests.
    /// </summary>
    public sealed class ControllerFixture : IDisposable
    {
        /// <summary>
        /// Starting the controller blocks until its port accepts connections, so the Printer is
        /// built only once the controller can be reached.
        /// </summary>
        public ControllerFixture()
        {
            Controller = new ControllerProcess();
            Printer = new Printer(new SoloPrinterService(Controller.BaseAddress.ToString()));
        }

        public ControllerProcess Controller { get; private set; }

        public Printer Printer { get; private set; }

        /// <summary>
        /// Only the controller is disposed here; the Printer holds no resource that the fixture
        /// releases.
        /// </summary>
        public void Dispose()
        {
            Controller.Dispose();
        }
    }

    /// <summary>
    /// The control panel's printer jobs: 005's Printer over the printer service layer's WCF clients
    /// of a running controller. Each test gives up after its timeout.
    /// </summary>
    [Collection("Printer")]
    public class PrinterTests : IClassFixture<ControllerFixture>
    {
        /// <summary>
        /// This is 120000 ms, or two minutes, per test; the longest single wait inside a test is 60
        /// s.
        /// </summary>
        private const int TestTimeout = 120000;
        private readonly ControllerProcess controller;
        private readonly Printer printer;

        public PrinterTests(ControllerFixture fixture)
        {
            controller = fixture.Controller;
            printer = fixture.Printer;
        }

        /// <summary>
        /// Polls every 250 ms until the deadline, then checks once more. A condition that becomes
        /// true during the last sleep still passes. With 60 seconds that gives about 240 checks.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; Thread.Sleep(250))
            {
                if (condition())
                {
                    return true;
                }
            }
            return condition();
        }

        /// <summary>
        /// The printer once idle; a part left by an earlier test counts as removed.
        /// </summary>
        private void WaitForIdle()
        {
            // Acknowledging removal lets a printer left in IdlePartNeedsRemoval by an earlier
            // print go to Idle, as the full-print test shows happening at once.
            printer.PartRemoved = true;
            Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.Idle, 60), controller.Output);
        }

        /// <summary>
        /// The example is copied into a new folder, so each selection uses a separate file.
        /// </summary>
        private PrintableCMBFile SelectJob(string name)
        {
            string job = Path.Combine(CMBPoolTests.NewJobFolder(), name);
            File.Copy(CMBPoolTests.Example(name), job);
            printer.CurrentCMB = new PrintableCMBFile(job);
            return printer.CurrentCMB;
        }

        /// <summary>
        /// BuildStatus becomes Started as soon as BeginPrinting returns. Waiting for Building with
        /// CurrentLayer above 0 makes sure a later pause or cancel acts on a build that is really
        /// under way.
        /// </summary>
        private void StartAndWaitForLayers()
        {
            printer.BeginPrinting();
            Assert.Equal(PrintableCMBFile.BuildStatuses.Started, printer.CurrentCMB.BuildStatus);
            Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.Building && printer.CurrentLayer > 0, 60), controller.Output);
        }

        /// <summary>
        /// Writes a cartridge record into a bay of the simulated printer, as a cartridge would
        /// carry it: hardware code, status, material type, last use, manufacture date, percent
        /// remaining, volume.
        /// </summary>
        private void InsertCartridge(uint bay, uint materialType, float volume)
        {
            // The record is 44 bytes: hardware code at offset 0, material type at 8, percent
            // remaining (100) at 20 and volume at 24. The hardware code is 1000 plus the bay, so
            // bay 0 and bay 1 get 1000 and 1001. The other bytes stay zero.
            byte[] record = new byte[44];
            BitConverter.GetBytes(1000u + bay).CopyTo(record, 0);
            BitConverter.GetBytes(materialType).CopyTo(record, 8);
            BitConverter.GetBytes(100.0f).CopyTo(record, 20);
            BitConverter.GetBytes(volume).CopyTo(record, 24);
            // Each call opens its own client on the SoloDebug endpoint with a 30 s call limit, and
            // aborts it afterwards whether the write succeeded or threw.
            DebugClient debug = new DebugClient(new InstanceContext(new DebugCallback()), new NetTcpBinding(SecurityMode.None), new EndpointAddress(controller.Endpoint("SoloDebug")));
            ((IContextChannel)debug.InnerChannel).OperationTimeout = TimeSpan.FromSeconds(30);
            try
            {
                // A return of 0 means the controller accepted the write.
                Assert.Equal(0, debug.WriteMaterialEEPROM(bay, 0, record));
            }
            finally
            {
                debug.Abort();
            }
        }

        /// <summary>
        /// The debug contract is duplex, so the client needs a callback object even though neither
        /// callback is used here.
        /// </summary>
        private class DebugCallback : IDebugCallback
        {
            public void FlashLoadComplete() { }
            public void POSTOperationComplete() { }
        }

        [Fact(Timeout = TestTimeout)]
        public async Task IdlePrinterShowsBothEnginesMaterialAndChecksItForTheJob()
        {
            // The blocking steps run on a pool thread inside an async test, so the Fact timeout
            // can end a test that hangs.
            await Task.Run(() =>
            {
                WaitForIdle();
                Assert.True(printer.Connected);
                Assert.True(printer.PartEngineAttached);
                Assert.True(printer.SupportEngineAttached);
                InsertCartridge(0, 401, 56.25f);
                InsertCartridge(1, 400, 40.5f);

                // the poll copies the cartridges' values into the two engines
                Assert.True(WaitFor(() => printer.PartMaterialEngine.RemainingVolumeCubicInches == 56.25 && printer.SupportMaterialEngine.RemainingVolumeCubicInches == 40.5 &&
                                          printer.PartMaterialEngine.Identifier == printer.CurrentModelSN && printer.SupportMaterialEngine.Identifier == printer.CurrentSupportSN, 10));
                // Each bay's record carries a different hardware code, and the two engines must
                // end up with different identifiers.
                Assert.NotEqual(printer.PartMaterialEngine.Identifier, printer.SupportMaterialEngine.Identifier);
                Assert.False(string.IsNullOrEmpty(printer.PartMaterialEngine.MaterialName));
                Assert.False(string.IsNullOrEmpty(printer.SupportMaterialEngine.MaterialName));

                // the selected job needs 1.25 / 0.5 cubic inches
                SelectJob(CMBPoolTests.PartFile);
                Assert.True(printer.SufficientMaterialForTheCurrentCMB);
                // A volume of 1.0 is below the 1.25 the part file needs, so once the poll picks it
                // up the check turns false.
                InsertCartridge(0, 401, 1.0f);
                Assert.True(WaitFor(() => !printer.SufficientMaterialForTheCurrentCMB, 10));
                // Bay 0 is refilled so the later prints on the shared controller have enough part
                // material.
                InsertCartridge(0, 401, 56.25f);
            });
        }

        [Fact(Timeout = TestTimeout)]
        public async Task PrintsAnExampleJobToTheEndAndAsksForThePartsRemoval()
        {
            await Task.Run(() =>
            {
                WaitForIdle();
                PrintableCMBFile job = SelectJob(CMBPoolTests.PartFile);
                bool promptedForRemoval = false;
                // The handler is attached before printing starts so that a raise during the build
                // is not missed. The |= keeps the flag true once the property has been raised.
                printer.PropertyChanged += (sender, e) => promptedForRemoval |= e.PropertyName == "PromptForRemoval";

                StartAndWaitForLayers();
                Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.IdlePartNeedsRemoval, 60), controller.Output);
                // FinishTime is only compared with its default value. It may be set a poll after
                // the state change, hence the extra 5 s wait.
                Assert.True(WaitFor(() => job.FinishTime != default(DateTime), 5));
                Assert.True(job.Duration > TimeSpan.Zero);
                Assert.True(WaitFor(() => promptedForRemoval, 5));

                // Acknowledging removal moves the state straight to Idle, with no wait.
                printer.PartRemoved = true;
                Assert.Equal(PrinterStates.Idle, printer.PrinterState);
            });
        }

        [Fact(Timeout = TestTimeout)]
        public async Task PausesAndResumesAPrint()
        {
            await Task.Run(() =>
            {
                WaitForIdle();
                PrintableCMBFile job = SelectJob(CMBPoolTests.BracketFile);

                StartAndWaitForLayers();
                printer.PausePrinting();
                Assert.Equal(PrintableCMBFile.BuildStatuses.Paused, job.BuildStatus);
                Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.Paused_User, 30), controller.Output);
                // The layer is read after Paused_User, then again after 1.5 s. If both reads
                // match, the build stood still while paused.
                int pausedAt = printer.CurrentLayer;
                Thread.Sleep(1500);
                Assert.Equal(pausedAt, printer.CurrentLayer);

                printer.ResumePrinting();
                Assert.Equal(PrintableCMBFile.BuildStatuses.Building, job.BuildStatus);
                Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.IdlePartNeedsRemoval, 60), controller.Output);
                // Finishing at a layer beyond the paused one shows the build went on after
                // resuming.
                Assert.True(printer.CurrentLayer > pausedAt);
            });
        }

        [Fact(Timeout = TestTimeout)]
        public async Task CancelsAPrint()
        {
            await Task.Run(() =>
            {
                WaitForIdle();
                PrintableCMBFile job = SelectJob(CMBPoolTests.BracketFile);

                StartAndWaitForLayers();
                printer.CancelPrinting();
                Assert.Equal(PrintableCMBFile.BuildStatuses.Cancelled, job.BuildStatus);
                Assert.True(WaitFor(() => printer.PrinterState == PrinterStates.IdlePartNeedsRemoval, 30), controller.Output);
                // CancelIsPending must be cleared once the cancelled build has reached
                // IdlePartNeedsRemoval.
                Assert.False(printer.CancelIsPending);
                // Stopping below NumLayers shows the build ended early and did not run to
                // completion.
                Assert.True(printer.CurrentLayer < job.NumLayers);
            });
        }
    }

    /// <summary>
    /// The panel's printer with no controller at its address.
    /// </summary>
    public class NoControllerTests
    {
        [Fact]
        public void APrinterWithNoControllerIsCreatedAndReadsDisconnected()
        {
            // Binding port 0 lets the system pick a free port. It is released at once, so nothing
            // listens on it when the Printer connects.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var printer = new Printer(new SoloPrinterService("net.tcp://localhost:" + port + "/"));
            Assert.Equal(PrinterStates.Disconnected, printer.PrinterState);
        }
    }
}
