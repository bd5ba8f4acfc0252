/*
 * Tests the error manager and the machine configuration directly in this process, without a
 * running controller. Notifier builds printer event packets and raises them through the
 * IStatusNotifier event the manager listens on. The assertions follow each Send at once, so they
 * rely on the manager handling the event within that call. The edict test sets, takes and clears a
 * field through MachineConfig and its IMachineSettings view.
 */
using System;
using System.Collections.Generic;
using App;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// Rules of the controller's own classes, in process: the error manager's categories and
    /// fatal codes, and the VLIW edict mailbox of the machine configuration.
    /// </summary>
    public class RuleTests
    {
        private sealed class Notifier : IStatusNotifier
        {
            public event EventHandler<DataReceivedEventArgs> StatusChanged;

            /// <summary>
            /// Sends a printer event packet: 16 big-endian words, [1] = event code, [4] = data.
            /// </summary>
            public void Send(EventCode code, uint data)
            {
                // 64 bytes hold 16 four-byte words, so offset 4 is word 1 and offset 16 is word 4.
                byte[] packet = new byte[64];
                BitConverter.GetBytes((uint)code).CopyTo(packet, 4);
                BitConverter.GetBytes(data).CopyTo(packet, 16);
                // BitConverter writes in the host's byte order, so reversing each four-byte span
                // gives big-endian on a little-endian host; data 201 becomes 00 00 00 C9.
                Array.Reverse(packet, 4, 4);
                Array.Reverse(packet, 16, 4);
                StatusChanged(this, new DataReceivedEventArgs(packet));
            }
        }

        [Fact]
        public void ErrorManagerQueuesByCategoryAndKnowsTheFatalCodes()
        {
            var notifier = new Notifier();
            var manager = new ErrorManager(notifier);
            IResponseReader reader = manager;
            var raised = new List<string>();
            ((IErrorEvents)manager).FaultRaised += (s, e) => raised.Add("fault " + e.MessageCode);
            ((IErrorEvents)manager).WarningRaised += (s, e) => raised.Add("warning " + e.MessageCode);
            ((IErrorEvents)manager).ErrorRaised += (s, e) => raised.Add("error " + e.MessageCode);

            notifier.Send(EventCode.eVLIWConditionalTestFault, 201);
            notifier.Send(EventCode.eBackgroundConditionalTestWarning, 7);
            // A toolpath-complete event raises none of the three events, so the list holds only
            // the fault and the warning.
            notifier.Send(EventCode.eToolpathComplete, 9);
            Assert.Equal(new[] { "fault 201", "warning 7" }, raised);
            Assert.Equal(201, reader.GetFaultCode());
            Assert.Equal(0, reader.GetSoftwareErrorCode());

            // TranslateError turns a SoloErrorCode into the value SetError takes. This code stops
            // the machine but is neither a system fault nor recoverable.
            reader.SetError(reader.TranslateError((int)SoloErrorCode.PCSWOlderThanPrinterFW));
            Assert.True(reader.IsMachineStopped);
            Assert.False(reader.IsSystemFault);
            Assert.False(reader.IsRecoverable);
            reader.ClearErrorCode();
            reader.SetError(reader.TranslateError((int)SoloErrorCode.FlashFileReadErr));
            Assert.True(reader.IsSystemFault);
            Assert.True(reader.IsFatal);
            Assert.Equal((int)SoloErrorCode.FlashFileReadErr, reader.GetErrorCode());

            // BroadcastError raises ErrorRaised with the simulated code. As the next asserts show,
            // it leaves the stored error code as it was.
            reader.BroadcastError(reader.ReturnSimulateErrorHex((int)SoloErrorCode.CMBFileRead));
            Assert.Equal("error " + (int)SoloErrorCode.CMBFileRead, raised[raised.Count - 1]);
            Assert.Equal((int)SoloErrorCode.FlashFileReadErr, reader.GetErrorCode());

            reader.ClearErrorCode();
            reader.ClearFault();
            Assert.Equal(0, reader.GetErrorCode());
            Assert.Equal(0, reader.GetFaultCode());
            Assert.True(reader.IsRecoverable);
            manager.Dispose();
        }

        [Fact]
        public void EdictsAreTakenOnceAndClearedEdictsSendNothing()
        {
            var config = new MachineConfig();
            IMachineSettings settings = config;
            var layout = new ChannelTable<VLIW.VLIWstruct>();
            int partTemp = layout.IndexOf(ResourceStrings.afm(20978));
            int partFan = layout.IndexOf(ResourceStrings.afm(20803));

            // An index equal to VliwCount is one past the last field and returns 1.
            Assert.Equal(1, config.EdictUInt(settings.VliwCount, 5u));
            Assert.Equal(0, config.EdictFloat(partTemp, 42.5f));
            Assert.True(settings.HasField(partTemp));
            Type type;
            // Reading the pending value takes it, so HasField is false afterwards, while the edict
            // list below still reports the edict.
            Assert.Equal(42.5f, (float)settings.GetFieldValue(partTemp, out type));
            Assert.Equal(typeof(float), type);
            Assert.False(settings.HasField(partTemp));

            KeyValuePair<int, double>[] edicts;
            config.GetEdictsList(out edicts);
            Assert.Equal(new[] { new KeyValuePair<int, double>(partTemp, 42.5) }, edicts);

            // Clearing marks the field to be sent again with a null value and removes it from the
            // list.
            Assert.Equal(0, config.ClearEdict(partTemp));
            Assert.True(settings.HasField(partTemp));
            Assert.Null(settings.GetFieldValue(partTemp, out type));
            config.GetEdictsList(out edicts);
            Assert.Empty(edicts);

            // The on/off outputs are written inverted: on is the raw value 0.
            settings.PartFanState = true;
            Assert.Equal(0u, (uint)settings.GetFieldValue(partFan, out type));
        }
    }
}
