using System;
using SoloController;

namespace App
{
    /// <summary>
    /// Builds the command packets of the printer's firmware interface and queues them on the
    /// dispatcher. Each packet gets its own instance handle, which the device echoes in its
    /// replies. The first word after the opcode is wparm, then lparm, then further parameters.
    /// </summary>
    public sealed partial class DeviceConfig
    {
        /// <summary>
        /// Handles start above the EventType values that events carry in the same word.
        /// </summary>
        private const int FirstHandle = 0x100;

        private static int nextHandle = FirstHandle;

        /// <summary>
        /// Size of the condition-data header: sequence number, then block length.
        /// </summary>
        private const int HeaderSize = 64;

        private static int NextHandle()
        {
            lock (syncRoot)
            {
                int handle = nextHandle;
                nextHandle = nextHandle == int.MaxValue ? FirstHandle : nextHandle + 1;
                return handle;
            }
        }

        public static ControlBlock NewBlock(OpCode opcode, params uint[] args)
        {
            ControlParam[] parameters = new ControlParam[16];
            parameters[(int)ChannelIndex.eInstanceHandle] = new ControlParam(NextHandle());
            parameters[(int)ChannelIndex.eOpcodeOrEventCode] = new ControlParam((int)opcode);
            for (int index = 0; index < args.Length && (int)ChannelIndex.eWparm + index < parameters.Length; ++index)
            {
                parameters[(int)ChannelIndex.eWparm + index] = new ControlParam(args[index]);
            }
            return new ControlBlock(parameters);
        }

        /// <summary>
        /// Sends a command; the callback gets the device's final reply.
        /// </summary>
        public void Command(OpCode opcode, Action<MessageBuffer> callback, params uint[] args)
        {
            firmware.Begin(NewBlock(opcode, args), callback);
        }

        /// <summary>
        /// Sends a command with a data phase from the device; the callback gets the data.
        /// </summary>
        public void ReadData(OpCode opcode, int length, Action<byte[]> callback, params uint[] args)
        {
            firmware.ReadBlock(NewBlock(opcode, args), length, callback);
        }

        /// <summary>
        /// Sends a command with a data phase to the device.
        /// </summary>
        public void WriteData(OpCode opcode, byte[] buffer, int offset, int count, Action<MessageBuffer> callback, params uint[] args)
        {
            firmware.WriteBlock(NewBlock(opcode, args), buffer, offset, count, callback);
        }

        #region Flash
        public void EraseFlash(FlashRegion region, uint length, Action<MessageBuffer> callback)
        {
            Command(OpCode.eEraseFlashMemory, callback, (uint)region, length);
        }

        public void WriteFlash(FlashRegion region, uint address, byte[] buffer, int offset, int count, Action<MessageBuffer> callback)
        {
            WriteData(OpCode.eWriteFlashMemory, buffer, offset, count, callback, (uint)region, address);
        }

        public void LoadFlashRegion(FlashRegion region, Action<MessageBuffer> callback)
        {
            Command(OpCode.eLoadFlashRegion, callback, (uint)region);
        }
        #endregion Flash

        #region Toolpaths
        public void AllocateToolpath(uint id, uint size, Action<MessageBuffer> callback)
        {
            Command(OpCode.eAllocateToolpathSectors, callback, id, size);
        }

        public void LoadToolpathSector(uint id, uint address, byte[] buffer, int offset, int count, Action<MessageBuffer> callback)
        {
            WriteData(OpCode.eLoadToolpathSector, buffer, offset, count, callback, id, address);
        }

        public void RunToolpath(uint id, Action<MessageBuffer> callback)
        {
            Command(OpCode.eRunToolpath, callback, id);
        }
        #endregion Toolpaths

        #region IFileTransfer
        public void Open(Action<MessageBuffer> callback)
        {
            Command(OpCode.eGetConditionDataCaptureInterval, callback);
        }

        public void Close(Action<MessageBuffer> callback)
        {
            Command(OpCode.eNoOp, callback);
        }

        /// <summary>
        /// Reads length bytes of the latest status block, from offset.
        /// </summary>
        public void Read(uint offset, uint length, Action<byte[]> callback)
        {
            ReadData(OpCode.eGetConditionDataSector, (int)length, callback, offset, length);
        }

        public void Flush(Action<MessageBuffer> callback)
        {
            Command(OpCode.eNoOp, callback);
        }

        /// <summary>
        /// Reads the status-block header: sequence number, then block length.
        /// </summary>
        public void ReadHeader(Action<byte[]> callback)
        {
            ReadData(OpCode.eGetLastCompleteConditionDataSectorIndex, HeaderSize, callback);
        }

        public void ReadAll(Action<byte[]> callback)
        {
            uint length = (uint)(new ChannelTable<VLCW.VLCWstruct>().Count * 4);
            Read(0u, length, callback);
        }

        public void Seek(uint position, Action<MessageBuffer> callback)
        {
            Command(OpCode.eNoOp, callback, position);
        }

        /// <summary>
        /// Deletes a toolpath; force clears the whole toolpath memory.
        /// </summary>
        public void Delete(uint index, Action<MessageBuffer> callback, bool force = false)
        {
            if (force)
            {
                Command(OpCode.eResetToolpathMemory, callback);
            }
            else
            {
                Command(OpCode.eDeleteToolpath, callback, index);
            }
        }
        #endregion IFileTransfer

        #region IQueryCallbacks
        /// <summary>
        /// Odometers: data words run-time seconds, build-time seconds.
        /// </summary>
        public void QueryStatus(Action<MessageBuffer> callback)
        {
            Command(OpCode.eGetOdometers, callback);
        }

        /// <summary>
        /// Asks the printer for its version-info event.
        /// </summary>
        public void QueryVersion(Action<MessageBuffer> callback)
        {
            Command(OpCode.eSendEvent, callback, (uint)EventCode.eVersionInfoEvent);
        }

        /// <summary>
        /// System data: data words serial number, gender, extra data.
        /// </summary>
        public void QueryConfig(Action<MessageBuffer> callback)
        {
            Command(OpCode.eGetSystemData, callback);
        }
        #endregion IQueryCallbacks

        #region IUploadCommands
        /// <summary>
        /// Runs the power-on self test; its results are then fetched one by one.
        /// </summary>
        public void BeginUpload(uint size, Action<MessageBuffer> callback)
        {
            Command(OpCode.eRunPOST, callback, size);
        }

        /// <summary>
        /// Fetches self-test result index: data words result count, index, result code.
        /// </summary>
        public void UploadBlock(uint index, Action<MessageBuffer> callback)
        {
            Command(OpCode.eGetPOST, callback, index);
        }

        public void EndUpload(Action<MessageBuffer> callback)
        {
            Command(OpCode.eClearPOST, callback);
        }
        #endregion IUploadCommands
    }
}
