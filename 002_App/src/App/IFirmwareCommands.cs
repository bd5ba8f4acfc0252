/*
 * Block-oriented firmware commands keyed by a ControlBlock: sessions are begun and finished and
 * blocks are read and written, with results passed back through callbacks. Shorter overloads leave
 * out the timeout, count or address, and SetBeginTimeout and SetFinishTimeout sit beside them.
 * Cancel and Reset take no callback and return nothing.
 */
using System;

namespace App
{
    public interface IFirmwareCommands
    {
        void Begin(ControlBlock block, System.Action<MessageBuffer> callback);
        void Begin(ControlBlock block, double timeout, System.Action<MessageBuffer> callback);
        void SetBeginTimeout(double timeout);
        void Finish(ControlBlock block, System.Action<MessageBuffer> callback);
        void Finish(ControlBlock block, int count, double timeout, System.Action<MessageBuffer> callback);
        void SetFinishTimeout(double timeout);
        void ReadBlock(ControlBlock block, int length, System.Action<byte[]> callback);
        void ReadBlock(ControlBlock block, byte[] buffer, int length, System.Action<byte[]> callback);
        void WriteBlock(ControlBlock block, byte[] buffer, int offset, int count, int address, double timeout, System.Action<MessageBuffer> callback);
        void WriteBlock(ControlBlock block, byte[] buffer, int offset, int count, System.Action<MessageBuffer> callback);
        void Cancel();
        void Reset();
    }
}
