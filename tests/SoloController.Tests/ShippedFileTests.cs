using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The IDebug operations that read the data files shipped beside the controller, as a client
    /// declares them: same contract name and namespace, the server's parameter names.
    /// </summary>
    [ServiceContract(Name = "IDebug", CallbackContract = typeof(IDebugCallback))]
    public interface IDebugFiles
    {
        [OperationContract] int LoadFlashFile(FlashRegion region, string flashFileName, bool encrypted);
        [OperationContract] int LoadReservedVLIWs();
    }

    /// <summary>
    /// The controller's own data files (the reserved toolpaths RS21844 and the firmware image
    /// RS346 beside the exe) through the running controller.
    /// </summary>
    [Collection("Controller")]
    public class ShippedFileTests
    {
        private readonly ControllerFixture fixture;

        public ShippedFileTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        private int SWErrorCode()
        {
            int code = -1;
            fixture.Status.GetSWErrorCode(ref code);
            return code;
        }

        [Fact]
        public void ReservedToolpathsRunAndTheStateReturnsToIdle()
        {
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000));
            IDebugFiles debug = fixture.Duplex<IDebugFiles>(new DebugCallbacks(), "SoloDebug");
            Assert.Equal(0, debug.LoadReservedVLIWs());
            ((IClientChannel)debug).Abort();

            var seen = new List<SoloStateCode>();
            Assert.True(ControllerFixture.WaitFor(() => { seen.Add(fixture.State()); return seen[seen.Count - 1] != SoloStateCode.Idle; }, 10000),
                        "the reserved toolpaths did not start");
            Assert.True(ControllerFixture.WaitFor(() => { seen.Add(fixture.State()); return seen[seen.Count - 1] == SoloStateCode.Idle; }, 30000),
                        "no return to Idle: " + string.Join(",", seen));
            // the toolpath file is read and run (Building), not refused (Error 2011)
            Assert.True(seen.Contains(SoloStateCode.Building) && !seen.Contains(SoloStateCode.Error), "states: " + string.Join(",", seen));
            Assert.Equal(0, SWErrorCode());
        }

        [Fact]
        public void ClearErrorOnAFlashFaultReloadsTheShippedFirmware()
        {
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000));
            string image = Path.GetTempFileName();
            try
            {
                // one byte more than the head picture region holds: the load fails with a system fault
                File.WriteAllBytes(image, new byte[65537]);
                IDebugFiles debug = fixture.Duplex<IDebugFiles>(new DebugCallbacks(), "SoloDebug");
                Assert.Equal(0, debug.LoadFlashFile(FlashRegion.eHeadPic, image, false));
                ((IClientChannel)debug).Abort();
                Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Error && SWErrorCode() == (int)SoloErrorCode.FlashFileReadErr, 20000),
                            "no Error with FlashFileReadErr (state " + fixture.State() + ")");
            }
            finally
            {
                File.Delete(image);
            }

            string fpga = fixture.Status.FPGAVersion();
            Assert.Equal(0, fixture.Status.ClearError());
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000), "the fault was not cleared (state " + fixture.State() + ")");
            Assert.True(ControllerFixture.WaitFor(() => fixture.Status.FPGAVersion() != fpga, 5000), "the firmware image was not reloaded");
            Assert.Equal(0, SWErrorCode());
        }
    }
}
