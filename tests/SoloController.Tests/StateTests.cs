using System;
using System.ServiceModel;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The IDebug operation these tests call, as a client declares it (the service's IDebug is
    /// internal): same contract name and namespace, the server's parameter names.
    /// </summary>
    [ServiceContract(Name = "IDebug", CallbackContract = typeof(IDebugCallback))]
    public interface IDebugControl
    {
        [OperationContract] int RunControlCommand(ControlParam[] ctlPkt);
    }

    /// <summary>
    /// The state machine's halt and recovery through the running controller.
    /// </summary>
    [Collection("Controller")]
    public class StateTests
    {
        private readonly ControllerFixture fixture;

        public StateTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void APrinterFaultHaltsInFaultUntilClearErrorReturnsToIdle()
        {
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000));

            // the stand-in sends back the fault event it is asked for (data word = the fault code)
            var packet = new ControlParam[16];
            packet[1] = new ControlParam((uint)OpCode.eSendEvent);
            packet[3] = new ControlParam((uint)EventCode.eVLIWConditionalTestFault);
            packet[4] = new ControlParam(201u);
            IDebugControl debug = fixture.Duplex<IDebugControl>(new DebugCallbacks(), "SoloDebug");
            ((IContextChannel)debug).OperationTimeout = TimeSpan.FromSeconds(30);
            Assert.Equal(0, debug.RunControlCommand(packet));
            ((IClientChannel)debug).Abort();

            // in Fault GetPrinterState answers with the fault code, and Fault lasts until ClearError
            SoloStateCode state = SoloStateCode.Idle;
            Assert.True(ControllerFixture.WaitFor(() => fixture.Status.GetPrinterState(ref state) == 201 && state == SoloStateCode.Fault, 10000),
                        "no Fault state with the fault code (state " + state + ")");
            System.Threading.Thread.Sleep(1000);
            Assert.Equal(201, fixture.Status.GetPrinterState(ref state));
            Assert.Equal(SoloStateCode.Fault, state);

            Assert.Equal(0, fixture.Status.ClearError());
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 10000), "Fault was not cleared");
            int fault = -1;
            fixture.Status.GetPrinterFaultCode(ref fault);
            Assert.Equal(0, fault);
        }
    }
}
