/*
 * Gives each command kind its send step and its reply handling, all driven by the dispatcher's
 * pump thread. Send stamps the start time and calls the kind's Execute, which hands the 16
 * parameters to the control channel. Each incoming packet is then passed to TryProcess, which uses
 * Acknowledge to match the packet by instance handle and opcode and to count it. When a reply
 * completes a command, TryProcess queues a work item that later carries the final reply, or the
 * bytes read, to the callback. TimerCommand instead completes from its own timer and claims no
 * packets.
 */
namespace App
{
    using System.Collections.Generic;

    public abstract partial class CommandBase
    {
        /// <summary>
        /// The packet's 16 parameters, as the control channel sends them.
        /// </summary>
        protected SoloController.ControlParam[] Parameters
        {
            get
            {
                // Builds a new array on every read, filled from Device indexes 0 to 15.
                SoloController.ControlParam[] parameters = new SoloController.ControlParam[16];
                for (int index = 0; index < parameters.Length; ++index) parameters[index] = Device[index];
                return parameters;
            }
        }

        /// <summary>
        /// Sends the packet to the device; its timeout counts from here.
        /// </summary>
        public void Send()
        {
            // The start time is taken before Execute, so a queued command's timeout counts from
            // its send, not from when it was queued.
            lock (syncLock) { startTime = ValueHolder132.cjx(); }
            Execute();
        }

        /// <summary>
        /// Counts a reply from the device when it answers this packet (same instance handle and
        /// opcode). The packet completes with its last required acknowledgement, or with the first
        /// reply that reports an error.
        /// </summary>
        protected bool Acknowledge(MessageBuffer buffer)
        {
            lock (syncLock)
            {
                // Returns false for a reply to another command, a repeat after completion, or a
                // command without a Device. The pump can then treat the packet as an event or drop
                // it.
                if (completed || Device == null || buffer.Header != Device.Setting0 || buffer.OpCode != Device.Command) return false;
                // Example: a command needing three acknowledgements has Count 1 and then 2 after
                // the first two replies, and completes on the third.
                Count = count + 1;
                // A reply with any error code completes the command at once, whatever the count.
                if (ReachedRequiredCount || buffer.ErrorCode != SoloController.ErrorCode.eSuccess) IsCompleted = true;
                return true;
            }
        }
    }

    public sealed partial class CallbackCommand
    {
        public override void Execute()
        {
            Channel.SendControlParams(Parameters);
        }

        public override bool TryProcess(MessageBuffer buffer, Queue<WorkItem> workItems)
        {
            if (!Acknowledge(buffer)) return false;
            // Intermediate acknowledgements are consumed silently; the callback receives only the
            // reply that completed the command.
            if (IsCompleted && callback != null) workItems.Enqueue(new ParameterizedWorkItem(callback, buffer));
            return true;
        }
    }

    public sealed partial class ByteBufferCommand
    {
        public override void Execute()
        {
            // The byte count the channel reports is kept for TryProcess. Both methods run on the
            // pump thread.
            bytesRead = Channel.ReadControlParams(Parameters, buffer, offset, length);
        }

        public override bool TryProcess(MessageBuffer buffer, Queue<WorkItem> workItems)
        {
            if (!Acknowledge(buffer)) return false;
            if (IsCompleted && callback != null)
            {
                byte[] data = this.buffer;
                // An error reply yields an empty array, never partial data.
                if (buffer.ErrorCode != SoloController.ErrorCode.eSuccess)
                {
                    data = new byte[0];
                }
                else if (offset != 0 || bytesRead != this.buffer.Length)
                {
                    // Example: offset 0, a 64-byte buffer and bytesRead 20 give a new 20-byte
                    // array. With offset 0 and bytesRead equal to the buffer's length, the buffer
                    // itself is passed on.
                    data = new byte[bytesRead];
                    System.Buffer.BlockCopy(this.buffer, offset, data, 0, bytesRead);
                }
                workItems.Enqueue(new BytesWorkItem(callback, data));
            }
            return true;
        }
    }

    public sealed partial class BufferedReadCommand
    {
        public override void Execute()
        {
            // Sends length bytes of buffer, starting at offset, together with the parameters.
            Channel.WriteControlParams(Parameters, buffer, offset, length);
        }

        public override bool TryProcess(MessageBuffer buffer, Queue<WorkItem> workItems)
        {
            if (!Acknowledge(buffer)) return false;
            if (IsCompleted && callback != null) workItems.Enqueue(new ParameterizedWorkItem(callback, buffer));
            return true;
        }
    }

    public sealed partial class TimerCommand
    {
        /// <summary>
        /// Starts the wait; the packet completes when the timer fires.
        /// </summary>
        public override void Execute()
        {
            timer.Start();
        }

        /// <summary>
        /// A timer packet gets no replies from the device.
        /// </summary>
        public override bool TryProcess(MessageBuffer buffer, Queue<WorkItem> workItems)
        {
            // Every packet that arrives while a timer is the front therefore falls through to the
            // dispatcher's event check.
            return false;
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first so the timer cannot fire again for this command.
            timer.Stop();
            // The pump sees this on its next poll, since nothing signals it.
            lock (syncLock) { IsCompleted = true; }
        }

        private void DisposeCore(bool disposing)
        {
            // Only the timer is released, and only on an explicit dispose rather than from a
            // finalizer.
            if (disposing && timer != null) timer.Dispose();
        }
    }

    public sealed partial class ParameterizedWorkItem
    {
        public override void Run()
        {
            // A null delegate makes Run do nothing.
            if (m_delegate != null) m_delegate(m_param);
        }
    }

    public sealed partial class BytesWorkItem
    {
        public override void Run()
        {
            if (m_delegate != null) m_delegate(m_param);
        }
    }

    public sealed partial class EventWorkItem
    {
        public override void Run()
        {
            // Calls the two-argument handler with m_job first and m_param second.
            if (m_delegate != null) m_delegate(m_job, m_param);
        }
    }
}
