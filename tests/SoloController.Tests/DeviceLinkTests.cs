/*
 * Unit tests for the command dispatcher and the channel table that run without a device. The
 * nested Link class plays both control channel and status notifier. It records every packet the
 * dispatcher sends, wakes threads waiting for them, and lets the test push replies through
 * ParamsReceived, so the test can drive the pump's rules step by step. The second test writes
 * values into a ChannelTable, round-trips it through its byte form, and reads them back as
 * different types.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The command dispatcher's rules, over a link whose replies the test sends: a command finishes
    /// with its last required acknowledgement or with the first error reply, or times out; a packet
    /// that answers no command is an event for the StatusChanged subscribers.
    /// </summary>
    public class DeviceLinkTests
    {
        /// <summary>
        /// Never busy and always connected. ProgressChanged and StatusChanged keep no subscribers,
        /// so the dispatcher hears only ParamsReceived.
        /// </summary>
        private sealed class Link : IControlChannel, IStatusNotifier2
        {
            public readonly List<MessageBuffer> Sent = new List<MessageBuffer>();
            public bool IsBusy { get { return false; } }
            public bool TryConnect() { return true; }
            public void SendControlParams(ControlParam[] parameters)
            {
                MessageBuffer sent = new MessageBuffer();
                // Copies the uValue of each of the 16 parameters, so the test can read the handle
                // and opcode that were sent.
                for (int i = 0; i < 16; i++) sent[i] = parameters[i].uValue;
                // PulseAll wakes any WaitSent call waiting on the list.
                lock (Sent) { Sent.Add(sent); Monitor.PulseAll(Sent); }
            }
            public int ReadControlParams(ControlParam[] parameters, byte[] buffer, int offset, int count) { return 0; }
            /// <summary>
            /// Writes report the whole count as sent, while reads report none.
            /// </summary>
            public int WriteControlParams(ControlParam[] parameters, byte[] buffer, int offset, int count) { return count; }
            public event EventHandler<DataReceivedEventArgs> ParamsReceived;
            public event EventHandler ProgressChanged { add { } remove { } }
            public event EventHandler StatusChanged { add { } remove { } }

            public MessageBuffer WaitSent(int count)
            {
                lock (Sent)
                {
                    while (Sent.Count < count) Assert.True(Monitor.Wait(Sent, 5000), "nothing sent");
                    // count is one-based: WaitSent(2) returns the second packet sent. Each wait
                    // fails the test if no new packet arrives within 5000 ms.
                    return Sent[count - 1];
                }
            }

            public void Reply(params uint[] words)
            {
                // Words not given stay zero; word i fills bytes 4i to 4i+3.
                byte[] packet = new byte[64];
                for (int i = 0; i < words.Length; i++)
                {
                    byte[] word = BitConverter.GetBytes(words[i]);
                    // Reversing BitConverter's host-order bytes puts the most significant byte
                    // first on a little-endian machine.
                    Array.Reverse(word);
                    Buffer.BlockCopy(word, 0, packet, i * 4, 4);
                }
                // Raised on the test thread. The dispatcher only queues the packet, and the pump
                // handles it later.
                ParamsReceived(this, new DataReceivedEventArgs(packet));
            }
        }

        [Fact]
        public void CommandsCompleteOnTheirLastAckOrFirstErrorAndOtherPacketsAreEvents()
        {
            Link link = new Link();
            // The same Link is passed as both control channel and status notifier.
            using (CommandDispatcher dispatcher = new CommandDispatcher(link, link, 64))
            {
                var replies = new List<MessageBuffer>();
                var events = new List<MessageBuffer>();
                ((IStatusNotifier)dispatcher).StatusChanged += (s, e) => { lock (events) events.Add(new MessageBuffer(e.Data)); };
                IFirmwareCommands commands = dispatcher;

                commands.Begin(DeviceConfig.NewBlock(OpCode.eGetOdometers), m => { lock (replies) replies.Add(m); });
                MessageBuffer first = link.WaitSent(1);
                // The handle the dispatcher stamped on the packet; replies must echo it to be
                // claimed.
                uint handle = first[(int)LevelIndex.eInstanceHandle];
                Assert.Equal((uint)OpCode.eGetOdometers, first[(int)LevelIndex.eOpcodeOrEventCode]);

                // two of the three acknowledgements: not finished yet
                link.Reply(handle, (uint)OpCode.eGetOdometers, 0, 1);
                // Each reply carries the handle, the opcode, error code 0 and a running count.
                link.Reply(handle, (uint)OpCode.eGetOdometers, 0, 2);
                // an event between them goes to the subscribers
                link.Reply(0, (uint)EventCode.eCalibrationEvent, 0, 0, 1);
                // Gives the pump time to handle all three packets before checking that no callback
                // ran.
                Thread.Sleep(300);
                lock (replies) Assert.Empty(replies);
                // The third acknowledgement completes the command, and its fifth word, 42, reaches
                // the callback in the completing reply.
                link.Reply(handle, (uint)OpCode.eGetOdometers, 0, 3, 42);
                // SpinUntil's result is ignored; the assert below checks the outcome.
                SpinWait.SpinUntil(() => { lock (replies) return replies.Count == 1; }, 5000);
                lock (replies) Assert.Equal(42u, replies[0][LevelIndex.DataStart]);

                // an error reply finishes the next command at once, with its error code
                commands.Begin(DeviceConfig.NewBlock(OpCode.eRunToolpath, 7), m => { lock (replies) replies.Add(m); });
                MessageBuffer second = link.WaitSent(2);
                // A nonzero error code in the third word completes the command on its first reply.
                link.Reply(second[(int)LevelIndex.eInstanceHandle], (uint)OpCode.eRunToolpath, (uint)ErrorCode.eToolpathNotFound, 1);
                SpinWait.SpinUntil(() => { lock (replies) return replies.Count == 2; }, 5000);
                lock (replies) Assert.Equal(ErrorCode.eToolpathNotFound, replies[1].ErrorCode);

                // a late reply to a finished command is no event
                link.Reply(second[(int)LevelIndex.eInstanceHandle], (uint)OpCode.eRunToolpath, 0, 2);
                // After the wait, the calibration packet is still the only event. The late reply
                // was neither claimed by a command nor turned into an event.
                Thread.Sleep(300);
                lock (events)
                {
                    Assert.Single(events);
                    Assert.Equal(EventCode.eCalibrationEvent, events[0].EventCode);
                }

                // a command the device never answers times out, and the one queued behind it
                // gets its full time from when it is sent
                commands.Begin(DeviceConfig.NewBlock(OpCode.eGetOdometers), 500, m => { lock (replies) replies.Add(m); });
                commands.Begin(DeviceConfig.NewBlock(OpCode.eRunToolpath, 8), 500, m => { lock (replies) replies.Add(m); });
                // The fourth packet is sent only after the third command times out, because only
                // one command is outstanding at a time.
                MessageBuffer fourth = link.WaitSent(4);
                Assert.Equal((uint)OpCode.eRunToolpath, fourth[(int)LevelIndex.eOpcodeOrEventCode]);
                // Answers after a short wait. The fourth command still completes because its
                // timeout counts from its own send.
                Thread.Sleep(100);
                link.Reply(fourth[(int)LevelIndex.eInstanceHandle], (uint)OpCode.eRunToolpath, (uint)ErrorCode.eToolpathNotFound, 1);
                SpinWait.SpinUntil(() => { lock (replies) return replies.Count == 3; }, 5000);
                // Three callbacks in all, because the timed-out command gets none.
                lock (replies) Assert.Equal(3, replies.Count);
            }
        }

        [Fact]
        public void AStatusChannelReadsAsEachTypeTheCallerCastsTo()
        {
            ChannelTable<VLCW.VLCWstruct> table = new ChannelTable<VLCW.VLCWstruct>();
            table.SetValue(table.IndexOf("EPID"), 140 | 0x1000000);
            table.SetValue(table.IndexOf("MEAN_EXT_PRESSURE"), 215.5f);
            ChannelTable<VLCW.VLCWstruct> copy = new ChannelTable<VLCW.VLCWstruct>();
            // copy is filled only from table's bytes, so every check below reads round-tripped
            // values.
            copy.Load(table.ToBytes());

            // The same field read as int and as uint keeps all its bits.
            Assert.Equal(140 | 0x1000000, (int)copy.GetValue("EPID"));
            Assert.Equal(0x1000000u, (uint)copy.GetValue("EPID") & 0x1000000u);
            Assert.Equal(215.5f, (float)copy.GetValue("MEAN_EXT_PRESSURE"));
            // A float read as uint gives its integer part: 215.5 becomes 215.
            Assert.Equal(215u, (uint)copy.GetValue("MEAN_EXT_PRESSURE"));
            Assert.Equal(-1, copy.IndexOf("NO_SUCH_FIELD"));
            // An unknown name gives -1 from IndexOf but an ArgumentException from GetValue.
            Assert.Throws<ArgumentException>(() => copy.GetValue("NO_SUCH_FIELD"));
        }
    }
}
