/*
 * Drives firmware loading, material EEPROM reads and writes, tip-offset calibration and the
 * power-on self test through duplex IDebug channels to the running controller. Operations return 0
 * when accepted but finish later. Each test therefore either counts callbacks on a DebugCallbacks
 * instance or polls through ControllerFixture.WaitFor until the result shows. The firmware test
 * also waits for Idle at its end, so the controller shared by the collection is idle again.
 */
using System;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The client side of the controller's IDebug contract (internal in the service), as a
    /// client declares it: same contract name and namespace, the operations these tests call.
    /// </summary>
    [ServiceContract(Name = "IDebug", CallbackContract = typeof(IDebugCallback))]
    public interface IDebugClient
    {
        [OperationContract] int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted);
        [OperationContract] int WriteMaterialEEPROM(uint material, uint offset, byte[] data);
        /// <summary>
        /// The caller sizes the buffer: the read length comes from the array passed in. A 7-byte
        /// buffer is refused below, where 8 bytes succeed.
        /// </summary>
        [OperationContract] int ReadMaterialEEPROM(uint material, uint offset, ref byte[] data);
        [OperationContract] int RunPOST(uint postIndex);
        [OperationContract] int GetPOST(uint postIndex);
        [OperationContract] int ClearPOST();
        [OperationContract] int Calibrate(CalibrationType type);
        [OperationContract] int SetXYZTipOffsets(double XOffset, double YOffset, double ZOffset);
    }

    /// <summary>
    /// Counts callback arrivals with Interlocked, because WCF delivers callbacks on its own threads
    /// while the test thread polls the counters.
    /// </summary>
    public sealed class DebugCallbacks : IDebugCallback
    {
        public int FlashLoads;
        public int PostOperations;
        public void FlashLoadComplete() { System.Threading.Interlocked.Increment(ref FlashLoads); }
        public void POSTOperationComplete() { System.Threading.Interlocked.Increment(ref PostOperations); }
    }

    /// <summary>
    /// The device jobs through the running controller: firmware load, material EEPROM and
    /// the power-on self test.
    /// </summary>
    [Collection("Controller")]
    public class DebugJobTests
    {
        private readonly ControllerFixture fixture;

        public DebugJobTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FirmwareFileLoadsIntoItsRegionAndAMissingFileIsRefused()
        {
            var callbacks = new DebugCallbacks();
            IDebugClient debug = fixture.Duplex<IDebugClient>(callbacks, "SoloDebug");
            // Read before the load so that a later change of the head version shows the image was
            // written.
            string before = fixture.Status.HeadVersion();
            string image = Path.GetTempFileName();
            try
            {
                // 65536 zero bytes, one byte fewer than the image ShippedFileTests uses to make
                // the same load fail.
                File.WriteAllBytes(image, new byte[65536]);
                Assert.Equal(0, debug.LoadFlashFile(FlashRegion.eHeadPic, image, false));
                // Exactly one FlashLoadComplete is expected within 20 s.
                Assert.True(ControllerFixture.WaitFor(() => callbacks.FlashLoads == 1, 20000), "FlashLoadComplete did not come");
                Assert.True(ControllerFixture.WaitFor(() => fixture.Status.HeadVersion() != before, 5000), "the head version did not change");
                Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 10000));

                // A missing file is refused at once with FlashFileNotFound, with no wait for a
                // callback.
                Assert.Equal((int)SoloErrorCode.FlashFileNotFound, debug.LoadFlashFile(FlashRegion.eHeadPic, image + ".missing", false));
            }
            finally
            {
                File.Delete(image);
            }
        }

        [Fact]
        public void MaterialEepromWordsRoundTripAndAPartialWordIsRefused()
        {
            IDebugClient debug = fixture.Duplex<IDebugClient>(new DebugCallbacks(), "SoloDebug");
            byte[] written = { 1, 2, 3, 4, 5, 6, 7, 8 };
            Assert.Equal(0, debug.WriteMaterialEEPROM(1, 40, written));

            byte[] read = new byte[8];
            // The write lands asynchronously, so the read is repeated until it succeeds and its
            // last byte holds the written 8.
            Assert.True(ControllerFixture.WaitFor(() => debug.ReadMaterialEEPROM(1, 40, ref read) == 0 && read[7] == 8, 15000));
            Assert.Equal(written, read);

            byte[] partial = new byte[7];
            // A 7-byte buffer returns 1 for both read and write at the same address that took 8
            // bytes.
            Assert.Equal(1, debug.ReadMaterialEEPROM(1, 40, ref partial));
            Assert.Equal(1, debug.WriteMaterialEEPROM(1, 40, partial));
        }

        [Fact]
        public void TipOffsetsGoToThePrinterAndComeBackWithItsCalibration()
        {
            IDebugClient debug = fixture.Duplex<IDebugClient>(new DebugCallbacks(), "SoloDebug");
            Assert.Equal(0, debug.SetXYZTipOffsets(0.125, 0.25, 0.5));
            // Fixed delays give the offsets, and then the calibration event, time to pass through
            // the printer, since no callback reports them.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(0, debug.Calibrate(CalibrationType.eCalibrateXYZTipOffsets));
            // the printer's calibration event replaces the offsets with the ones it holds
            System.Threading.Thread.Sleep(1500);
            bool calibrated = false;
            double x = 0, y = 0, z = 0;
            fixture.Status.GetXYZTipOffsets(ref calibrated, ref x, ref y, ref z);
            // After calibration the offsets read back match the ones sent, to five decimal places,
            // and the calibrated flag is set.
            Assert.True(calibrated);
            Assert.Equal(0.125, x, 5);
            Assert.Equal(0.25, y, 5);
            Assert.Equal(0.5, z, 5);
        }

        [Fact]
        public void SelfTestRunsAndItsResultsAreFetchedAndCleared()
        {
            var callbacks = new DebugCallbacks();
            IDebugClient debug = fixture.Duplex<IDebugClient>(callbacks, "SoloDebug");
            // Each POST operation is expected to raise one POSTOperationComplete, so the counts 1,
            // 2 and 3 also check that the three run in order.
            Assert.Equal(0, debug.RunPOST(0));
            Assert.True(ControllerFixture.WaitFor(() => callbacks.PostOperations == 1, 15000), "RunPOST did not complete");
            Assert.Equal(0, debug.GetPOST(0));
            Assert.True(ControllerFixture.WaitFor(() => callbacks.PostOperations == 2, 15000), "GetPOST did not complete");
            Assert.Equal(0, debug.ClearPOST());
            Assert.True(ControllerFixture.WaitFor(() => callbacks.PostOperations == 3, 15000), "ClearPOST did not complete");
        }
    }
}
