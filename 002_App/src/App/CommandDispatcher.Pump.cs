/*
 * Runs device commands strictly one at a time on a single background pump thread. The
 * IFirmwareCommands methods and the link's receive handlers only add to pendingCommands or
 * pendingMessages under dispatchLock and then wake the pump. The pump moves the new commands into
 * commandQueue and offers each incoming packet to the front command once that command has been
 * sent. It turns unclaimed packets with a low header into events, retires the front when it
 * completes or times out, and then sends the next command. frontExecuted and the queue front are
 * shared state guarded by dispatchLock. Sends and callbacks run outside the lock, so a callback
 * may queue further commands.
 */
namespace App
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// The dispatcher's pump: commands run one at a time in queue order; each reply from the device
    /// goes to the command at the front, which counts its acknowledgements; every other packet from
    /// the device is an event and goes to the StatusChanged subscribers.
    /// </summary>
    public sealed partial class CommandDispatcher
    {
        /// <summary>
        /// Replies echo the command's instance handle; events carry their EventType in that word,
        /// which stays below this value.
        /// </summary>
        private const int FirstEventFreeHandle = 0x100;

        /// <summary>
        /// Timeout given to each command queued by the Begin overloads that take none. The double
        /// is passed into the command when the command is built, so SetBeginTimeout affects only
        /// commands queued afterwards.
        /// </summary>
        private double beginTimeout = 3000d;

        /// <summary>
        /// Timeout given to each command queued by the Finish overload without a timeout. As with
        /// beginTimeout, SetFinishTimeout changes only commands queued later.
        /// </summary>
        private double finishTimeout = 3000d;

        /// <summary>
        /// The front command has been sent to the device.
        /// </summary>
        private bool frontExecuted;

        #region Interface IFirmwareCommands
        public void Begin(ControlBlock block, System.Action<MessageBuffer> callback)
        { Enqueue(new CallbackCommand(controlChannel, block, beginTimeout, callback)); }

        public void Begin(ControlBlock block, double timeout, System.Action<MessageBuffer> callback)
        { Enqueue(new CallbackCommand(controlChannel, block, timeout, callback)); }

        public void SetBeginTimeout(double timeout)
        { lock (dispatchLock) { beginTimeout = timeout; } }

        public void Finish(ControlBlock block, System.Action<MessageBuffer> callback)
        { Enqueue(new CallbackCommand(controlChannel, block, finishTimeout, callback)); }

        public void Finish(ControlBlock block, int count, double timeout, System.Action<MessageBuffer> callback)
        { Enqueue(new CallbackCommand(controlChannel, block, count, timeout, callback)); }

        public void SetFinishTimeout(double timeout)
        { lock (dispatchLock) { finishTimeout = timeout; } }

        public void ReadBlock(ControlBlock block, int length, System.Action<byte[]> callback)
        { Enqueue(new ByteBufferCommand(controlChannel, block, length, callback)); }

        /// <summary>
        /// Same as the overload above, but reads into the caller's buffer with the offset fixed at
        /// 0.
        /// </summary>
        public void ReadBlock(ControlBlock block, byte[] buffer, int length, System.Action<byte[]> callback)
        { Enqueue(new ByteBufferCommand(controlChannel, block, buffer, 0, length, callback)); }

        /// <summary>
        /// Queues a BufferedReadCommand, whose Execute sends the slice of buffer through
        /// WriteControlParams. The callback gets the reply that completes the command.
        /// </summary>
        public void WriteBlock(ControlBlock block, byte[] buffer, int offset, int count, int address, double timeout, System.Action<MessageBuffer> callback)
        { Enqueue(new BufferedReadCommand(controlChannel, block, buffer, offset, count, address, timeout, callback)); }

        public void WriteBlock(ControlBlock block, byte[] buffer, int offset, int count, System.Action<MessageBuffer> callback)
        { Enqueue(new BufferedReadCommand(controlChannel, block, buffer, offset, count, callback)); }

        /// <summary>
        /// Drops every command not yet answered; their callbacks are not called.
        /// </summary>
        public void Cancel()
        {
            // Commands still in pendingCommands are only dropped. Those already in commandQueue
            // are disposed first if they implement IDisposable. No callback runs for either kind.
            lock (dispatchLock)
            {
                pendingCommands.Clear();
                foreach (CommandBase command in commandQueue)
                {
                    System.IDisposable disposable = command as System.IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
                commandQueue.Clear();
                // Without this reset, the next command to reach the front would count as already
                // sent and would wait for replies to a packet it never sent.
                frontExecuted = false;
            }
        }

        public void Reset()
        {
            Cancel();
            // Also drops packets that were received but not yet examined by the pump, so stale
            // replies and events are never delivered.
            lock (dispatchLock) { pendingMessages.Clear(); }
        }
        #endregion Interface IFirmwareCommands

        private void Enqueue(CommandBase command)
        {
            lock (dispatchLock)
            {
                // After DisposeCore has set exiting, the command is discarded here and its
                // callback never runs.
                if (exiting) return;
                pendingCommands.Enqueue(command);
                // StartPump is always called with dispatchLock held, so at most one pump thread is
                // ever created.
                StartPump();
            }
            // Wakes the pump now rather than at its next poll. This is done after the lock is
            // released.
            exitSignal.Set();
        }

        /// <summary>
        /// Replies and events from the device, and the device's progress ticks (no data).
        /// </summary>
        private void OnDataReceived(object sender, System.EventArgs e)
        {
            DataReceivedEventArgs data = e as DataReceivedEventArgs;
            // A plain EventArgs, such as a progress tick without data, fails the cast and is
            // ignored without waking the pump.
            if (data == null) return;
            lock (dispatchLock)
            {
                if (exiting) return;
                pendingMessages.Enqueue(data);
                StartPump();
            }
            exitSignal.Set();
        }

        /// <summary>
        /// The link came up or went down: commands sent over a lost link get no answer.
        /// </summary>
        private void OnStatusChanged(object sender, System.EventArgs e)
        {
            // If the link reports busy, the whole queue is dropped. Either way the pump is woken
            // so it can try the front again.
            if (controlChannel != null && controlChannel.IsBusy) Cancel();
            exitSignal.Set();
        }

        private void StartPump()
        {
            // Must run with dispatchLock held, as both callers do. Once the thread exists, every
            // later call returns here.
            if (pumpThread != null) return;
            pumpThread = new Thread(Pump);
            // A background thread does not keep the process alive if the dispatcher is never
            // disposed.
            pumpThread.IsBackground = true;
            pumpThread.Name = "CommandDispatcher";
            pumpThread.Start();
        }

        private void Pump()
        {
            while (true)
            {
                // The 20 wait makes the pump poll even without a signal. This is how it notices
                // timeouts and TimerCommand completions, neither of which sets exitSignal.
                exitSignal.WaitOne(20);
                // Callbacks found during this pass are collected here and run only after the lock
                // is released.
                Queue<WorkItem> workItems = new Queue<WorkItem>();
                CommandBase toExecute = null;
                lock (dispatchLock)
                {
                    // DisposeCore sets exiting; the loop ends here and the thread finishes without
                    // running any work from this pass.
                    if (exiting) break;
                    while (pendingCommands.Count > 0) commandQueue.PushBack(pendingCommands.Dequeue());
                    // Packets are handled in the order they arrived.
                    while (pendingMessages.Count > 0)
                    {
                        DataReceivedEventArgs data = pendingMessages.Dequeue();
                        MessageBuffer message = new MessageBuffer(data.Data);
                        CommandBase front = commandQueue.Front;
                        // A packet goes to the front command only after that command was sent.
                        // TryProcess returning false means the command did not claim the packet.
                        if (front != null && frontExecuted && front.TryProcess(message, workItems))
                        {
                            // A completing reply retires the command at once. The next command
                            // stays unsent until the step below, so later packets in this batch
                            // are not offered to it.
                            if (front.IsCompleted) PopFront();
                        }
                        else if (message.Header < FirstEventFreeHandle && message.EventCode != SoloController.EventCode.eUnknown)
                        {
                            // Only packets with a header below FirstEventFreeHandle and a known
                            // event code become events. An unclaimed packet whose header is, say,
                            // 0x105 (for example a late reply to a finished command) is dropped.
                            if (messageReceived != null) workItems.Enqueue(new EventWorkItem(messageReceived, data, this));
                        }
                    }
                    CommandBase current = commandQueue.Front;
                    // Catches completions that came from no reply, such as a timer firing, and
                    // commands whose time ran out after Send.
                    if (current != null && frontExecuted && (current.IsCompleted || current.TimedOut))
                    {
                        // A timeout is logged with the command's opcode. The command is removed
                        // and its callback is never called.
                        if (!current.IsCompleted) Log.Write(Log.Category.eWarning, current.Opcode.ToString());
                        PopFront();
                        current = commandQueue.Front;
                    }
                    // A TimerCommand does not use the link, so it starts even while the channel is
                    // busy. Every other command waits until IsBusy is false.
                    if (current != null && !frontExecuted && (current is TimerCommand || !controlChannel.IsBusy))
                    {
                        // Marked as sent before Send runs, so replies that arrive during Send are
                        // already offered to this command.
                        frontExecuted = true;
                        toExecute = current;
                    }
                }
                if (toExecute != null)
                {
                    // Send runs outside the lock so that a slow link does not block Enqueue or
                    // OnDataReceived.
                    try { toExecute.Send(); }
                    catch (System.Exception ex)
                    {
                        // A packet the link could not send gets no answer.
                        Log.Write(Log.Category.eError, ValueHolder236.crx(ex));
                        // Pops only if the failed command is still the front. A Cancel during Send
                        // may already have removed it.
                        lock (dispatchLock) { if (commandQueue.Front == toExecute) PopFront(); }
                    }
                    // Lets the next pass start without waiting out the poll.
                    exitSignal.Set();
                }
                while (workItems.Count > 0)
                {
                    WorkItem item = workItems.Dequeue();
                    // Each callback runs on the pump thread. An exception is logged and the
                    // remaining items still run, so one failing subscriber cannot stop the pump.
                    try { item.Run(); }
                    catch (System.Exception ex) { Log.Write(Log.Category.eError, ValueHolder236.crx(ex)); }
                }
            }
        }

        /// <summary>
        /// Needs dispatchLock held and a non-null front. Clearing frontExecuted lets the new front
        /// be sent on the next pass.
        /// </summary>
        private void PopFront()
        {
            System.IDisposable disposable = commandQueue.Front as System.IDisposable;
            if (disposable != null) disposable.Dispose();
            commandQueue.PopFront();
            frontExecuted = false;
        }

        private void DisposeCore(bool disposing)
        {
            lock (dispatchLock)
            {
                // Repeat calls return here, so disposal runs only once.
                if (exiting) return;
                exiting = true;
            }
            // Wakes the pump so it sees exiting and leaves its loop.
            exitSignal.Set();
            if (statusNotifier != null)
            {
                statusNotifier.ProgressChanged -= OnDataReceived;
                statusNotifier.StatusChanged -= OnStatusChanged;
            }
            if (controlChannel != null) controlChannel.ParamsReceived -= OnDataReceived;
            // The join is skipped when called on the pump thread itself, for example from a
            // callback, because a thread cannot wait for its own end. Otherwise it waits at most
            // 2000 ms.
            if (disposing && pumpThread != null && pumpThread != Thread.CurrentThread) pumpThread.Join(2000);
            // Disposes whatever commands remain; their callbacks are not run.
            Cancel();
        }
    }
}
